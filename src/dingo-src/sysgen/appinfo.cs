/*
 * Maps an XML Schema appinfo element for XmlSerializer. Its child content is kept as raw nodes in
 * Any, along with its source URI and any foreign attributes. Three lookups read the first node of
 * that content. One returns the implClass attribute when the content is exactly one element. The
 * other two search that element's descendants for xjc:interface or xjc:superClass tags and return
 * their name attributes. All three return null when Any is null.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2001/XMLSchema", IsNullable=false)]
    public class appinfo {
        /// <summary>
        /// Any collects both text and unknown child elements, so index 0 may be a text node; every
        /// lookup therefore checks that it is an XmlElement before casting.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlNode[] Any;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string source;
        
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr;
        
        /// <summary>
        /// Returns implClass only when Any holds exactly one node and it is an element.
        /// GetAttribute gives an empty string for an element without that attribute.
        /// </summary>
        public string FindJXBExtendValue() {
            string str = null;
            if(Any != null && Any.Length == 1 && Any[0] is System.Xml.XmlElement){
                System.Xml.XmlElement jxb = (System.Xml.XmlElement)Any[0];
                str = jxb.GetAttribute("implClass");
            }
            return str;
        }
        
        public string[] FindAllXJCInterface(){
            if(Any != null){
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                // GetElementsByTagName matches the qualified name as written, so only tags spelled
                // with the xjc prefix are found.
                System.Xml.XmlNodeList nodes = Any.Length > 0 && Any[0] is System.Xml.XmlElement ? ((System.Xml.XmlElement)Any[0]).GetElementsByTagName("xjc:interface") : null;
                if(nodes != null) {
                    foreach(System.Xml.XmlElement elem in nodes){
                        string val = elem.GetAttribute("name");
                        // GetAttribute returns an empty string rather than null for a missing
                        // attribute, so an interface tag without name adds "" to the list.
                        if(val != null) {
                            list.Add(val);
                        } //end of if
                    } // end of for
                } //end of if
                // Yields an empty array when Any has content but no matching tags; null is
                // returned only when Any is null.
                string[] sarray = (string[])list.ToArray(typeof(string));
                return sarray;
            } //end of if
            return null;
        }
        
        public string FindXJCBaseclass() {
            if(Any != null && Any.Length > 0 && Any[0] is System.Xml.XmlElement){
                System.Xml.XmlNodeList nodes = ((System.Xml.XmlElement)Any[0]).GetElementsByTagName("xjc:superClass");
                string str = null;
                // A name is returned only when exactly one superClass tag is found; zero or
                // several matches give null.
                if(nodes != null && nodes.Count == 1) {
                    str = ((System.Xml.XmlElement)nodes[0]).GetAttribute("name");
                } //end of if
                return str;
            }
            return null;
        }
    }
}
