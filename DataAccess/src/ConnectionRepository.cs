/*
 * Keeps the list of connections in a client folder under the common application data folder. It is
 * read either from a binary Connections.dat or from Connections.xml, which can also be written.
 * The list can also be copied to or from any XML file the caller picks, for backup and restore.
 * XML writers serialize into memory, load the result into an XmlDocument and save it. XML readers
 * load the file as a document and deserialize its text. The binary reader limits the types the
 * file may name through a nested binder. No state is shared, and each call rebuilds its path.
 */
using Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;

namespace DataAccess
{
    public class ConnectionRepository : IConnectionRepository
    {

 
        /// <summary>
        /// Reads the list from Connections.dat with BinaryFormatter. A missing file gives an empty
        /// collection, but errors while opening or deserializing are not caught and reach the
        /// caller, unlike in the XML readers.
        /// </summary>
        public ObservableCollection<Connection> GetConnections()
        {

            ObservableCollection<Connection> connections =new ObservableCollection<Models.Connection>();
            string connectionsFilename = "Connections.dat";
            string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string strConnectionsPath = CommonAppData + "\\CalneVel\\Latitude\\Client\\" + connectionsFilename;

            if (!File.Exists(strConnectionsPath)) return connections;
            using (Stream stream = File.Open(strConnectionsPath, FileMode.Open))
            {

                BinaryFormatter bformatter = new BinaryFormatter();
                // Every type named in the stream goes through ConnectionsBinder, which throws for
                // anything outside its list and so ends the read with a SerializationException.
                bformatter.Binder = new ConnectionsBinder();

                connections = (ObservableCollection<Models.Connection>)bformatter.Deserialize(stream);

                return connections;
            }
        }

        /// <summary>
        /// Returns an empty collection when Connections.xml is missing, is not well-formed, or does
        /// not deserialize to a connection list; the exception is written to the console.
        /// </summary>
        public ObservableCollection<Connection> GetConnections_xml()
        {
            ObservableCollection<Connection> connections = new ObservableCollection<Models.Connection>();
           string connectionsFilename = "Connections.xml";
            string CommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string strConnectionsPath = CommonAppData + "\\CalneVel\\Latitude\\Client\\" + connectionsFilename;
            if (!File.Exists(strConnectionsPath)) {
                return connections;
            }
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                // Loading into an XmlDocument first makes a malformed file fail here. OuterXml
                // then passes the parsed text on to the serializer.
                xmlDoc.Load(strConnectionsPath);
                var xml = xmlDoc.OuterXml;

                using (var reader = new StringReader(xml))
                {
                    var type = typeof(ObservableCollection<Models.Connection>);
                    var ser = new XmlSerializer(type);
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        xmlReader.XmlResolver = null;
                        connections = (ObservableCollection<Models.Connection>)ser.Deserialize(xmlReader);
                        xmlReader.Close();
                    }
                    reader.Close();
                }
                return connections;
            }
            catch(Exception ex)
            {
                System.Console.WriteLine(ex);
                return connections;
            }
                
            }

        /// <summary>
        /// Creates the client folder if needed, then overwrites Connections.xml. Returns an empty
        /// string on success and "Error" for any exception while serializing or writing.
        /// </summary>
        public string SaveConnections_xml(ObservableCollection<Connection> _connections)
        {
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            if (!Directory.Exists(commonAppData + "\\CalneVel\\Latitude\\Client"))
                Directory.CreateDirectory(commonAppData + "\\CalneVel\\Latitude\\Client");

            string connectionXmlPath = commonAppData + "\\CalneVel\\Latitude\\Client\\Connections.xml";
            XmlDocument xml = new XmlDocument();
            XmlSerializer ser = new XmlSerializer(typeof(ObservableCollection<Connection>));
            MemoryStream mem = new MemoryStream();
            try
            {
                ser.Serialize(mem, _connections);
                // Rewinds so Load reads the XML just written instead of starting at the end of the
                // stream.
                mem.Position = 0;
                xml.Load(mem);
                xml.Save(connectionXmlPath);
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
        #region Backup and or Restore
        /// <summary>
        /// Writes the same XML as SaveConnections_xml, but to a path the caller chooses. That
        /// path's folder is not created, so a missing folder ends in "Error".
        /// </summary>
        public string BackupConnections_xml(ObservableCollection<Connection> _connections,string strSaveToFilePath)
        {
            XmlDocument xml = new XmlDocument();
            string connectionXmlPath =  strSaveToFilePath;

            XmlSerializer ser = new XmlSerializer(typeof(ObservableCollection<Connection>));
            MemoryStream mem = new MemoryStream();
            try
            {
                ser.Serialize(mem, _connections);
                mem.Position = 0;
                xml.Load(mem);
                xml.Save(connectionXmlPath);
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
        /// Reads a file written by BackupConnections_xml. A missing file or any load or deserialize
        /// error gives an empty collection instead of an exception.
        /// </summary>
        public ObservableCollection<Connection> RestoreConnections_xml(string strReadFrom)
        {
            ObservableCollection<Connection> connections = new ObservableCollection<Models.Connection>();

            if (!File.Exists(strReadFrom))
            {
                return connections;
            }
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(strReadFrom);
                
                var xml = xmlDoc.OuterXml;

                using (var reader = new StringReader(xml))
                {
                    var type = typeof(ObservableCollection<Models.Connection>);
                    var ser = new XmlSerializer(type);
                    using (var xmlReader = new XmlTextReader(reader))
                    {
                        xmlReader.XmlResolver = null;
                        connections = (ObservableCollection<Models.Connection>)ser.Deserialize(xmlReader);
                        xmlReader.Close();
                    }
                    reader.Close();
                }
                return connections;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
                return connections;
            }

        }
        #endregion

        /// <summary>
        /// Lets Connections.dat name only the types of a list of connections, so that the file
        /// cannot make the formatter build any other object.
        /// </summary>
        class ConnectionsBinder : SerializationBinder
        {
            /// <summary>
            /// The types the stream may name are the collection, the List and array that hold its
            /// items, Connection, the PropertyChangedEventHandler delegate type, and the
            /// collection's non-public SimpleMonitor closed over Connection. That last type cannot
            /// be named in code, so reflection finds it.
            /// </summary>
            static readonly Type[] allowed =
            {
                typeof(ObservableCollection<Connection>), typeof(List<Connection>), typeof(Connection), typeof(Connection[]), typeof(PropertyChangedEventHandler),
                typeof(ObservableCollection<>).GetNestedType("SimpleMonitor", BindingFlags.NonPublic).MakeGenericType(typeof(Connection))
            };

            /// <summary>
            /// Builds the assembly-qualified name and accepts only an exact match from the list. A
            /// name that does not resolve makes Type.GetType return null, which is not in the list,
            /// so it is rejected as well.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (allowed.Contains(type)) return type;
                throw new SerializationException("Connections.dat holds a type other than a connection: " + typeName);
            }
        }
    }
}
