using GalaSoft.MvvmLight.Views;
using System.Windows;

namespace TelreTor
{
    public partial class App : Application
    {

    }
}
