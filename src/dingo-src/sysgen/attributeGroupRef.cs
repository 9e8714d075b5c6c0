/*
 * Attribute group used as a reference; adds no members.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class attributeGroupRef : attributeGroup {
    }
}
