using System.IO;
using static TelreTor.Common.EW_Error;

namespace TelreTor.Services.FileIO
{
    public class DeleteFileService
    {
        public DeleteFileService()
        {
        }

        /// <summary>
        /// Deletes every file in the folder; the first that can't be deleted stops it.
        /// </summary>
        public Error DeleteFilesInFolder(string folder)
        {
            if (!Directory.Exists(folder)) return Error.IO_InvalidPathName;

            foreach (string file in Directory.GetFiles(folder))
            {
                Error error = DeleteFile(file);
                if (error != Error.NoError) return error;
            }
            return Error.NoError;
        }

        public Error DeleteFile(string path)
        {
            if (!File.Exists(path)) return Error.IO_UnabaleToFindSourceFile;

            try
            {
                File.Delete(path);
            }
            catch
            {
                return Error.IO_UnableToDeleteFile;
            }
            return Error.NoError;
        }
    }
}
