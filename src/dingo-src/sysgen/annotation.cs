/*
 * Maps a schema annotation; only its appinfo children are read, each becoming one array entry.
 */
namespace beldato.dingo.w3c {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.w3.org/2001/XMLSchema", IsNullable=false)]
    public class annotation {
        [System.Xml.Serialization.XmlElementAttribute("appinfo")]
        public appinfo[] appinfo;
    }
}
