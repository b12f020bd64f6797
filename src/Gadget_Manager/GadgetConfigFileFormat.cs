/*
 * Reads a package's cwgadget.config into a plain object. Each child element of the cwgadget root
 * becomes its trimmed text or an empty string. The thumbnail is loaded as an image from the
 * config's folder, and any failure or a missing dll entry yields null instead of an exception.
 */
using System.Drawing;
using System.IO;
using System.Xml;
using DalvaRia.Sidebar.Utils;

namespace DalvaRia.Sidebar.Gadget_Manager
{
    /// <summary>
    /// A package's cwgadget.config: a plain XML file
    /// &lt;cwgadget&gt;&lt;name/&gt;&lt;description/&gt;&lt;thumbnail/&gt;&lt;copyrights/&gt;&lt;website/&gt;&lt;developer/&gt;&lt;dll/&gt;&lt;dllhash/&gt;&lt;/cwgadget&gt;,
    /// where thumbnail and dll name files in the package.
    /// </summary>
    class GadgetConfigFileFormat
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Image Thumbnail { get; set; }
        public string CopyRights { get; set; }
        public string Website { get; set; }
        public string Developer { get; set; }
        public string DllPath { get; set; }
        public string DllHash { get; set; }

        /// <summary>
        /// Null when the file is missing or unreadable, or names no dll.
        /// </summary>
        internal static GadgetConfigFileFormat FromFile(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return null;

                XmlDocument xDoc = new XmlDocument();
                // With no resolver, no external resource that the XML refers to is fetched while
                // it loads.
                xDoc.XmlResolver = null;
                xDoc.LoadXml(File.ReadAllText(path));
                // Only a top-level cwgadget element matches; without one root is null, Read
                // throws, and the catch below returns null.
                XmlNode root = xDoc.SelectSingleNode("cwgadget");

                GadgetConfigFileFormat config = new GadgetConfigFileFormat
                {
                    Name = Read(root, "name"),
                    Description = Read(root, "description"),
                    CopyRights = Read(root, "copyrights"),
                    Website = Read(root, "website"),
                    Developer = Read(root, "developer"),
                    DllPath = Read(root, "dll"),
                    DllHash = Read(root, "dllhash")
                };
                if (string.IsNullOrEmpty(config.DllPath))
                    return null;

                // Resolved against the config's folder. An empty thumbnail entry gives the folder
                // itself, which File.Exists rejects, so no thumbnail is set.
                string thumbnail = Path.Combine(Path.GetDirectoryName(path), Read(root, "thumbnail"));
                if (File.Exists(thumbnail))
                    config.Thumbnail = Picture.FromFile(thumbnail);
                return config;
            }
            catch
            {
                // Any failure, whether in reading, parsing or loading the image, is reported only
                // as null.
                return null;
            }
        }

        private static string Read(XmlNode root, string name)
        {
            XmlNode node = root.SelectSingleNode(name);
            // A missing element reads as an empty string, not null.
            return node != null ? node.InnerText.Trim() : "";
        }
    }
}
