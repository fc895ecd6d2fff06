using GalaSoft.MvvmLight.Views;
using Microsoft.Practices.ServiceLocation;
using System.Windows;

namespace TelreTor
{
    public partial class App : Application
    {

    }
}
