using System.Xml.Serialization;

namespace PriteFen.WWWQuickCheck.Service
{
    /// <summary>
    /// One web address that the service requests each round; a Check element of Configuration.xml.
    /// </summary>
    public class Check
    {
        [XmlAttribute()]
        public string Url { get; set; }
    }
}
