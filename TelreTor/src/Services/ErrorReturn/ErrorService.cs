using static TelreTor.Common.EW_Error;

namespace TelreTor.Services.ErrorReturn
{
    public class ErrorService 
    {
        /// <summary>
        /// Switches on the enum's numeric value, so the cases only work while the Error members
        /// keep these numbers. Any value not listed yields "Undefined error".
        /// </summary>
        public string GetError(Error error)
        {
            string errorString = "No Error";

            switch ((int)error)
            {
                case 0:
                    errorString = "No error.";
                    break;
                case 10:
                    errorString = "Merge failed.";
                    break;
                case 20:
                    errorString = "Unable to find source file.";
                    break;
                case 21:
                    errorString = "Target file already exists.";
                    break;
                case 22:
                    errorString = "Unable to create target folder.";
                    break;
                case 23:
                    errorString = "Unable to save file.";
                    break;
                default:
                    errorString = "Undefined error";
                    break;
            }
            return errorString;
        }
    }
}
