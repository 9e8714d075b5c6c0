using System;
using System.Collections;
using System.IO;
using beldato.dingo.generator;
using beldato.dingo.types;
using beldato.dingo.w3c;
using Xunit;

namespace dingo.Tests
{
	public class SchemaTests
	{
		[Fact]
		public void EveryConstructOfTheExampleBecomesCompilingJava()
		{
			String dir = Run.Generate(Run.Example);
			Assert.Contains("public class USAddress extends Address", File.ReadAllText(dir + "USAddress.java"));
			Assert.Contains("public class PostBox extends Address", File.ReadAllText(dir + "PostBox.java"));
			Assert.Contains("\tCA,\r\n\tNY,\r\n\tOR\r\n", File.ReadAllText(dir + "USState.java"));
			Assert.Contains("\tcourier,\r\n\tpickup,\r\n\tdefault_\r\n", File.ReadAllText(dir + "Delivery.java"));
			String line = File.ReadAllText(dir + "Line.java");
			Assert.Contains("public String code;\r\n\tpublic String latinName;\r\n\tpublic java.math.BigInteger quantity;\r\n\tpublic Price price;\r\n\tpublic Delivery class_;", line);
			Assert.Contains("public Line[] line;", File.ReadAllText(dir + "Lines.java"));
			Assert.Contains("public java.math.BigDecimal value;\r\n\tpublic String currency;", File.ReadAllText(dir + "Price.java"));
			Assert.Contains("public String text;\r\n\tpublic String lang;", File.ReadAllText(dir + "GiftNote.java"));
			String order = File.ReadAllText(dir + "OrderType.java");
			Assert.Contains("public String remark;\r\n\tpublic Lines lines;\r\n\tpublic String cardNumber;\r\n\tpublic boolean onAccount;\r\n\tpublic GiftNote giftNote;", order);
			Assert.Contains("public String clerk;\r\n\tpublic int revision;", order);
			Assert.Equal(10, Directory.GetFiles(dir, "*.java").Length);
			Run.Javac(dir);
		}

		[Fact]
		public void ExtensionAndRestrictionSetTheBaseClassOrTheFields()
		{
			Run.Reset();
			Hashtable types = Run.Types("<xs:complexType name='B'><xs:sequence><xs:element name='b' type='xs:int'/></xs:sequence></xs:complexType>"
				+ "<xs:complexType name='Ext'><xs:complexContent><xs:extension base='B'><xs:sequence><xs:element name='e' type='xs:int'/></xs:sequence>"
				+ "<xs:attribute name='a' type='xs:int'/></xs:extension></xs:complexContent></xs:complexType>"
				+ "<xs:complexType name='Res'><xs:complexContent><xs:restriction base='B'><xs:sequence><xs:element name='b' type='xs:int'/></xs:sequence>"
				+ "</xs:restriction></xs:complexContent></xs:complexType>"
				+ "<xs:complexType name='Any'><xs:complexContent><xs:restriction base='xs:anyType'><xs:sequence><xs:element name='x' type='xs:int'/></xs:sequence>"
				+ "</xs:restriction></xs:complexContent></xs:complexType>"
				+ "<xs:complexType name='Simple'><xs:simpleContent><xs:extension base='B'/></xs:simpleContent></xs:complexType>");
			TypeInfo ext = (TypeInfo) types["Ext"];
			Assert.Equal("B", ext.GetBaseClass());
			Assert.Equal(new String[] {"e", "a"}, new String[] {((FieldInfo) ext.GetFields()[0]).GetName(), ((FieldInfo) ext.GetFields()[1]).GetName()});
			Assert.Equal("B", ((TypeInfo) types["Res"]).GetBaseClass());
			Assert.Empty(((TypeInfo) types["Res"]).GetFields());
			Assert.Null(((TypeInfo) types["Any"]).GetBaseClass());
			Assert.Equal("int", Run.FieldType(types, "Any", "x"));
			Assert.Equal("B", ((TypeInfo) types["Simple"]).GetBaseClass());
			Assert.Empty(((TypeInfo) types["Simple"]).GetFields());
		}

		[Fact]
		public void GroupAndAttributeGroupRefsBringInTheirDeclarations()
		{
			Run.Reset();
			Hashtable types = Run.Types("<xs:group name='g'><xs:choice><xs:element name='c1' type='xs:int'/><xs:sequence>"
				+ "<xs:element name='s1' type='xs:int'/></xs:sequence></xs:choice></xs:group>"
				+ "<xs:attributeGroup name='inner'><xs:attribute name='i' type='xs:int'/></xs:attributeGroup>"
				+ "<xs:attributeGroup name='outer'><xs:attribute name='o' type='xs:int'/><xs:attributeGroup ref='inner'/></xs:attributeGroup>"
				+ "<xs:element name='top' type='xs:boolean'/><xs:attribute name='topAttr' type='xs:boolean'/>"
				+ "<xs:complexType name='T'><xs:sequence><xs:group ref='g' maxOccurs='unbounded'/><xs:element ref='top'/></xs:sequence>"
				+ "<xs:attribute ref='topAttr'/><xs:attributeGroup ref='outer'/></xs:complexType>");
			Assert.Equal(new String[] {"int[]", "int[]", "boolean", "boolean", "int", "int"},
				new String[] {Run.FieldType(types, "T", "c1"), Run.FieldType(types, "T", "s1"), Run.FieldType(types, "T", "top"),
				Run.FieldType(types, "T", "topAttr"), Run.FieldType(types, "T", "o"), Run.FieldType(types, "T", "i")});
		}

		[Fact]
		public void InlineTypesAreNamedAfterTheirElement()
		{
			Run.Reset();
			Hashtable types = Run.Types("<xs:element name='root'><xs:complexType><xs:sequence><xs:element name='child' maxOccurs='unbounded'>"
				+ "<xs:complexType><xs:attribute name='n' type='xs:int'/></xs:complexType></xs:element>"
				+ "<xs:element name='size'><xs:simpleType><xs:restriction base='xs:short'><xs:enumeration value='1'/></xs:restriction>"
				+ "</xs:simpleType></xs:element></xs:sequence></xs:complexType></xs:element>");
			Assert.Equal(2, types.Count);
			Assert.Equal(new String[] {"Child[]", "short", "int"},
				new String[] {Run.FieldType(types, "Root", "child"), Run.FieldType(types, "Root", "size"), Run.FieldType(types, "Child", "n")});
		}

		[Fact]
		public void SimpleTypesWithEnumerationsBecomeEnums()
		{
			Run.Reset();
			Hashtable types = Run.Types("<xs:simpleType name='color'><xs:restriction base='xs:string'><xs:enumeration value='red'/>"
				+ "<xs:enumeration value='final'/></xs:restriction></xs:simpleType>"
				+ "<xs:simpleType name='code'><xs:restriction base='xs:long'><xs:minInclusive value='1'/></xs:restriction></xs:simpleType>"
				+ "<xs:simpleType name='shortCode'><xs:restriction base='code'/></xs:simpleType>"
				+ "<xs:complexType name='T'><xs:sequence><xs:element name='c' type='color'/><xs:element name='k' type='shortCode'/></xs:sequence></xs:complexType>");
			TypeInfo color = (TypeInfo) types["Color"];
			Assert.True(color.GetIsEnum());
			Assert.Equal(new String[] {"red", "final_"}, new String[] {((FieldInfo) color.GetFields()[0]).GetName(), ((FieldInfo) color.GetFields()[1]).GetName()});
			Assert.Equal(new String[] {"Color", "long"}, new String[] {Run.FieldType(types, "T", "c"), Run.FieldType(types, "T", "k")});
			Assert.Equal(2, types.Count);
		}

		[Fact]
		public void IncludedAndImportedSchemasAreReadRelativeToTheirSchema()
		{
			Run.Reset();
			String main = Run.Xsd("<xs:include schemaLocation='sub/inc.xsd'/><xs:import namespace='urn:missing' schemaLocation='missing.xsd'/>"
				+ "<xs:complexType name='T'><xs:sequence><xs:element name='own' type='Inc'/></xs:sequence></xs:complexType>");
			String sub = Path.Combine(Path.GetDirectoryName(main), "sub");
			Directory.CreateDirectory(sub);
			File.WriteAllText(Path.Combine(sub, "inc.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:inc'>"
				+ "<xs:import schemaLocation='imp.xsd'/><xs:complexType name='Inc'/></xs:schema>");
			File.WriteAllText(Path.Combine(sub, "imp.xsd"), "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:imp'>"
				+ "<xs:complexType name='Imp'/></xs:schema>");
			SchemaSerializer reader = new SchemaSerializer();
			ArrayList types = reader.Parse(main);
			Assert.Equal(3, types.Count);
			complexType inc = (complexType) reader.COMPLEX_TYPES["Inc"];
			Assert.True(inc.isImported());
			Assert.Equal("urn:inc", inc.getTargetNameSpace());
			Assert.Equal("urn:imp", ((complexType) reader.COMPLEX_TYPES["Imp"]).getTargetNameSpace());
			Assert.False(((complexType) reader.COMPLEX_TYPES["T"]).isImported());
			// the field of an imported type is created with createField's imported flag
			Assert.Equal("Inc", ((TypeInfo) reader.CLASSES["T"]).containField("own").GetXmlNode());
		}
	}
}
