/*
 * Checks that generator settings change the generated Java or C# sources. Some tests run the built
 * program in a temporary folder with an edited config. Others set the static GeneratorDefaults
 * fields directly and call the Run helpers. Static settings persist until changed, so a test that
 * sets a second flag generates with both flags. C# output is compiled in memory with Roslyn and
 * loaded, and Java output is passed to Run.Javac.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using beldato.dingo;
using beldato.dingo.generator;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Xunit;

namespace dingo.Tests
{
	public class SettingsTests
	{
		//<summary>runs the built program in a new folder on the schema, with these settings in its dingo.dll.config</summary>
		public static String RunProgram(String folder, String xsd, params String[] settings)
		{
			// The program must already be built in Debug under src, four folders above the test
			// output directory.
			String bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/bin/Debug/net10.0"));
			String config = File.ReadAllText(Path.Combine(bin, "dingo.dll.config"));
			// Settings come as key/value pairs, so the index steps by two; an odd count makes
			// settings[i + 1] throw IndexOutOfRangeException.
			for (int i = 0; i < settings.Length; i += 2)
			{
				// Any existing add element for the key is removed, then a fresh one is inserted
				// before the closing appSettings tag, so each key ends with one entry; for example
				// "outputPath","gen" yields <add key="outputPath" value="gen" /></appSettings>.
				config = Regex.Replace(config, "<add key=\"" + settings[i] + "\"[^>]*>", "")
					.Replace("</appSettings>", "<add key=\"" + settings[i] + "\" value=\"" + settings[i + 1] + "\" /></appSettings>");
			}
			// The edited config goes into the run folder only, so the config in bin stays as
			// built.
			File.WriteAllText(Path.Combine(folder, "dingo.dll.config"), config);
			// The assemblies and runtimeconfig are copied beside the config so that "dotnet
			// dingo.dll" can start from the run folder.
			foreach (String file in Directory.GetFiles(bin, "*.dll"))
			{
				File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
			}
			File.Copy(Path.Combine(bin, "dingo.runtimeconfig.json"), Path.Combine(folder, "dingo.runtimeconfig.json"), true);
			ProcessStartInfo start = new ProcessStartInfo("dotnet", new String[] {"dingo.dll", xsd});
			// Relative paths in the config, such as license.txt and gen, and the log file resolve
			// against this folder.
			start.WorkingDirectory = folder;
			start.RedirectStandardOutput = true;
			Process dingo = Process.Start(start);
			// Standard output is read to the end before WaitForExit, which keeps a full pipe
			// buffer from blocking the child process.
			String output = dingo.StandardOutput.ReadToEnd();
			dingo.WaitForExit();
			return output;
		}

		//<summary>compiles the C# files of the folder</summary>
		public static Assembly CompileCSharp(String dir)
		{
			List<SyntaxTree> trees = new List<SyntaxTree>();
			foreach (String file in Directory.GetFiles(dir, "*.cs"))
			{
				trees.Add(CSharpSyntaxTree.ParseText(File.ReadAllText(file)));
			}
			List<MetadataReference> refs = new List<MetadataReference>();
			// Every assembly of the test's own runtime is referenced, so the generated code can
			// use System.Xml.Serialization and the base types.
			foreach (String file in ((String) AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator))
			{
				refs.Add(MetadataReference.CreateFromFile(file));
			}
			CSharpCompilation compilation = CSharpCompilation.Create("generated", trees, refs, new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
			MemoryStream image = new MemoryStream();
			var result = compilation.Emit(image);
			// If compilation fails, the assertion message lists each diagnostic on its own line.
			Assert.True(result.Success, String.Join("\n", result.Diagnostics));
			// The image is loaded from bytes under the assembly name "generated", and no file is
			// written.
			return Assembly.Load(image.ToArray());
		}

		public static String GenerateCSharp()
		{
			JavaCompiler compiler = new JavaCompiler("beldato.dingo.builder.TypeBuilder");
			// These fields are static, so C# output remains selected for later generations until
			// something changes them.
			ConversionUtil.LANGUAGE_TYPE = 0;
			GeneratorDefaults.DEFAULT_JAVA_FILE_EXTENSION = ".cs";
			return Run.Generate(Run.Example, compiler);
		}

		[Fact]
		public void ProgramReadsLicenseFileAndOutputPathFromItsConfig()
		{
			String folder = Directory.CreateTempSubdirectory().FullName;
			File.WriteAllText(Path.Combine(folder, "license.txt"), "// Garden Shop licence\r\n");
			RunProgram(folder, Run.Example, "licenseFile", "license.txt", "outputPath", "gen");
			// Output lands under the configured "gen" folder and then the package path
			// dingo/generated.
			String dir = folder + "/gen/dingo/generated/";
			// The licence text must appear verbatim, directly before the package line.
			Assert.StartsWith("// Garden Shop licence\r\npackage dingo.generated;", File.ReadAllText(dir + "Lines.java"));
			Assert.Contains("Time to Generate Source", File.ReadAllText(folder + "/jingo.log"));
			Run.Javac(dir);
		}

		[Fact]
		public void UseInterfacesGivesAnInterfaceAndAnImplClass()
		{
			Run.Reset();
			GeneratorDefaults.USE_INTERFACES = true;
			String dir = Run.Generate(Run.Example, new JavaCompiler());
			Assert.Contains("public interface USAddress extends Address\r\n{\r\n\r\n\tUSState getState();", File.ReadAllText(dir + "USAddress.java"));
			Assert.Contains("import dingo.generated.USAddress;\r\n\r\npublic class USAddressImpl extends AddressImpl implements USAddress",
				File.ReadAllText(dir + "USAddressImpl.java"));
			Run.Javac(dir);
		}

		[Fact]
		public void UseAbstractClassMakesAbstractTypesAbstract()
		{
			Run.Reset();
			GeneratorDefaults.USE_ABSTRACT_CLASSES = true;
			String dir = Run.Generate(Run.Example, new JavaCompiler());
			Assert.Contains("public abstract class Address", File.ReadAllText(dir + "Address.java"));
			Assert.Contains("public class PostBox", File.ReadAllText(dir + "PostBox.java"));
			Run.Javac(dir);
			// USE_ABSTRACT_CLASSES is still true, so this run combines both flags, and the
			// abstract modifier moves to the Impl class.
			GeneratorDefaults.USE_INTERFACES = true;
			dir = Run.Generate(Run.Example, new JavaCompiler());
			Assert.Contains("public abstract class AddressImpl  implements Address", File.ReadAllText(dir + "AddressImpl.java"));
			Run.Javac(dir);
		}

		[Fact]
		public void ElementExtendBaseTypeGivesAClassForTheElement()
		{
			Run.Reset();
			GeneratorDefaults.ELEMENT_EXTEND_BASETYPE = true;
			String dir = Run.Generate(Run.Example, new JavaCompiler());
			Assert.Contains("public class Order extends OrderType", File.ReadAllText(dir + "Order.java"));
			// With this flag set, no Remark.java file is produced.
			Assert.False(File.Exists(dir + "Remark.java"));
		}

		[Fact]
		public void UseJXBExtendReadsTheCustomisationsInAppinfo()
		{
			// The schema holds plain-text appinfo entries beside JAXB ones: a global superClass
			// and interface, and an implClass on Tree.
			String xsd = Run.Xsd("<xs:annotation><xs:appinfo>garden</xs:appinfo><xs:appinfo><jaxb:globalBindings xmlns:jaxb='urn:jaxb' xmlns:xjc='urn:xjc'>"
				+ "<xjc:superClass name='com.acme.Base'/><xjc:interface name='com.acme.Marker'/></jaxb:globalBindings></xs:appinfo></xs:annotation>"
				+ "<xs:complexType name='Plant'><xs:annotation><xs:appinfo>green</xs:appinfo></xs:annotation></xs:complexType><xs:complexType name='Tree'><xs:annotation><xs:appinfo>"
				+ "<jaxb:class xmlns:jaxb='urn:jaxb' implClass='com.acme.Woody'/></xs:appinfo></xs:annotation></xs:complexType>");
			String acme = Path.GetDirectoryName(xsd);
			// Stub Java types are written next to the schema so the com.acme references can be
			// compiled along with the output.
			File.WriteAllText(acme + "/Base.java", "package com.acme; public class Base { }");
			File.WriteAllText(acme + "/Marker.java", "package com.acme; public interface Marker { }");
			File.WriteAllText(acme + "/Woody.java", "package com.acme; public class Woody extends Base { }");
			// Without USE_JXB_EXTEND the customisations are ignored, and Tree extends nothing.
			String dir = Run.Generate(xsd);
			Assert.Contains("package dingo.generated;\r\n\r\npublic class Tree \r\n", File.ReadAllText(dir + "Tree.java"));
			Run.Reset();
			GeneratorDefaults.USE_JXB_EXTEND = true;
			// The added namespace appears as the first import, ahead of the one for Marker.
			TypeFactory.AddUsingNamespace("java.util.*");
			dir = Run.Generate(xsd, new JavaCompiler());
			Assert.Contains("import java.util.*;\r\nimport com.acme.Marker;\r\n\r\npublic class Plant extends com.acme.Base implements Marker",
				File.ReadAllText(dir + "Plant.java"));
			// Tree's own implClass replaces the global superClass, while the global interface
			// still applies.
			Assert.Contains("public class Tree extends com.acme.Woody implements Marker", File.ReadAllText(dir + "Tree.java"));
			Run.Javac(dir, acme + "/Base.java", acme + "/Marker.java", acme + "/Woody.java");
		}

		[Fact]
		public void SupportXmlSerializerWritesTheSchemaNames()
		{
			Run.Reset();
			GeneratorDefaults.SUPPORT_XML_SERIALIZER = true;
			String dir = GenerateCSharp();
			// The base class lists its subtypes in XmlInclude attributes, so the serializer can
			// handle derived instances.
			Assert.Contains("\t[XmlInclude(typeof(USAddress))]\r\n\t[XmlInclude(typeof(PostBox))]\r\n\tpublic class Address", File.ReadAllText(dir + "Address.cs"));
			Assert.StartsWith("/* Generated by dingo. */\r\nusing System;\r\nusing System.Xml.Serialization;", File.ReadAllText(dir + "Line.cs"));
			Assembly generated = CompileCSharp(dir);
			Type line = generated.GetType("dingo.generated.Line");
			Type price = generated.GetType("dingo.generated.Price");
			Object item = Activator.CreateInstance(line);
			Object cost = Activator.CreateInstance(price);
			// The generated field for the schema's value is value_, and the enum property for
			// "class" is Class_.
			price.GetField("value_").SetValue(cost, 2.5m);
			price.GetField("currency").SetValue(cost, "EUR");
			line.GetField("price").SetValue(item, cost);
			line.GetProperty("Class_").SetValue(item, Enum.Parse(generated.GetType("dingo.generated.Delivery"), "pickup"));
			StringWriter xml = new StringWriter();
			new XmlSerializer(line).Serialize(xml, item);
			// The serializer writes the schema names: currency as an attribute, the value as
			// element text, and class as an element.
			Assert.Contains("<price currency=\"EUR\">2.5</price>", xml.ToString());
			Assert.Contains("<class>pickup</class>", xml.ToString());
		}

		[Fact]
		public void TypeBuilderWritesCSharpThatCompiles()
		{
			Run.Reset();
			String dir = GenerateCSharp();
			String line = File.ReadAllText(dir + "Line.cs");
			Assert.Contains("namespace dingo.generated\r\n{\r\n\tpublic class Line \r\n", line);
			Assert.Contains("\t\tpublic Delivery class_;", line);
			Assert.Contains("\t\tpublic Delivery Class_\r\n", line);
			// The generated code escapes currency as a verbatim identifier with @.
			Assert.Contains("\t\tpublic string @currency;", File.ReadAllText(dir + "Price.cs"));
			Assert.Contains("public enum USState", File.ReadAllText(dir + "USState.cs"));
			CompileCSharp(dir);
			// The second round adds interfaces and serializer support together, and it must
			// compile as well.
			GeneratorDefaults.USE_INTERFACES = true;
			GeneratorDefaults.SUPPORT_XML_SERIALIZER = true;
			dir = GenerateCSharp();
			// In C#, the Impl class lists its base class and interface after a colon, where Java
			// uses extends and implements.
			Assert.Contains("public class USAddressImpl : AddressImpl, USAddress", File.ReadAllText(dir + "USAddressImpl.cs"));
			CompileCSharp(dir);
		}
	}
}
