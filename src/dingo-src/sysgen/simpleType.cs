/*
 * Maps a simple type with its name and optional restriction; an inline type has a null name.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(localSimpleType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class simpleType : annotated {
        public restriction restriction;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
    }
}
