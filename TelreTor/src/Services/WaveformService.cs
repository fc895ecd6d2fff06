using System;
using System.Windows;
using System.Windows.Media;
using Models;
using NAudio.Wave;

namespace TelreTor.Services
{
    /// <summary>
    /// Draws an audio file's waveform as one polyline a channel: for each of Length_X columns the
    /// loudest sample above the middle line and the loudest below it.
    /// </summary>
    public class WaveformService
    {
        const int Columns = 1000;
        const double Height = 50;

        volatile bool blnCancelPending = false;

        public WaveformService()
        {
        }

        /// <summary>
        /// Runs on a pool thread, so the point collections are frozen before they are handed on.
        /// A cancelled or unreadable file gives an empty waveform.
        /// </summary>
        public WaveformInfo RenderWaveform_Polyline(EWServices.AudioInfo audioInfo)
        {
            blnCancelPending = false;
            WaveformInfo waveformInfo = new WaveformInfo();

            try
            {
                using (AudioFileReader reader = new AudioFileReader(audioInfo.LocalFilePath))
                {
                    int channels = reader.WaveFormat.Channels;
                    long totalFrames = reader.Length / reader.WaveFormat.BlockAlign;
                    long framesPerColumn = Math.Max(1, totalFrames / Columns);

                    float[] max = new float[channels];
                    float[] min = new float[channels];
                    PointCollection left = new PointCollection();
                    PointCollection right = new PointCollection();
                    float[] buffer = new float[(int)framesPerColumn * channels];
                    int column = 0;
                    int read;

                    while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (blnCancelPending) return new WaveformInfo();

                        for (int c = 0; c < channels; c++) { max[c] = 0; min[c] = 0; }
                        for (int i = 0; i < read; i++)
                        {
                            int c = i % channels;
                            if (buffer[i] > max[c]) max[c] = buffer[i];
                            if (buffer[i] < min[c]) min[c] = buffer[i];
                        }

                        AddColumn(left, column, max[0], min[0]);
                        AddColumn(right, column, max[channels - 1], min[channels - 1]);
                        column++;
                    }

                    left.Freeze();
                    right.Freeze();
                    waveformInfo.Polyline_Left = left;
                    waveformInfo.Polyline_Right = right;
                    waveformInfo.Channels = channels;
                    waveformInfo.Name = audioInfo.FileName;
                    waveformInfo.Length_X = column;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return waveformInfo;
        }

        public void CancelDrawingWaveform()
        {
            blnCancelPending = true;
        }

        /// <summary>
        /// Samples run from -1 to 1; the middle line is at Height, the top at 0.
        /// </summary>
        void AddColumn(PointCollection points, int column, float max, float min)
        {
            points.Add(new Point(column, Height - max * Height));
            points.Add(new Point(column, Height - min * Height));
        }
    }
}
