/*
 * Code-behind for a WPF user control whose only work is loading its XAML markup in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

namespace TelreTor
{
    public partial class WaveformNavigateView : UserControl
    {

        public WaveformNavigateView()
        {
            InitializeComponent();
        }

    }
}
