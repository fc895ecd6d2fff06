namespace TelreTor.ViewModels
{
  /// <summary>
  /// Has no state, commands or message handlers; the constructor does nothing.
  /// </summary>
  public class ConnectionsViewModel
  {
    public ConnectionsViewModel()
    {

    }
  }
}
