/*
 * Maps error codes to readable messages. Each Error member carries a DescriptionAttribute, and
 * GetEnumDescription reads that text by reflection, falling back to the member's name when no
 * attribute is present. The codes fall into numeric bands: 10–14, 20–26, 31, 100–101 and 1000.
 */
using System;
using System.ComponentModel;

namespace TelreTor.Common
{
    public class EW_Error
    {
        public static string GetEnumDescription(Enum value)
        {
            // Looks up the member's backing field by its name. For a number with no named member,
            // ToString yields digits, GetField returns null and the next line throws.
            var fi = value.GetType().GetField(value.ToString());

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // GetCustomAttributes returns an empty array rather than null when nothing matches, so
            // a member without a Description returns its name.
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        public enum Error
        {
            [Description("No Error")]
            NoError = 0,
            [Description("Merge failed.")]
            Merge_Failed = 10,
            [Description("No items in cart.")]
            No_Items_In_Cart = 11,
            [Description("Cancelled by user.")]
            UserInitiatedCancel = 12,
            [Description("Cart location field empty.")]
            No_Cart_Location = 13,
            [Description("Cart name field empty.")]
            No_Cart_Name = 14,
            [Description("Unable to find source file.")]
            IO_UnabaleToFindSourceFile = 20,
            [Description("Target file already exists.")]
            IO_TargetFileAlreadyExists = 21,
            [Description("Unable to create target folder")]
            IO_UnableToCreateTargetFolder = 22,
            [Description("Unable to save file.")]
            IO_UnabaleToSaveFile = 23,
            [Description("Unable to delete file")]
            IO_UnableToDeleteFile = 24,
            [Description("Invalid file name")]
            IO_InvalidFileName = 25,
            [Description("Invalid path name.")]
            IO_InvalidPathName = 26,
            [Description("General Service Error.")]
            SERVICE_GENERAL_ERROR = 100,
            [Description("Unable to download audio file.")]
            SERVICE_UNABLE_TO_DOWNLOAD_AUDIO_FILE = 101,
            /// <summary>
            /// Declared after the 100 band but valued 31, so each code is fixed by its explicit
            /// value rather than by its position in the list.
            /// </summary>
            [Description("Unable to load audio file")]
            Audio_UnableToLoadFile = 31,
            [Description("General Error.")]
            General_Error = 1000
        }
    }
}
