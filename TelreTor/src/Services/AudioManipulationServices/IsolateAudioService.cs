/*
 * Cuts the marked span out of one audio file into a fixed scratch file under the all-users
 * application folder, and returns that scratch path. IsolateAudio chooses a routine by the path's
 * extension. MP3 is copied frame by frame, keeping frames whose time lies between the marks. WAV
 * is trimmed by byte offset through TrimWavFile. Each call deletes and rewrites the same
 * Isolate.mp3 or Isolate.wav, so a returned path holds this clip only until the next call for that
 * format. Any other extension returns the source path unchanged.
 */
using System;
using TelreTor.Models;
using NAudio.Wave;
using TelreTor.Services.FileIO;
using System.IO;

namespace TelreTor.Services.AudioManipulationServices
{
    public class IsolateAudioService
    {
        #region CTORs
        public IsolateAudioService() { }
        #endregion

        public string IsolateAudio(CartItemSegmentInfo cartItemSegmentInfo)
        {
            string path = cartItemSegmentInfo.ItemLocation;

            // The extension test is case sensitive, so a path ending in ".MP3" or ".WAV" falls
            // through and the source path comes back unchanged.
            if (cartItemSegmentInfo.ItemLocation.EndsWith(".mp3"))
            {
                return IsolateAudio_MP3(cartItemSegmentInfo);
            }
            else if (cartItemSegmentInfo.ItemLocation.EndsWith(".wav"))
            {
                return IsolateAudio_wav(cartItemSegmentInfo);
            }

            return path;
        }

        #region Methods
        string IsolateAudio_MP3(CartItemSegmentInfo cartItemSegmentInfo)
        {
            SpecialFoldersService specialFolderService = new SpecialFoldersService();
            string AllUserAppsFolder = specialFolderService.GetAllUserAppsFolder();

            if (!Directory.Exists(AllUserAppsFolder + @"\Working"))
                Directory.CreateDirectory(AllUserAppsFolder + @"\Working");

            if (File.Exists(AllUserAppsFolder + @"\Working\Isolate.mp3")) File.Delete(AllUserAppsFolder + @"\Working\Isolate.mp3");

            // Marks are in milliseconds. Equal marks pass this check.
            if (cartItemSegmentInfo.ElapsedTimeValue_MarkIn > cartItemSegmentInfo.ElapsedTimeValue_MarkOut)
                throw new ArgumentOutOfRangeException("end", "end should be greater than begin");

            using (Mp3FileReader mp3 = new Mp3FileReader(cartItemSegmentInfo.ItemLocation))
            {
                using (FileStream output = File.Create(AllUserAppsFolder + @"\Working\Isolate.mp3"))
                {
                    Mp3Frame mp3Frame;
                    // Each frame is tested against CurrentTime after it has been read. The loop
                    // breaks at the first frame past mark-out, so frames after it are never
                    // scanned. Frames are written as raw bytes without re-encoding, so the cut
                    // falls on frame boundaries and keeps the source bitrate.
                    while ((mp3Frame = mp3.ReadNextFrame()) != null)
                        if (mp3.CurrentTime >= TimeSpan.FromMilliseconds(cartItemSegmentInfo.ElapsedTimeValue_MarkIn))
                            if (mp3.CurrentTime <= TimeSpan.FromMilliseconds(cartItemSegmentInfo.ElapsedTimeValue_MarkOut))
                                output.Write(mp3Frame.RawData, 0, mp3Frame.RawData.Length);
                            else
                                break;
                }
            }
            return AllUserAppsFolder + @"\Working\Isolate.mp3";
        }
        string IsolateAudio_wav(CartItemSegmentInfo cartItemSegmentInfo)
        {
            SpecialFoldersService specialFolderService = new SpecialFoldersService();
            string AllUserAppsFolder = specialFolderService.GetAllUserAppsFolder();

            if (!Directory.Exists(AllUserAppsFolder + @"\Working"))
                Directory.CreateDirectory(AllUserAppsFolder + @"\Working");

            if (File.Exists(AllUserAppsFolder + @"\Working\Isolate.wav")) File.Delete(AllUserAppsFolder + @"\Working\Isolate.wav");

            using (WaveFileReader reader = new WaveFileReader(cartItemSegmentInfo.ItemLocation))
            {
                using (WaveFileWriter writer = new WaveFileWriter(AllUserAppsFolder + @"\Working\Isolate.wav", reader.WaveFormat))
                {
                    // The fraction is kept. At 176,400 B/s this gives 176.4 B/ms, so mark-in
                    // 60,000 ms maps to byte 10,584,000.
                    double bytesPerMillisecond = reader.WaveFormat.AverageBytesPerSecond / 1000.0;

                    // The position is an int. At 176.4 B/ms it passes int.MaxValue beyond
                    // 12,173,943 ms.
                    int startPos = (int)(cartItemSegmentInfo.ElapsedTimeValue_MarkIn * bytesPerMillisecond);
                    // Rounding down to BlockAlign keeps the offset on a whole sample frame. For
                    // example, byte 1,001 with a BlockAlign of 4 becomes 1,000.
                    startPos = startPos - startPos % reader.WaveFormat.BlockAlign;

                    int endPos = (int)(cartItemSegmentInfo.ElapsedTimeValue_MarkOut * bytesPerMillisecond);
                    // A mark-out past the end of the data is not clamped here. TrimWavFile stops
                    // when a read returns nothing.
                    endPos = endPos - endPos % reader.WaveFormat.BlockAlign;

                    // There is no mark-in versus mark-out check on this path. If endPos is not
                    // greater than startPos, the copy loop never runs and the WAV is written with
                    // no audio data.
                    TrimWavFile(reader, writer, startPos, endPos);
                }
            }
            return AllUserAppsFolder + @"\Working\Isolate.wav";
        }
        /// <summary>
        /// Copies the bytes from startPos up to, but not including, endPos from the reader's audio
        /// data into the writer, in chunks of at most 1,024 bytes.
        /// </summary>
        static void TrimWavFile(WaveFileReader reader, WaveFileWriter writer, int startPos, int endPos)
        {
            reader.Position = startPos;
            byte[] buffer = new byte[1024];
            while (reader.Position < endPos)
            {
                int bytesRequired = (int)(endPos - reader.Position);
                if (bytesRequired > 0)
                {
                    // The chunk is capped by the bytes still wanted, so the last read stops
                    // exactly at endPos. With 300 bytes left, 300 are read, not 1,024.
                    int bytesToRead = Math.Min(bytesRequired, buffer.Length);
                    int bytesRead = reader.Read(buffer, 0, bytesToRead);
                    if (bytesRead > 0)
                    {
                        writer.Write(buffer, 0, bytesRead);
                    }
                    else
                    {
                        // A zero-byte read means the data ran out before endPos. Position would no
                        // longer advance, so without this break the loop would never end.
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
