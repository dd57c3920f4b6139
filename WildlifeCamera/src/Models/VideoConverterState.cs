namespace WildlifeCamera.Models
{
    /// <summary>
    /// States reported by the video converter; Running while it converts, Eos is end of stream.
    /// </summary>
    public enum VideoConverterState
    {
        Ready,
        Playing,
        Paused,
        Eos,
        Running
    }
}
