namespace Models
{
    /// <summary>
    /// One line of a channel's waveform; WaveformInfo keeps a collection a channel.
    /// </summary>
    public class WaveformLine
    {
    }
}
