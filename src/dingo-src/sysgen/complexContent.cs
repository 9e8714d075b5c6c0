/*
 * Maps complexContent, whose single child becomes an extensionType or complexRestrictionType,
 * chosen by its element name.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class complexContent : annotated {
        [System.Xml.Serialization.XmlElementAttribute("extension", typeof(extensionType))]
        [System.Xml.Serialization.XmlElementAttribute("restriction", typeof(complexRestrictionType))]
        public annotated Item;
    }
}
