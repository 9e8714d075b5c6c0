/*
 * Abstract base that maps an XML Schema element declaration for XmlSerializer, shared by the
 * top-level and local element subclasses. It holds an inline simple or complex type in Item, the
 * unique, key and keyref constraints, name or ref, type and substitution group. It also keeps
 * occurrence bounds as strings, plus nillable, abstract, form and the default or fixed value. The
 * protected constructor sets the fields to the same values as their DefaultValue attributes, so a
 * newly made element serializes without those attributes.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(topLevelElement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(localElement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(narrowMaxMin))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public abstract class element : annotated {
        /// <summary>
        /// The child element name decides whether Item becomes a localSimpleType or a
        /// localComplexType.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("simpleType", typeof(localSimpleType))]
        [System.Xml.Serialization.XmlElementAttribute("complexType", typeof(localComplexType))]
        public annotated Item;
        
        public keybase unique;
        
        public keybase key;
        
        public keyref keyref;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @ref;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName type;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName substitutionGroup;
        
        /// <summary>
        /// Kept as the text of a non-negative integer, not parsed to a number.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="nonNegativeInteger")]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string minOccurs;
        
        /// <summary>
        /// A string because it may be a number or "unbounded"; complexType.IsArrayItem compares it
        /// against that exact text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string maxOccurs;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool nillable;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @default;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @fixed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string final;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string block;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @abstract;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public formChoice form;
        
        /// <summary>
        /// Tells XmlSerializer whether form is present, because form is an enum and has no null
        /// value of its own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool formSpecified;
        
        protected element() {
            this.minOccurs = "1";
            this.maxOccurs = "1";
            this.nillable = false;
            this.@abstract = false;
        }
    }
}
