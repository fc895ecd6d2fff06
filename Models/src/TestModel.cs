/*
 * Carries a server name, location, default-source text and two flags in a notify-on-set shape,
 * with a parameterless constructor for a fresh entry and a copy constructor. Only the name,
 * location and IsDefault properties raise PropertyChanged; isLocal and strDefaultSource are plain
 * auto-properties whose changes bound views are not told about.
 */
using System;
using System.ComponentModel;

namespace Models
{
    [Serializable]
    public class TestModel: INotifyPropertyChanged
    {
        private string serverName = "";
        public string strServerName
        {
            get { return serverName; }
            set { serverName = value;
                RaisePropertyChanged("strServerName"); }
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

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public TestModel()
        {
            // The name goes straight to the field while the location goes through its setter; with
            // no subscriber yet, both have the same effect.
            serverName = "New Connection";
            strServerLocation = "192.168.0.1";
            strDefaultSource = "";
            isDefault = false;
            isLocal = true;
        }

        /// <summary>
        /// connection must be non-null. isDefault is copied into the field, so no notification is
        /// raised for it, unlike the name and location.
        /// </summary>
        public TestModel(TestModel connection)
        {
            strServerName = connection.strServerName;
            strServerLocation = connection.strServerLocation;
            strDefaultSource = connection.strDefaultSource;
            isDefault = connection.IsDefault;
            isLocal = connection.isLocal;
        }

        public bool isLocal { get; set; }
        public string strDefaultSource { get; set; }
    }
}
