using System;
using System.IO;

namespace TelreTor.Services.FileIO
{
    /// <summary>
    /// The folders the client works in. Each is created when missing.
    /// </summary>
    public class SpecialFoldersService
    {
        public SpecialFoldersService()
        {
        }

        /// <summary>
        /// The all-users application data folder of the client, which holds Working\ and send.eml.
        /// </summary>
        public string GetAllUserAppsFolder()
        {
            string strCommonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            return CreateFolder(strCommonAppData + @"\CalneVel\Latitude\Client");
        }

        /// <summary>
        /// The CalneVel temporary downloads folder, which the close prompt may empty.
        /// </summary>
        public string GetDownloadsFolder()
        {
            return CreateFolder(GetAllUserAppsFolder() + @"\Downloads");
        }

        public string GetDocumentsFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        string CreateFolder(string folder)
        {
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
