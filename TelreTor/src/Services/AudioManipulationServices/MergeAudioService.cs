/*
 * Joins a cart item's marked segments, in list order, into one WAV file in the Working folder
 * under the all-users application folder. Each segment is first cut into its own file by
 * IsolateAudioService, then read back with NAudio and copied chunk by chunk into one writer whose
 * format comes from the first segment.
 */
using System.IO;
using NAudio.Wave;
using TelreTor.Models;
using TelreTor.Services.FileIO;
using static TelreTor.Common.EW_Error;

namespace TelreTor.Services.AudioManipulationServices
{
    public class MergeAudioService
    {
        #region MemberVariables
        Error error = Error.NoError;
        #endregion
        #region CTORs
        public MergeAudioService() { }
        #endregion

        /// <summary>
        /// Joins the isolated segments of the item into Working\Merge.wav and returns its path, or
        /// "" when the segments' formats differ.
        /// </summary>
        public string MergeAudio(CartItem cartItem)
        {
            System.Console.WriteLine("Merge In Progress - ");
            SpecialFoldersService specialFolderService = new SpecialFoldersService();
            string AllUserAppsFolder = specialFolderService.GetAllUserAppsFolder();

            if (!Directory.Exists(AllUserAppsFolder + @"\Working"))
                Directory.CreateDirectory(AllUserAppsFolder + @"\Working");

            // The name is fixed, so each merge deletes and replaces the previous result; a caller
            // must use or copy it before merging again.
            string filename = AllUserAppsFolder + @"\Working\Merge.wav";
            if (File.Exists(filename)) File.Delete(filename);

            error = Error.NoError;
            byte[] buffer = new byte[88200];
            WaveFileWriter waveFileWriter = null;

            IsolateAudioService isolateAudioService = new IsolateAudioService();
            try
            {
                foreach (CartItemSegmentInfo cartItemSegmentInfo in cartItem.CartItemSegmentInfo)
                {
                    string isolatedPath = isolateAudioService.IsolateAudio(cartItemSegmentInfo);
                    // AudioFileReader delivers samples as 32-bit float, so the formats compared
                    // and written are the float forms of each segment.
                    using (AudioFileReader reader = new AudioFileReader(isolatedPath))
                    {
                        if (waveFileWriter == null)
                        {
                            waveFileWriter = new WaveFileWriter(filename, reader.WaveFormat);
                        }
                        else
                        {
                            // A segment that differs in sample rate or channel count stops the
                            // merge; the finally block still closes the writer, leaving what was
                            // written so far in Merge.wav.
                            if (!reader.WaveFormat.Equals(waveFileWriter.WaveFormat))
                            {
                                error = Error.Merge_Failed;
                                return "";
                            }
                        }
                        int read;
                        while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            // Writes only the bytes read, since the last chunk of a segment is
                            // usually shorter than the buffer.
                            waveFileWriter.Write(buffer, 0, read);
                        }
                    }
                }
            }
            finally
            {
                if (waveFileWriter != null)
                {
                    waveFileWriter.Dispose();
                }
            }
            // With no segments no writer is created, so this path is returned though no file
            // exists there.
            return filename;
        }
    }
}
