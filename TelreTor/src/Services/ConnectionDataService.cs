using System;
using System.Collections.ObjectModel;
using System.Linq;
using Models;
using DataAccess;

namespace TelreTor.Services
{
    public class ConnectionDataService
    {
        
        #region Constructor

        public ConnectionDataService()
        {
        }

        #endregion

        #region Connection Management

        /// <summary>
        /// Order of choice: the first connection marked IsDefault, then the one whose ID matches
        /// config.LastUsedConnection, then the first in the list, then a new empty Connection. This
        /// never returns null.
        /// </summary>
        public Connection GetDefaultConnection(ObservableCollection<Connection> Connections, Config config)
        {
            //Return the connection marked as default
            foreach (Connection item in Connections)
            {
                if (item.IsDefault) return item;
            }

            //If no connections are listed as default, retrieve from config
            foreach (Connection item in Connections)
            {
                if (item.ID == config.LastUsedConnection) return item;
            }

            //If not matched from config, return first item
            if (Connections.Count > 0) return Connections[0];

            //Return empty connection
            Connection connection = new Connection();
            return connection;

        }

        public void SetDefaultClientSourceInfo(ObservableCollection<Connection> connections, Connection connection, Double dblSelectedDefaultSourceID)
        {
            //Get the new client source info
            foreach (Connection item in connections)
            {
                // Every connection with a matching ID is updated, not just the first.
                if (item.ID == connection.ID)
                {
                    item.dblDefaultSourceID = dblSelectedDefaultSourceID;
                }
            }

            //Persist to file
            IConnectionRepository _connectionRepository = new ConnectionRepository();
            // The whole collection is saved, so any other in-memory edits to it are written too.
            _connectionRepository.SaveConnections_xml(connections);
        }

        #endregion

    }
}
