/*
 * Stores one Config as Config.xml in a client folder under the machine-wide common application
 * data folder, and reads it back. Saving serializes the object into memory, loads that into an
 * XmlDocument and writes the document to the file. Opening loads the file as a document, then
 * deserializes its text. Errors during these serialize, load and save steps do not escape: saving
 * reports them through its return string, and opening falls back to a new Config.
 */
using Models;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DataAccess
{
    public class ConfigRepository : IConfigRepository
    {
        /// <summary>
        /// Returns an empty string on success and "Error" for any exception while serializing or
        /// writing. The folder is created first because XmlDocument.Save does not create missing
        /// directories.
        /// </summary>
        public string SaveConfigToFile_XML(Config _config)
        {
            string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string configPath = CommonAppData + "\\CalneVel\\Latitude\\Client\\Config.xml";
            if (!Directory.Exists(CommonAppData + "\\CalneVel\\Latitude\\Client"))
                Directory.CreateDirectory(CommonAppData + "\\CalneVel\\Latitude\\Client");

            XmlDocument xml = new XmlDocument();
            XmlSerializer ser = new XmlSerializer(typeof(Config));
            MemoryStream mem = new MemoryStream();
            try
            {
                ser.Serialize(mem, _config);
                // Rewinds the stream after writing to it. Without this, Load would start at the
                // end and find no root element.
                mem.Position = 0;
                xml.Load(mem);
                xml.Save(configPath);
                return "";
            }
            catch
            {
                return "Error"; // Unable to save
            }
            finally
            {
                mem.Close();
                mem.Dispose();
            }
        }
        /// <summary>
        /// Returns a new Config when the file is missing, is not well-formed XML or does not
        /// deserialize, and writes the exception to the console.
        /// </summary>
        public Config OpenConfigFromFile_XML()
        {
            Config config = new Config();
            string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string configPath = CommonAppData + "\\CalneVel\\Latitude\\Client\\Config.xml";
            if (!File.Exists(configPath))
                return config;

            try
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, external resources the file refers to are not fetched during
                // Load. The reader below gets the same setting.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(configPath);
                var xml = xmlDoc.OuterXml;

                using (var reader = new StringReader(xml))
                {
                    var type = typeof(Config);
                    var ser = new XmlSerializer(type);
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        xmlReader.XmlResolver = null;
                        config = (Config)ser.Deserialize(xmlReader);
                        xmlReader.Close();
                    }
                    reader.Close();
                }
                return config;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return config;
            }
        }
    }
}
