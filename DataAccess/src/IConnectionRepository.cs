/*
 * Contract exposing only reading and saving the stored connections as XML.
 */
using Models;
using System.Collections.ObjectModel;

namespace DataAccess
{
    public interface IConnectionRepository
    {
        ObservableCollection<Connection> GetConnections_xml();
        string SaveConnections_xml(ObservableCollection<Connection> _connections);
    }
}
