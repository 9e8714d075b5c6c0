/*
 * Maps an XML Schema attribute declaration for XmlSerializer, with its inline simple type, name or
 * ref, type, use, default, fixed and form. The constructor sets use to optional to match its
 * DefaultValue, so an untouched use is not written out.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(topLevelAttribute))]
    public class attribute : annotated {
        public localSimpleType simpleType;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @ref;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(attributeUse.optional)]
        public attributeUse use;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @default;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @fixed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public formChoice form;
        
        /// <summary>
        /// Not serialized itself; XmlSerializer reads it to decide whether form is written and sets
        /// it when form is read, since an enum cannot be null.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool formSpecified;
        
        public attribute() {
            this.use = attributeUse.optional;
        }
    }
}
