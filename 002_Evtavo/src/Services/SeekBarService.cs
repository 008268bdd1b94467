using Evtavo.Configuration;
using Evtavo.Helpers;
using Windows.Media.Playback;

namespace Evtavo.Services;

/// <summary>
/// Service for handling seekbar-related calculations and validations.
/// </summary>
public class SeekBarService
{
    /// <summary>
    /// Calculates the preview time based on normalized position.
    /// </summary>
    public double CalculatePreviewTime(double normalizedPosition, double lengthMs)
    {
        // Clamp position to valid range [0, 1]
        normalizedPosition = Math.Clamp(normalizedPosition, 0, 1);

        // Position 0.25 on a 600000 ms media gives 150000 ms. Positions outside 0..1, which
        // CalculateNormalizedPosition can produce, are clamped first.
        return normalizedPosition * lengthMs;
    }

    /// <summary>
    /// Determines if the player position should be updated based on the current and new slider values.
    /// </summary>
    public bool ShouldUpdatePlayerPosition(
        double currentPlayerPositionMs,
        double newSliderValue,
        MediaPlaybackState playbackState,
        bool timeChangeOverride)
    {
        // Check if change exceeds threshold
        var positionDifference = Math.Abs(newSliderValue - currentPlayerPositionMs);
        // Small differences are treated as normal playback drift and not written back to the
        // player. That prevents the slider and player from repeatedly correcting each other.
        var exceedsThreshold = positionDifference > SeekBarConfiguration.SeekUpdateThreshold;

        // Update when external timeChange indicates large change and exceeds override threshold
        var isExternalTimeChange = timeChangeOverride &&
                                   positionDifference > SeekBarConfiguration.OverrideSeekThreshold;

        // Position changed significantly enough or buffering/paused
        var isNotPlaying = playbackState is MediaPlaybackState.Buffering or MediaPlaybackState.Paused;

        // Any one condition is enough. While buffering or paused the position is always pushed,
        // even for tiny changes.
        return exceedsThreshold || isNotPlaying || isExternalTimeChange;
    }

    /// <summary>
    /// Checks if the difference between two time values is significant.
    /// </summary>
    public bool IsSignificantTimeDifference(double time1, double time2) =>
        Math.Abs(time1 - time2) > SeekBarConfiguration.TimeDifferenceThreshold;

    /// <summary>
    /// Detects if time is close to the end of media.
    /// This handles edge cases where time becomes negative or very large after media completion.
    /// </summary>
    public bool IsCloseToEnd(double currentTimeMs, double lengthMs)
    {
        var timeFromEnd = lengthMs - currentTimeMs;
        // Only a strictly positive gap below the tolerance counts. Zero, negative, or very large
        // times after completion return false.
        return timeFromEnd > 0 && timeFromEnd < SeekBarConfiguration.EndTimeGapTolerance;
    }

    /// <summary>
    /// Formats the seek status text based on the new position and original position.
    /// </summary>
    public string FormatSeekStatus(TimeSpan newPosition, TimeSpan originalPosition, TimeSpan duration, string? extra = null)
    {
        var diff = newPosition - originalPosition;
        // A "+" is added only for a positive difference. A zero difference gets no sign.
        var diffSymbol = $"{(diff > TimeSpan.Zero ? '+' : string.Empty)}{Humanizer.ToDuration(diff)}";

        // When extra text is given it replaces the offset in the brackets, and the offset is not
        // shown.
        return !string.IsNullOrEmpty(extra)
            ? $"{Humanizer.ToDuration(newPosition)} [{extra}]"
            : $"{Humanizer.ToDuration(newPosition)} [{diffSymbol}]";
    }

    /// <summary>
    /// Calculates the normalized position based on the pointer offset and slider dimensions.
    /// </summary>
    public double CalculateNormalizedPosition(double pointerOffset, double sliderWidth, double thumbWidth)
    {
        // Convert pointer offset to normalized position (0-1)
        var normalizedPosition = pointerOffset / sliderWidth;

        // Calculate thumb protection offset
        var protectionOffset = thumbWidth * (normalizedPosition - 0.5);

        // Return adjusted normalized position
        return (pointerOffset + protectionOffset) / sliderWidth;
    }
}
