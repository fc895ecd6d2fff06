/*
 * Deletes one file, or every file directly inside a folder, and reports the outcome as an Error
 * code instead of throwing. DeleteFilesInFolder calls DeleteFile once per file and keeps going
 * after a failure.
 */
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
        /// Tries every file in the folder, and returns the first error, if any.
        /// </summary>
        public Error DeleteFilesInFolder(string folder)
        {
            if (!Directory.Exists(folder)) return Error.IO_InvalidPathName;

            Error firstError = Error.NoError;
            foreach (string file in Directory.GetFiles(folder))
            {
                Error error = DeleteFile(file);
                // Only the first failing file sets the result, because an earlier NoError leaves
                // it open. An empty folder returns NoError.
                if (firstError == Error.NoError) firstError = error;
            }
            return firstError;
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
