/*
 * Maps the root of a schema document. Include, import and annotation children go to Items and
 * top-level declarations to Items1, each array in document order and each child deserialized to
 * the class listed for its element name.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2001/XMLSchema", IsNullable=false)]
    public class schema {
        [System.Xml.Serialization.XmlElementAttribute("include", typeof(include))]
        [System.Xml.Serialization.XmlElementAttribute("import", typeof(import))]
        [System.Xml.Serialization.XmlElementAttribute("annotation", typeof(annotation))]
        public object[] Items;
        
        [System.Xml.Serialization.XmlElementAttribute("simpleType", typeof(simpleType))]
        [System.Xml.Serialization.XmlElementAttribute("complexType", typeof(topLevelComplexType))]
        [System.Xml.Serialization.XmlElementAttribute("group", typeof(namedGroup))]
        [System.Xml.Serialization.XmlElementAttribute("attributeGroup", typeof(namedAttributeGroup))]
        [System.Xml.Serialization.XmlElementAttribute("element", typeof(topLevelElement))]
        [System.Xml.Serialization.XmlElementAttribute("attribute", typeof(topLevelAttribute))]
        public annotated[] Items1;
        
        /// <summary>
        /// The namespace this file declares; ReadSchema copies it onto complex types from included
        /// or imported files.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string targetNamespace;
    }
}
