namespace TelreTor.ViewModels
{
    public class TransportViewModel
    {
        public TransportViewModel()
        {
        }
    }
}
