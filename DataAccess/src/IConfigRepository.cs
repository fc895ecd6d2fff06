/*
 * Contract for saving and opening the stored Config as XML.
 */
using Models;

namespace DataAccess
{
    public interface IConfigRepository
    {
        string SaveConfigToFile_XML(Config _config);
        Config OpenConfigFromFile_XML();
    }
}
