/*
 * Maps an EW_Error value to a short message for display.
 */
using static TelreTor.Common.EW_Error;

namespace TelreTor.Services.ErrorReturn
{
    public class ErrorService 
    {
        /// <summary>
        /// Any value not listed yields "Undefined error".
        /// </summary>
        public string GetError(Error error)
        {
            string errorString = "No Error";

            switch (error)
            {
                case Error.NoError:
                    errorString = "No error.";
                    break;
                case Error.Merge_Failed:
                    errorString = "Merge failed.";
                    break;
                case Error.IO_UnabaleToFindSourceFile:
                    errorString = "Unable to find source file.";
                    break;
                case Error.IO_TargetFileAlreadyExists:
                    errorString = "Target file already exists.";
                    break;
                case Error.IO_UnableToCreateTargetFolder:
                    errorString = "Unable to create target folder.";
                    break;
                case Error.IO_UnabaleToSaveFile:
                    errorString = "Unable to save file.";
                    break;
                // Codes returned elsewhere, such as No_Items_In_Cart, No_Cart_Location,
                // No_Cart_Name and SERVICE_UNABLE_TO_DOWNLOAD_AUDIO_FILE, land here.
                default:
                    errorString = "Undefined error";
                    break;
            }
            return errorString;
        }
    }
}
