namespace Models
{
    /// <summary>
    /// One line of a drawn waveform; WaveformInfo keeps collections of them.
    /// </summary>
    public class MyLine
    {
    }
}
