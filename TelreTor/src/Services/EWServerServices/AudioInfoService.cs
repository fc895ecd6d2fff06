/*
 * Fetches recording listings from the server over WCF net.tcp. Each method builds a fresh proxy
 * from the NetTcpBinding_IEWService endpoint settings, points it at the connection's server on
 * port 2113, makes one call and closes the proxy, aborting it first when the call throws.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using TelreTor.EWServices;
using Models;
using static DORLERO.Enums;

namespace TelreTor.Services.EWServerServices
{
    public class AudioInfoService
    {
        #region CTORs
        public AudioInfoService()
        {
        }
        #endregion

        /// <summary>
        /// The recordings of one station that started on the given day, leaving out the one still
        /// being recorded. Any failure returns an empty collection.
        /// </summary>
        public ObservableCollection<AudioInfo> GetAudioInfo(Connection connection, SourceInfo sourceInfo, BIN_TYPE _binType, DateTime date)
        {
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService");
            // Only the host comes from the connection; scheme, port and path are fixed here.
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + connection.strServerLocation + ":2113/EW");

            ObservableCollection<AudioInfo> audioInfo = new ObservableCollection<AudioInfo>();

            try
            {
                // The day goes out as text with the time of day dropped, and the enum is cast by
                // number, so BIN_TYPE and EnumsBIN_TYPE must keep the same values; true asks the
                // server to leave out the recording in progress.
                audioInfo = proxy.GetAudioInfo(connection.strServerLocation, sourceInfo.SourceID, (EnumsBIN_TYPE)_binType, sourceInfo.Name, date.ToString("yyyy-MM-dd"), true);
            }
            catch
            {
                proxy.Abort();
                return audioInfo;
            }
            finally
            {
                proxy.Close();
            }
            return audioInfo;
        }

        /// <summary>
        /// The recording of the station whose span holds the given time, or null.
        /// </summary>
        public AudioInfo GetAudioInfoBySearchCriteria(Connection connection, int sourceID, DateTime dateTime)
        {
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + connection.strServerLocation + ":2113/EW");

            AudioInfo audioInfo = null;

            try
            {
                // Unlike the listing, the full DateTime is sent so the server can match it within
                // a recording's span.
                audioInfo = proxy.GetAudioInfoBySearchCriteria(sourceID, dateTime, true);
            }
            catch
            {
                proxy.Abort();
                return audioInfo;
            }
            finally
            {
                proxy.Close();
            }
            return audioInfo;
        }
    }
}
