using System.Collections.ObjectModel;

namespace Models
{
    /// <summary>
    /// The client's last used settings, saved as XML. Each view sends its own part back in an
    /// UpdateConfigMessage.
    /// </summary>
    public class Config
    {
        //Selector
        public string LastUsedCurrentFilter { get; set; } = "";
        public string LastUsedHiddenFilter { get; set; } = "";
        public string LastUsedMode { get; set; } = "";
        public double LastUsedConnection { get; set; } = -1;
        public string LastUsedStation { get; set; } = "";
        public bool PlayWhenReady { get; set; } = false;

        //Transport
        public string LastUsedBrowse { get; set; } = "";
        public string LastUsedSave { get; set; } = "";
        public double LastUsedVolume { get; set; } = 1.0;
        public ObservableCollection<AutoSelect> AutoSelect { get; set; } = new ObservableCollection<AutoSelect>();
        public string LastUsedAutoSelect { get; set; } = "";

        //Cart
        public string LastUsedSaveBinLocation { get; set; } = "";
        public string LastUsedSaveBinName { get; set; } = "";

        public Config() { }
    }
}
