/*
 * Fetches the server's source list for one bin type and sets IsDefault on each source whose ID
 * equals the connection's default source ID, clearing the flag on the rest. On any exception the
 * proxy is aborted and the collection as it stands is returned, which is empty when the fetch
 * failed.
 */
using System.Collections.ObjectModel;
using System.ServiceModel;
using TelreTor.EWServices;
using Models;
using static DORLERO.Enums;

namespace TelreTor.Services.EWServerServices
{
    public class SourceInfoService
    {
        #region CTORs
        public SourceInfoService()
        {
        }
        #endregion

        public ObservableCollection<SourceInfo> GetSourceInfo(Connection connection, BIN_TYPE _binType) 
        {
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + connection.strServerLocation + ":2113/EW");

            ObservableCollection<SourceInfo> sources = new ObservableCollection<SourceInfo>();

            try
            {
                // The cast keeps the numeric value, so the local BIN_TYPE and the service's
                // EnumsBIN_TYPE must number their members alike.
                sources = proxy.GetSourceInfo((EnumsBIN_TYPE)_binType);

                foreach (SourceInfo sourceinfo in sources)
                {
                    sourceinfo.IsDefault = false;
                    // If several sources share that ID, each of them is flagged.
                    if (sourceinfo.ID == connection.dblDefaultSourceID) sourceinfo.IsDefault = true;
                }
            }
            catch
            {
                proxy.Abort();
                return sources;
            }
            finally
            {
                proxy.Close();
            }
            return sources;
        }
    }
}
