namespace Evtavo.Configuration;

/// <summary>Steps and timings of the pointer and key controls of the player area.</summary>
public static class PlayerElementConfiguration
{
    public static readonly TimeSpan DoubleClickDetectionDelay = TimeSpan.FromMilliseconds(300);
    public static readonly TimeSpan SeekStepSize = TimeSpan.FromSeconds(10);
    /// <summary>Milliseconds of media time per pixel of horizontal drag.</summary>
    public const double HorizontalChangePerPixel = 100;
    public const int VolumeChangeStepSize = 5;
}
