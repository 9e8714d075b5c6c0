using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using beldato.dingo;
using beldato.dingo.builder;
using beldato.dingo.generator;
using beldato.dingo.reflection;
using beldato.dingo.types;
using Xunit;

// the generator keeps its settings in statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dingo.Tests
{
	//<summary>Runs the generator as JavaCompiler.Main does, on a schema of the test's own.</summary>
	public static class Run
	{
		public static String Example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example/po.xsd"));

		public static void Reset()
		{
			GeneratorDefaults.USE_INTERFACES = false;
			GeneratorDefaults.USE_ABSTRACT_CLASSES = false;
			GeneratorDefaults.ELEMENT_EXTEND_BASETYPE = false;
			GeneratorDefaults.USE_JXB_EXTEND = false;
			GeneratorDefaults.SUPPORT_XML_SERIALIZER = false;
			GeneratorDefaults.DEFAULT_JAVA_FILE_EXTENSION = ".java";
			ConfigConstants.AUTOLOAD_ASSEMBLIES = false;
			TypeFactory.BASECLASS = null;
			TypeFactory.INTERFACES.Clear();
			TypeFactory.USING.Clear();
			EntityResolver.ASSEMBLIES.Clear();
			EntityResolver.BUILDERS.Clear();
			EntityResolver.LOG = null;
			ConversionUtil.LANGUAGE_TYPE = 2;
		}

		//<summary>a schema file holding the given declarations</summary>
		public static String Xsd(String body)
		{
			String file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "test.xsd");
			File.WriteAllText(file, "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>" + body + "</xs:schema>");
			return file;
		}

		//<summary>the TypeInfo of each type, by name</summary>
		public static Hashtable Types(String body)
		{
			Hashtable types = new Hashtable();
			foreach (TypeInfo info in new SchemaSerializer().Parse(Xsd(body)))
			{
				types[info.GetName() + info.getSuffix()] = info;
			}
			return types;
		}

		public static String FieldType(Hashtable types, String type, String field)
		{
			FieldInfo info = ((TypeInfo) types[type]).containField(field);
			return info == null ? null : info.GetFieldType();
		}

		//<summary>generates into a new folder, returns the folder of the package</summary>
		public static String Generate(String xsdFile, JavaCompiler compiler)
		{
			GeneratorDefaults.DEFAULT_OUTPUT = Directory.CreateTempSubdirectory().FullName + "/";
			compiler.Parse(xsdFile);
			compiler.close();
			return GeneratorDefaults.DEFAULT_OUTPUT + GeneratorDefaults.DEFAULT_NAMESPACE.Replace(".", "/") + "/";
		}

		public static String Generate(String xsdFile)
		{
			Reset();
			return Generate(xsdFile, new JavaCompiler());
		}

		//<summary>compiles the Java files of the folder and the extra sources with javac</summary>
		public static void Javac(String dir, params String[] extra)
		{
			ProcessStartInfo start = new ProcessStartInfo("javac");
			start.ArgumentList.Add("-d");
			start.ArgumentList.Add(dir + "classes");
			foreach (String file in Directory.GetFiles(dir, "*.java"))
			{
				start.ArgumentList.Add(file);
			}
			foreach (String file in extra)
			{
				start.ArgumentList.Add(file);
			}
			start.RedirectStandardError = true;
			Process javac = Process.Start(start);
			String errors = javac.StandardError.ReadToEnd();
			javac.WaitForExit();
			Assert.True(javac.ExitCode == 0, errors);
		}
	}
}
