/*
 * Maps the body of a complex restriction: at most one group, all, choice or sequence particle,
 * local attributes and attribute group references, and the base type.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(complexRestrictionType))]
    public class restrictionType : annotated {
        public groupRef group;
        
        public all all;
        
        public explicitGroup choice;
        
        public sequence sequence;
        
        /// <summary>
        /// Only attribute group references land here; plain attributes go to localAttributes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("attributeGroup", typeof(attributeGroupRef))]
        public annotated[] Items;
        
        [System.Xml.Serialization.XmlElementAttribute("attribute", typeof(attribute))]
        public attribute[] localAttributes;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @base;
    }
}
