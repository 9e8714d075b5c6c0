/*
 * Maps the model groups of a schema: sequences, choices and group definitions or references share
 * this base, and their child particles stay in Items in document order.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(explicitGroup))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(realGroup))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    public abstract class group : annotated {
        [System.Xml.Serialization.XmlElementAttribute("element", typeof(localElement))]
        [System.Xml.Serialization.XmlElementAttribute("group", typeof(groupRef))]
        [System.Xml.Serialization.XmlElementAttribute("choice", typeof(choice))]
        [System.Xml.Serialization.XmlElementAttribute("sequence", typeof(sequence))]
        public annotated[] Items;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public localElement[] element {
            get {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                if(Items != null) {
                    foreach(annotated item in Items) {
                        if(item is localElement) {
                            list.Add(item);
                        }
                    }
                }
                // Collects only the element children and returns null, not an empty array, when
                // there are none, so callers must check.
                return list.Count > 0 ? (localElement[])list.ToArray(typeof(localElement)) : null;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="NCName")]
        public string name;
        
        /// <summary>
        /// Set when this group refers to a named group, which SchemaSerializer looks up by local
        /// name.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.Xml.XmlQualifiedName @ref;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string maxOccurs;
        
        protected group() {
            // An absent maxOccurs keeps this "1" on read instead of null, and DefaultValue "1"
            // lets the serializer omit it when writing.
            this.maxOccurs = "1";
        }
    }
}
