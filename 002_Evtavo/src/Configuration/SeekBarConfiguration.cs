namespace Evtavo.Configuration;

/// <summary>
/// Timings and thresholds of the seek bar. Times and thresholds are in milliseconds unless they
/// are TimeSpans; the code's comments give the wheel step, the rest are plain defaults.
/// </summary>
public static class SeekBarConfiguration
{
    public static readonly TimeSpan BufferingDisplayDelay = TimeSpan.FromMilliseconds(500);
    public static readonly TimeSpan OriginalPositionUpdateDelay = TimeSpan.FromMilliseconds(500);
    public static readonly TimeSpan PreviewTooltipDelay = TimeSpan.FromMilliseconds(300);
    public static readonly TimeSpan SeekDebounceDelay = TimeSpan.FromMilliseconds(300);
    public const double DefaultWheelSeekStep = 5000;
    public const double SeekUpdateThreshold = 1000;
    public const double OverrideSeekThreshold = 1000;
    public const double TimeDifferenceThreshold = 1000;
    public const double EndTimeGapTolerance = 1000;
    public const double PreviewTooltipFontSize = 12;
    public const double PreviewTooltipVerticalOffset = 0;
}
