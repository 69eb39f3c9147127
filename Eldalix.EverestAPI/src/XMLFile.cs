using System.Xml;

namespace Eldalix.Utilities.Settings
{
    /// <summary>
    /// Reads a settings file of the form &lt;root&gt;&lt;Section&gt;&lt;Key&gt;value&lt;/Key&gt;&lt;/Section&gt;&lt;/root&gt;.
    /// </summary>
    public class XMLFile
    {
        private readonly XmlDocument document = new XmlDocument();

        public XMLFile(string path)
        {
            document.Load(path);
        }

        /// <summary>
        /// The text of Section/Key; throws when either is missing.
        /// </summary>
        public string GetConfigValue(string section, string key)
        {
            XmlNode node = document.DocumentElement.SelectSingleNode(section + "/" + key);
            if (node == null)
            {
                throw new XmlException("No setting " + section + "/" + key + ".");
            }
            return node.InnerText.Trim();
        }
    }
}
