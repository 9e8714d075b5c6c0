using System;
using System.IO;
using System.Text;
using beldato.dingo;
using beldato.dingo.builder;
using beldato.dingo.generator;
using beldato.dingo.reflection;
using beldato.dingo.types;
using Xunit;

namespace dingo.Tests
{
	//<summary>stands for a user's builder</summary>
	public class StampBuilder : DelegatingBuilder
	{
		internal String TABS = "";

		public void SetTabs(int tabs)
		{
			TABS = new String('\t', tabs);
		}

		public void GenerateSupportingMethods(TypeInfo type, StringBuilder builder)
		{
			builder.Append(TABS + "public String stamp() { return \"" + type.GetName() + "\"; }\r\n");
		}

		public void GenerateField(TypeInfo type, StringBuilder builder)
		{
			builder.Append(TABS + "public int stampedField;\r\n");
		}

		public void GenerateProperty(TypeInfo type, StringBuilder builder)
		{
			builder.Append(TABS + "public int StampedProperty { get; set; }\r\n");
		}

		public void GenerateMethod(TypeInfo type, StringBuilder builder)
		{
			builder.Append(TABS + "public int stampedMethod() { return 1; }\r\n");
		}
	}

	public class DelegationTests
	{
		[Fact]
		public void RegisteredBuilderWritesPartsOfTheTypesThatExtendItsName()
		{
			Run.Reset();
			EntityResolver.RegisterBuilder("Address", new StampBuilder());
			String dir = Run.Generate(Run.Example, new JavaCompiler());
			Assert.Contains("\t}\r\n\tpublic String stamp() { return \"USAddress\"; }\r\n}", File.ReadAllText(dir + "USAddress.java"));
			Assert.Contains("public String stamp() { return \"PostBox\"; }", File.ReadAllText(dir + "PostBox.java"));
			Assert.DoesNotContain("stamp", File.ReadAllText(dir + "Address.java"));
			Assert.Contains("public USState state;", File.ReadAllText(dir + "USAddress.java"));

			JavaCompiler compiler = new JavaCompiler();
			compiler.DELEGATE = true;
			compiler.DELEGATEFIELD = true;
			compiler.DELEGATEMETHOD = true;
			compiler.ConfigBuilder();
			dir = Run.Generate(Run.Example, compiler);
			String usAddress = File.ReadAllText(dir + "USAddress.java");
			Assert.Contains("{\r\n\tpublic int stampedField;\r\n\tpublic USAddress()", usAddress);
			Assert.Contains("\tpublic int stampedMethod() { return 1; }\r\n\tpublic String stamp()", usAddress);
			Assert.DoesNotContain("state", usAddress);
			Run.Javac(dir);
		}

		[Fact]
		public void DelegatePropsHandsTheCSharpPropertiesToTheBuilder()
		{
			Run.Reset();
			EntityResolver.RegisterBuilder("Address", new StampBuilder());
			JavaCompiler compiler = new JavaCompiler("beldato.dingo.builder.TypeBuilder");
			compiler.DELEGATE = true;
			compiler.DELEGATEPROP = true;
			compiler.ConfigBuilder();
			ConversionUtil.LANGUAGE_TYPE = 0;
			GeneratorDefaults.DEFAULT_JAVA_FILE_EXTENSION = ".cs";
			String dir = Run.Generate(Run.Example, compiler);
			String usAddress = File.ReadAllText(dir + "USAddress.cs");
			Assert.Contains("public int StampedProperty { get; set; }", usAddress);
			Assert.DoesNotContain("public USState State", usAddress);
			SettingsTests.CompileCSharp(dir);
		}

		[Fact]
		public void ProgramRegistersTheBuildersOfItsConfig()
		{
			String folder = Directory.CreateTempSubdirectory().FullName;
			String tests = typeof(StampBuilder).Assembly.Location;
			String output = SettingsTests.RunProgram(folder, Run.Example, "assembly", tests, "systemType", "Address,USAddress",
				"Address", "dingo.Tests.StampBuilder", "USAddress", "dingo.Tests.StampBuildr");
			Assert.Equal("could not create an instance of the builder dingo.Tests.StampBuildr\n", output);
			Assert.Contains("public String stamp()", File.ReadAllText(folder + "/output/dingo/generated/USAddress.java"));
			Assert.Contains("could not find the type dingo.Tests.StampBuildr", File.ReadAllText(folder + "/jingo.log"));

			// a builder assembly beside dingo.dll is found with autoLoad alone
			folder = Directory.CreateTempSubdirectory().FullName;
			File.Copy(tests, folder + "/dingo.Tests.dll");
			output = SettingsTests.RunProgram(folder, Run.Example, "systemType", "Address", "Address", "dingo.Tests.StampBuilder", "autoLoad", "true");
			Assert.Equal("", output);
			Assert.Contains("public String stamp()", File.ReadAllText(folder + "/output/dingo/generated/USAddress.java"));
			output = SettingsTests.RunProgram(folder, Run.Example, "systemType", "Address", "Address", "dingo.Tests.StampBuilder");
			Assert.Equal("could not create an instance of the builder dingo.Tests.StampBuilder\n", output);
			Assert.DoesNotContain("stamp", File.ReadAllText(folder + "/output/dingo/generated/USAddress.java"));
		}

		[Fact]
		public void FindTypeLooksInThisProgramThenTheRegisteredAssembliesThenBesideIt()
		{
			Run.Reset();
			Assert.Equal(typeof(JavaBuilder), EntityResolver.FindType("beldato.dingo.builder.JavaBuilder"));
			Assert.Null(EntityResolver.FindType("dingo.Tests.StampBuilder"));
			ConfigConstants.AUTOLOAD_ASSEMBLIES = true;
			Assert.Equal(typeof(StampBuilder), EntityResolver.FindType("dingo.Tests.StampBuilder"));
			Assert.Null(EntityResolver.FindType("dingo.Tests.Nothing"));
			ConfigConstants.AUTOLOAD_ASSEMBLIES = false;
			EntityResolver.RegisterAssembly(" dingo.Tests");
			Assert.Equal(typeof(StampBuilder), EntityResolver.FindType("dingo.Tests.StampBuilder"));
			EntityResolver.RegisterAssembly("no/such.dll");
			Assert.Single(EntityResolver.ASSEMBLIES);
		}

		[Fact]
		public void FindBuilderGivesOnlyRegisteredDelegatingBuilders()
		{
			Run.Reset();
			StampBuilder stamp = new StampBuilder();
			EntityResolver.RegisterBuilder("com.acme.Base", stamp);
			EntityResolver.RegisterBuilder("com.acme.Other", "not a builder");
			Assert.Same(stamp, EntityResolver.FindBuilder("com.acme.Base"));
			Assert.Null(EntityResolver.FindBuilder("com.acme.Other"));
			Assert.Null(EntityResolver.FindBuilder("com.acme.Unknown"));
		}
	}
}
