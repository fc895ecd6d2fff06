/*
 * Code-behind for the audio info list control; its constructor only builds the content defined in
 * the XAML and adds no logic of its own.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using Models;
using TelreTor.Services;
using TelreTor.EWServices;
using TelreTor.Messages;

namespace TelreTor.UserControls
{
    /// <summary>
    /// Interaction logic for AudioInfo_List.xaml
    /// </summary>
    public partial class AudioInfo_List : UserControl
    {
        public AudioInfo_List()
        {
            InitializeComponent();
        }
    }
}
