/*
 * Saves and loads the client's Config as an XML file at a fixed path under the machine-wide common
 * application data folder. Saving serializes the Config into memory, loads that into an
 * XmlDocument and has it write the file. Loading reads the file into an XmlDocument and
 * deserializes its text back into a Config. Inside their try blocks, both report failure through
 * their return value instead of throwing.
 */
using System;
using System.Windows;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Messaging;
using Models;

namespace TelreTor.Services
{
    using Models = global::Models;

    public class ConfigService
    {
        public ConfigService()
        {
        }

        /// <summary>
        /// Returns an empty string on success and "Error" if serializing or writing fails. The
        /// directory is created beforehand, outside the try, so a failure there escapes as an
        /// exception.
        /// </summary>
        public string SaveConfigToFile_XML(Models.Config _config)
        {
            //Get the path to the common applation data folder
            string strCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            //Create a full path for where our session file may or may be currently stored
            string strFullFilePath = strCommonAppData + @"\CalneVel\Latitude\Client\Config.xml";
            if (!Directory.Exists(strCommonAppData + @"\CalneVel\Latitude\Client"))
                Directory.CreateDirectory(strCommonAppData + @"\CalneVel\Latitude\Client");

            XmlDocument xmlDoc = new XmlDocument();
            var serializer = new XmlSerializer(typeof(Models.Config));

            using (System.IO.MemoryStream memoryStream = new MemoryStream())
            {
                try
                {
                    serializer.Serialize(memoryStream, _config);
                    // Rewinds the stream after serializing; otherwise XmlDocument.Load would start
                    // at its end and find no XML.
                    memoryStream.Position = 0;
                    xmlDoc.Load(memoryStream);
                    xmlDoc.Save(strFullFilePath);

                    return "";
                }
                catch
                {
                    return "Error";
                }
                finally
                {
                    memoryStream.Close();
                    memoryStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Always returns a Config: the stored one if it loads, otherwise a new default one. The
        /// default is returned when the file is missing or cannot be read or deserialized, and the
        /// exception is only written to the console.
        /// </summary>
        public Models.Config OpenConfigFromFile_XML()
        {
            Models.Config _config = new Models.Config();

            //Get the path to the common applation data folder
            string strCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            //Create a full path for where our Config file may or may be currently stored
            string strFullFilePath = strCommonAppData + @"\CalneVel\Latitude\Client\Config.xml";

            if (!File.Exists(strFullFilePath))
            {
                //No Saved Config File - Return empty object
                return _config;
            }

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // With no resolver, external resources referenced by the file are not fetched
                // while it loads.
                xDoc.XmlResolver = null;
                xDoc.Load(strFullFilePath);
                string strXML = xDoc.OuterXml;

                using (StringReader StringReader = new StringReader(strXML))
                {
                    Type outType = typeof(Models.Config);
                    XmlSerializer serializer = new XmlSerializer(outType);

                    using (XmlReader reader = new XmlTextReader(StringReader) { XmlResolver = null })
                    {
                        _config = (Models.Config)serializer.Deserialize(reader);
                        reader.Close();
                    }


                    StringReader.Close();
                }

                return _config;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex); return _config;
            }

        }
    }
}
