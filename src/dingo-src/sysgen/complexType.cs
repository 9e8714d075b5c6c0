/*
 * Maps an XML Schema complex type for XmlSerializer: its content model (sequence, choice, all,
 * group, or a simpleContent or complexContent item), attributes, attribute groups and flags.
 * Beyond the serialized fields it keeps internal state the rest of the program fills in. The
 * target namespace and an imported flag are set and read through plain setters and getters.
 * ITEMNAME is set as a side effect of IsArrayItem when the type wraps a repeating element, so it
 * holds a value only after that call.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(localComplexType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(topLevelComplexType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public class complexType : annotated {
        /// <summary>
        /// Holds whichever of complexContent or simpleContent was read; the element name chooses
        /// the runtime type.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("complexContent", typeof(complexContent))]
        [System.Xml.Serialization.XmlElementAttribute("simpleContent", typeof(simpleContent))]
        public annotated Item;
        
        [System.Xml.Serialization.XmlElementAttribute("sequence", typeof(sequence))]
        public sequence sequence;
        
        [System.Xml.Serialization.XmlElementAttribute("attribute", typeof(attribute))]
        public attribute[] attribute;
        
        [System.Xml.Serialization.XmlElementAttribute("attributeGroup", typeof(attributeGroup))]
        public attributeGroup[] attributeGroup;
        
        [System.Xml.Serialization.XmlElementAttribute("choice")]
        public choice choice;
        
        [System.Xml.Serialization.XmlElementAttribute("all")]
        public all all;
        
        [System.Xml.Serialization.XmlElementAttribute("group")]
        public groupRef groupRef;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool mixed;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool @abstract;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string final;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string block;
        
        /// <summary>
        /// Stays null until IsArrayItem finds a named unbounded first element.
        /// </summary>
        internal string ITEMNAME = null;
        
        internal string targetNamespace = null;
        
        internal bool imported = false;
        
        /// <summary>
        /// Treats the type as an array wrapper when the first sequence element has maxOccurs
        /// exactly "unbounded". For example, a sequence holding element name="item"
        /// maxOccurs="unbounded" returns true and sets ITEMNAME to "item", while maxOccurs "5"
        /// returns false. Only element index 0 is inspected.
        /// </summary>
        public bool IsArrayItem() {
            bool isArray = false;
            if(sequence != null && sequence.element != null && sequence.element[0].maxOccurs == "unbounded") {
                isArray = true;
                // The name is copied only when present, so an element given by ref leaves ITEMNAME
                // unchanged, holding whatever an earlier call stored.
                if(sequence.element[0].name != null) {
                    ITEMNAME = sequence.element[0].name;
                }
            }
            return isArray;
        }
        
        public void setTargetNameSpace(string ns) {
            targetNamespace = ns;
        }
        
        public string getTargetNameSpace() {
            return targetNamespace;
        }
        
        public void setImported(bool import) {
            imported = import;
        }
        
        public bool isImported() {
            return imported;
        }
    }
}
