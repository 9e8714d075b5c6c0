/*
 * Maps a facet such as an enumeration entry, keeping its value attribute.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class facet : annotated {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value;
    }
}
