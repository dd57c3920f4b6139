namespace WildlifeCamera.Models
{
    /// <summary>
    /// States reported by the video converter; Eos is end of stream.
    /// </summary>
    public enum VideoConverterState
    {
        Ready,
        Playing,
        Paused,
        Eos
    }
}
