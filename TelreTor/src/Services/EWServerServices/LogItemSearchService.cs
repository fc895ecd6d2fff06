/*
 * Runs one log-item search against the server's net.tcp service on port 2113 and returns the items
 * as an observable collection. The search-type enum is turned into the server's type string.
 * Message boxes announce the start and show the result. On any exception the message is shown and
 * the collection built so far is returned, which is empty when the server call failed.
 */
using System;
using Models;
using System.ServiceModel;
using System.Collections.ObjectModel;
using TelreTor.EWServices;
using System.Windows;
using static DORLERO.Enums;

namespace TelreTor.Services.EWServerServices
{
    public class LogItemSearchService
    {
        #region CTORs
        public LogItemSearchService()
        {
        }
        #endregion

        public ObservableCollection<LogItem> InitiateSearch(Connection connection, SEARCH_TYPE selectedSearchType, DateTime from, DateTime to, int sourceNumber, string title, string artist, string cart, string cut, bool exact)
        {
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + connection.strServerLocation + ":2113/EW");

            ObservableCollection<LogItem> logitems = new ObservableCollection<LogItem>();

            try
            {
                // Spot is the fallback, so any unlisted value is sent as "Spot" and only logged to
                // the console.
                string searchType = "Spot";
                switch (selectedSearchType)
                {
                    case SEARCH_TYPE.All:
                        searchType = "All";
                        break;
                    case SEARCH_TYPE.Event:
                        searchType = "Event";
                        break;
                    case SEARCH_TYPE.Music:
                        // Music is sent as "Song" and Promo as "S". These strings are what the
                        // server receives, not the enum names.
                        searchType = "Song";
                        break;
                    case SEARCH_TYPE.Promo:
                        searchType = "S";
                        break;
                    case SEARCH_TYPE.Spot:
                        searchType = "Spot";
                        break;
                    default:
                        System.Console.WriteLine("Spot");
                        break;
                }

                // These modal boxes block this call until the user dismisses each one, before and
                // after the server call.
                MessageBox.Show("Search Started");

                logitems = proxy.GetLogItems(connection.strServerLocation, searchType, from, to, sourceNumber, title, artist, cart, cut, exact);

                MessageBox.Show(logitems.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("ERROR - " + ex.Message);
                proxy.Abort();
                // The finally block still runs after this return, so Close is also called on the
                // aborted proxy.
                return logitems;
            }
            finally
            {
                proxy.Close();
            }
            return logitems;
        }
    }
}
