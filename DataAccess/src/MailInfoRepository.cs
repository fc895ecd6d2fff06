/*
 * Reads and writes one MailInfo as MailInfo.xml in a client folder under the common application
 * data folder. Saving goes through a memory stream and an XmlDocument. Opening loads the file as a
 * document and then deserializes its text. Errors in these steps are caught: opening falls back to
 * a new MailInfo and saving returns "Error".
 */
using Models;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DataAccess
{
    public class MailInfoRepository
    {

        public MailInfoRepository()
        {

        }
        /// <summary>
        /// Returns a new MailInfo when the file is missing or any load or deserialize step fails,
        /// and writes the exception to the console.
        /// </summary>
        public MailInfo OpenMailInfo_xml()
        {
            MailInfo mi = new MailInfo();
            string mailInfoFilename = "MailInfo.xml";
            string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string strmailPath = CommonAppData + "\\CalneVel\\Latitude\\Client\\" + mailInfoFilename;
            if (!File.Exists(strmailPath))
            {
                return mi;
            }
            try
            {
                var xmlDoc = new XmlDocument();
                // With no resolver, external resources the document refers to are not fetched
                // during Load. The XmlTextReader below gets the same setting.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strmailPath);
                var xml = xmlDoc.OuterXml;

                using (var reader = new StringReader(xml))
                {
                    var type = typeof(MailInfo);
                    var ser = new XmlSerializer(type);
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        xmlReader.XmlResolver = null;
                        mi = (MailInfo)ser.Deserialize(xmlReader);
                        xmlReader.Close();
                    }
                    reader.Close();
                }
                return mi;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return mi;
            }

        }

        /// <summary>
        /// The client folder is created before the try, so a failure there reaches the caller
        /// instead of becoming "Error". Otherwise the method returns an empty string on success and
        /// "Error" for any exception while serializing or writing.
        /// </summary>
        public string SaveMailInfo_xml(MailInfo _mailInfo)
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (!Directory.Exists(commonAppData + "\\CalneVel\\Latitude\\Client"))
                Directory.CreateDirectory(commonAppData + "\\CalneVel\\Latitude\\Client");

            string mailInfoXmlPath = commonAppData + "\\CalneVel\\Latitude\\Client\\MailInfo.xml";
            XmlDocument xml = new XmlDocument();
   
            XmlSerializer ser = new XmlSerializer(typeof(MailInfo));
            MemoryStream mem = new MemoryStream();
            try
            {
                ser.Serialize(mem, _mailInfo);
                // Rewinds so Load reads the serialized XML from its start.
                mem.Position = 0;
                xml.Load(mem);
                xml.Save(mailInfoXmlPath);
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
    }
}
