/*
 * Describes one server connection: a name, server location, default-source number and two flags,
 * keyed by a double ID read from the clock. The parameterless constructor builds a fresh entry,
 * the one-argument constructor copies an entry exactly, and the two-argument constructor copies it
 * and can give it a new clock-based ID. The name, location and flag properties raise
 * PropertyChanged when set, while ID, isLocal and dblDefaultSourceID are plain auto-properties
 * that notify nobody.
 */
using System;
using System.ComponentModel;

namespace Models
{
    [Serializable]
    public class Connection: INotifyPropertyChanged
    {
        /// <summary>
        /// Plain auto-property: assigning it raises no PropertyChanged, unlike the named properties
        /// below.
        /// </summary>
        public double ID { get; set; }

        private string connectionName = "";
        public string strConnectionName
        {
            get { return connectionName; }
            set { connectionName = value;
                RaisePropertyChanged("strConnectionName"); }
        }

        private string serverLocation = "";
        public string strServerLocation
        {
            get { return serverLocation; }
            set { serverLocation = value;
                RaisePropertyChanged("strServerLocation"); }
        }

        private bool isDefault = false;
        public bool IsDefault
        {
            get { return isDefault; }
            set { isDefault = value;
                RaisePropertyChanged("IsDefault"); }
        }

        /// <summary>
        /// The initializer gives true, but the parameterless constructor sets it to false, so true
        /// survives only when the copy constructor returns early on null.
        /// </summary>
        private bool isAutoConnect = true;
        public bool IsAutoConnect
        {
            get { return isAutoConnect; }
            set { isAutoConnect = value;
                RaisePropertyChanged("IsAutoConnect"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Connection()
        {
            DateTime epoch = new DateTime(1970, 1, 1);

            // ID is the milliseconds from epoch to the local DateTime.Now, so 1.5 seconds after
            // epoch gives 1500. Connections created within the same millisecond get the same ID.
            TimeSpan diff = DateTime.Now - epoch;
            ID = diff.TotalMilliseconds;

            connectionName = "New Connection";
            strServerLocation = "";
            // A fresh connection starts at -1, while copies carry the source's value.
            dblDefaultSourceID = -1;
            isDefault = false;
            isAutoConnect = false;
            isLocal = true;
        }

        //copy
        public Connection(Connection connection)
        {
            // On null the object keeps its field initializers: ID 0, empty name and location,
            // dblDefaultSourceID 0, isDefault false, isAutoConnect true and isLocal false.
            if (connection == null) return;

            ID = connection.ID;
            strConnectionName = connection.strConnectionName;
            strServerLocation = connection.strServerLocation;
            dblDefaultSourceID = connection.dblDefaultSourceID;
            IsDefault = connection.IsDefault;
            IsAutoConnect = connection.isAutoConnect;
            isLocal = connection.isLocal;
        }

        //copy with new ID
        public Connection(Connection connection, bool createAsNewConnection)
        {
            // Unlike the one-argument copy, this one has no null check, so connection must be
            // non-null.
            ID = connection.ID;
            
            // When true, the ID is recomputed from the clock in the same way as in the
            // parameterless constructor. The copy then differs from its source unless both fall in
            // the same millisecond.
            if (createAsNewConnection)
            {
                DateTime epoch = new DateTime(1970, 1, 1);

                TimeSpan diff = DateTime.Now - epoch;
                ID = diff.TotalMilliseconds;
            }
            
            strConnectionName = connection.strConnectionName;
            strServerLocation = connection.strServerLocation;
            dblDefaultSourceID = connection.dblDefaultSourceID;
            IsAutoConnect = connection.isAutoConnect;
            IsDefault = connection.isDefault;
            isLocal = connection.isLocal;
        }

        public bool isLocal { get; set; }
        public double dblDefaultSourceID { get; set; }
    }
}
