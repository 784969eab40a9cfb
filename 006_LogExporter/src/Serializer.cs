/*
 * Defines the XML shape of the log configuration and loads it. A LogLibrary root holds a LogFiles
 * element whose LogFile children each give Category, Recovery and IgnoreDate as string attributes
 * and Path and FileName as child elements, plus the zip name and folder. ReadConfig deserializes a
 * file into Config, and unknown nodes and attributes pass through empty handlers, so they are
 * ignored.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace LogExporter
{
    [XmlRoot("LogLibrary", IsNullable = false)]
    public class LogLibrary
    {
        /// <summary>
        /// With no item attribute, each array entry is written and read as an element named after
        /// its type, LogFile.
        /// </summary>
        [XmlArray("LogFiles")]
        public LogFile[] LogFiles;

        public string ZipFileName;
        public string ZipFilePath;
    }

    public class LogFile
    {
        [XmlAttribute]
        public string Category;

        [XmlAttribute]
        public string Recovery;

        /// <summary>
        /// This attribute is kept as raw text; any interpretation of it happens outside the
        /// serializer.
        /// </summary>
        [XmlAttribute]
        public string IgnoreDate;

        [System.Xml.Serialization.XmlElement(IsNullable = false)]
        public string Path;

        [System.Xml.Serialization.XmlElement(IsNullable = false)]
        public string FileName;
    }

    class LogLibraryConfig
    {
        public LogLibrary Config;

        public void ReadConfig(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(LogLibrary));
            serializer.UnreferencedObject += new UnreferencedObjectEventHandler(serializer_UnreferencedObject);
            serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
            serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
            using (StreamReader reader = File.OpenText(filename))
            {
                // DTDs are ignored and no XmlResolver is set, so no external resources are fetched
                // while reading.
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    // If the file is missing or the XML does not match this shape, an exception propagates
                    // and Config keeps its previous value.
                    Config = (LogLibrary)serializer.Deserialize(xmlReader);
                }
            }
        }

        void serializer_UnreferencedObject(object sender, UnreferencedObjectEventArgs e)
        {
        }

        void serializer_UnknownNode(object sender, XmlNodeEventArgs e)
        {
        }

        void serializer_UnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
        }
    }
}
