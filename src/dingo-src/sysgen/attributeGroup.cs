/*
 * Maps an XML Schema attribute group, given either by name or by ref. It holds nested group
 * references, local attributes and an optional attribute wildcard.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(attributeGroupRef))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(namedAttributeGroup))]
    public class attributeGroup : annotated {
        /// <summary>
        /// Only attributeGroup child elements map into Items, and each is read as an
        /// attributeGroupRef.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("attributeGroup", typeof(attributeGroupRef))]
        public annotated[] Items;
        
        [System.Xml.Serialization.XmlElementAttribute("attribute", typeof(attribute))]
        public attribute[] attributes;
        
        public wildcard anyAttribute;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @ref;
    }
}
