/*
 * Asks one server for its info under short timeouts and always broadcasts the outcome in a
 * ServerInfoUpdateMessage. On any exception the info is marked Not_Found with version -1 and the
 * exception text is sent along. On success the error string is empty.
 */
using TelreTor.EWServices;
using TelreTor.Messages;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ServiceModel;

namespace TelreTor.Services.EWServerServices
{
    public class ServerInfoService
    {
        #region CTORs
        public ServerInfoService()
        {
        }
        #endregion

        public void GetServerInfo(string serverLocation)
        {
            string ErrorString = "";
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + serverLocation + ":2113/EW");
            // These short binding timeouts make a missing server show up quickly: half a second to
            // open, one second to send or close, five seconds to receive.
            proxy.Endpoint.Binding.CloseTimeout = TimeSpan.FromSeconds(1);
            proxy.Endpoint.Binding.OpenTimeout = TimeSpan.FromSeconds(.5);
            proxy.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromSeconds(5);
            proxy.Endpoint.Binding.SendTimeout = TimeSpan.FromSeconds(1);

            ServerInfo serverInfo = new ServerInfo();

            try
            {
                serverInfo = proxy.GetServerInfo();
                proxy.Close();
            }
            catch(Exception e)
            {
                // This aborts the whole channel factory, not only the proxy's channel.
                proxy.ChannelFactory.Abort();
                serverInfo.ServerState = EnumsSERVER_STATE.Not_Found;
                serverInfo.ServerVersion = -1;
                ErrorString = e.Message;
            }
            finally
            {
                // Placed in finally, so the message is sent on both the success and the failure
                // path.
                ServerInfoUpdateMessage serverInfoUpdateMessage = new ServerInfoUpdateMessage(serverInfo, ErrorString);
                Messenger.Default.Send(serverInfoUpdateMessage);
            }
        }
    }
}
