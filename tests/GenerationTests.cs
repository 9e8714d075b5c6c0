using System;
using System.Collections;
using System.IO;
using System.Text;
using beldato.dingo;
using beldato.dingo.builder;
using beldato.dingo.generator;
using beldato.dingo.types;
using Xunit;

namespace dingo.Tests
{
	public class GenerationTests
	{
		[Fact]
		public void PlainSchemaGivesOneCompilingJavaClassPerType()
		{
			String xsd = Run.Xsd("<xs:complexType name='order'><xs:sequence><xs:element name='shipTo' type='Address'/>"
				+ "<xs:element name='note' type='xs:string' maxOccurs='unbounded'/></xs:sequence>"
				+ "<xs:attribute name='total' type='xs:decimal'/></xs:complexType>"
				+ "<xs:complexType name='Address'><xs:sequence><xs:element name='zip' type='xs:int'/></xs:sequence></xs:complexType>");
			String dir = Run.Generate(xsd);
			String root = GeneratorDefaults.DEFAULT_OUTPUT;
			String order = File.ReadAllText(dir + "Order.java");
			Assert.Contains("public class Order", order);
			Assert.Contains("public Address shipTo;", order);
			Assert.Contains("public String[] note;", order);
			Assert.Contains("public java.math.BigDecimal getTotal()", order);
			Assert.Contains("public void setShipTo(Address param)", order);
			Assert.Equal(2, Directory.GetFiles(dir, "*.java").Length);
			Run.Javac(dir);

			// a second run into the same folder leaves the same files
			GeneratorDefaults.DEFAULT_OUTPUT = root;
			JavaCompiler again = new JavaCompiler();
			again.Parse(xsd);
			again.close();
			Assert.Equal(order, File.ReadAllText(dir + "Order.java"));
			Assert.Contains("Time to Parse Schema", File.ReadAllText("jingo.log"));
		}

		[Fact]
		public void StartedWithoutArgumentPrintsUsage()
		{
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(output);
			JavaCompiler.Main(new String[0]);
			Console.SetOut(console);
			Assert.Equal("Please provide a filename.\nExample: dingo ipo.xsd\n", output.ToString());
		}

		[Fact]
		public void RelationalTypeInfoHoldsItsColumns()
		{
			RelationalTypeInfo table = new RelationalTypeInfo(null, "orders");
			ColumnInfo col = table.createColumn("id", "INTEGER", true, true, false, "0");
			Assert.Same(col, table.getColumns()[0]);
			Assert.Equal(new Object[] {"id", "INTEGER", true, true, false, "0"},
				new Object[] {col.getName(), col.getSqlType(), col.getNotNull(), col.getIsPrimaryKey(), col.getIsForiegnKey(), col.getDefaultValue()});
		}

		[Fact]
		public void BuiltInTypesMapToTheOutputLanguage()
		{
			ConversionUtil.LANGUAGE_TYPE = 2;
			Assert.Equal(new String[] {"String", "boolean", "java.math.BigDecimal", "int", "java.util.Date", null},
				new String[] {ConversionUtil.ConvertXsdType("token"), ConversionUtil.ConvertXsdType("boolean"), ConversionUtil.ConvertXsdType("decimal"),
				ConversionUtil.ConvertXsdType("int"), ConversionUtil.ConvertXsdType("dateTime"), ConversionUtil.ConvertXsdType("Address")});
			StringBuilder field = new StringBuilder();
			new JavaBuilder().FormatFieldItem(field, new FieldInfo(null, "any", null, null));
			Assert.EndsWith("public Object any;\r\n", field.ToString());
			Assert.True(ConversionUtil.IsCSharpLangType("java.math.BigDecimal"));
			Assert.False(ConversionUtil.IsCSharpLangType("bool"));
			ConversionUtil.LANGUAGE_TYPE = 0;
			Assert.Equal(new String[] {"string", "bool", "decimal", "int", "DateTime"},
				new String[] {ConversionUtil.ConvertXsdType("token"), ConversionUtil.ConvertXsdType("boolean"), ConversionUtil.ConvertXsdType("decimal"),
				ConversionUtil.ConvertXsdType("int"), ConversionUtil.ConvertXsdType("dateTime")});
			Assert.True(ConversionUtil.IsCSharpLangType("bool"));
		}

		[Fact]
		public void ReservedWordsBecomeLegalNames()
		{
			ConversionUtil.LANGUAGE_TYPE = 2;
			Assert.Equal(new String[] {"class_", "package_", "string", "value"},
				new String[] {ConversionUtil.CheckName("class"), ConversionUtil.CheckName("package"), ConversionUtil.CheckName("string"), ConversionUtil.CheckName("value")});
			ConversionUtil.LANGUAGE_TYPE = 0;
			Assert.Equal(new String[] {"class_", "string_", "value_", "package"},
				new String[] {ConversionUtil.CheckName("class"), ConversionUtil.CheckName("string"), ConversionUtil.CheckName("value"), ConversionUtil.CheckName("package")});
		}

		[Fact]
		public void RepeatedElementsBecomeArrays()
		{
			Run.Reset();
			Hashtable types = Run.Types("<xs:complexType name='T'><xs:sequence>"
				+ "<xs:element name='many' type='xs:int' maxOccurs='unbounded'/><xs:element name='two' type='xs:int' maxOccurs='2'/>"
				+ "<xs:element name='Re-Note' type='xs:int'/><xs:element name='one' type='xs:int' maxOccurs='1'/><xs:element name='Re-Note' type='xs:int'/>"
				+ "<xs:choice maxOccurs='unbounded'><xs:element name='inChoice' type='T'/></xs:choice></xs:sequence></xs:complexType>");
			Assert.Equal(5, ((TypeInfo) types["T"]).GetFields().Count);
			Assert.Equal(new String[] {"int[]", "int[]", "int", "T[]"},
				new String[] {Run.FieldType(types, "T", "many"), Run.FieldType(types, "T", "two"), Run.FieldType(types, "T", "one"), Run.FieldType(types, "T", "inChoice")});
		}
	}
}
