/*
 * Holds drawing data for an audio waveform: line collections, point collections and integer lists
 * for the left and right channels, plus a channel count, name and horizontal length. Every
 * property except Left and Right raises PropertyChanged when it is replaced, while additions and
 * removals inside an ObservableCollection are reported by the collection itself. The constructor
 * creates only Left and Right, and the other collections stay null until a caller assigns them.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace Models
{
    public class WaveformInfo: INotifyPropertyChanged
    {
        private ObservableCollection<MyLine> max_Left;
        public ObservableCollection<MyLine> Max_Left
        {
            // Replacing the whole collection raises PropertyChanged, so bindings switch to the new
            // instance.
            get { return max_Left; } set { max_Left = value; RaisePropertyChanged("Max_Left"); }
        }

        //left polyline
        private PointCollection polyline_Left;
        public PointCollection Polyline_Left { get { return polyline_Left; } set { polyline_Left = value; RaisePropertyChanged("Polyline_Left"); } }

        //right polyline
        private PointCollection polyline_Right;
        public PointCollection Polyline_Right { get { return polyline_Right; } set { polyline_Right = value; RaisePropertyChanged("Polyline_Right"); } }

        private int channels;
        public int Channels { get { return channels; } set { channels = value; RaisePropertyChanged("Channels"); } }

        private string name;
        public string Name { get { return name; } set { name = value; RaisePropertyChanged("Name"); } }

        private ObservableCollection<MyLine> min_Left;
        public ObservableCollection<MyLine> Min_Left { get { return min_Left; } set { min_Left = value; RaisePropertyChanged("Min_Left"); } }

        private ObservableCollection<int> position_x;
        public ObservableCollection<int> Position_X
        {
            get { return position_x; }
            set { position_x = value; RaisePropertyChanged("Position_X"); }
        }

        //maximum position of audio right
        private ObservableCollection<int> max_Right;
        public ObservableCollection<int> Max_Right
        {
            get { return max_Right; }
            set { max_Right = value; RaisePropertyChanged("Max_Right"); }
        }

        //minimum position of audio right
        private ObservableCollection<int> min_Right;
        public ObservableCollection<int> Min_Right
        {
            get { return min_Right; }
            set { min_Right = value; RaisePropertyChanged("Min_Right"); }
        }

        /// <summary>
        /// These have no notification: replacing either collection after binding goes unreported,
        /// so callers should add to the existing instances created in the constructor.
        /// </summary>
        public ObservableCollection<WaveformLine> Left { get; set; }
        public ObservableCollection<WaveformLine> Right { get; set; }

        private double length_X;
        public double Length_X { get { return length_X; } set { length_X = value; RaisePropertyChanged("Length_X"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public WaveformInfo()
        {
            Left = new ObservableCollection<WaveformLine>();
            Right = new ObservableCollection<WaveformLine>();

            Polyline_Left = this.polyline_Left;
            Polyline_Right = this.polyline_Right;

            // The defaults go to the fields directly and raise nothing: two channels, an empty
            // name and a length of 5.
            channels = 2;
            name = "";

            length_X = 5;
        }
    }
}
