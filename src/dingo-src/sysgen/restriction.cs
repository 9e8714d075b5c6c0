/*
 * Maps a simple type restriction: a base type name or an inline simple type, plus enumeration
 * facets, null when none.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class restriction : annotated {
        public localSimpleType simpleType;
        
        [System.Xml.Serialization.XmlElementAttribute("enumeration")]
        public facet[] enumeration;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @base;
    }
}
