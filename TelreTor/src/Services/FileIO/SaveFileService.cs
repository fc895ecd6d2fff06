/*
 * Copies one existing file into a folder under a new name, checking its inputs first and returning
 * an Error code for each way it can fail rather than throwing.
 */
using System;
using System.IO;
using static TelreTor.Common.EW_Error;

namespace TelreTor.Services.FileIO
{
    public class SaveFileService
    {
        public SaveFileService()
        {
        }

        /// <summary>
        /// Copies sourcePath to folder\fileName, creating the folder. An existing target is kept
        /// and reported, never overwritten.
        /// </summary>
        public Error Save(string sourcePath, string folder, string fileName)
        {
            // The checks run in this order, so a missing source is reported even when the names
            // are also bad. For example, fileName "a:b.wav" fails on ':' with IO_InvalidFileName.
            if (string.IsNullOrEmpty(sourcePath) || !File.Exists(sourcePath)) return Error.IO_UnabaleToFindSourceFile;
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) return Error.IO_InvalidFileName;
            if (string.IsNullOrEmpty(folder) || folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0) return Error.IO_InvalidPathName;

            try
            {
                if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            }
            catch
            {
                return Error.IO_UnableToCreateTargetFolder;
            }

            string targetPath = folder + @"\" + fileName;
            // An existing target gets its own code here. File.Copy is called without overwrite, so
            // a file appearing after this check ends as IO_UnabaleToSaveFile.
            if (File.Exists(targetPath)) return Error.IO_TargetFileAlreadyExists;

            try
            {
                File.Copy(sourcePath, targetPath);
            }
            catch
            {
                return Error.IO_UnabaleToSaveFile;
            }
            return Error.NoError;
        }
    }
}
