using Evtavo.Configuration;
using Evtavo.Contracts.Services;
using Windows.Foundation;
using Windows.Media.Playback;

namespace Evtavo.Services;

/// <summary>
/// Service for handling player display and transformation logic.
/// </summary>
public class PlayerElementService(ILocalSettingsService settingsService)
{
    private readonly ILocalSettingsService _localSettingsService = settingsService;

    #region --ViewBox Transformation--

    /// <summary>
    /// Calculates crop geometry for a given view size and aspect ratio.
    /// </summary>
    public Rect CalculateCropGeometry(Size viewSize, Size aspectRatio, int naturalVideoWidth, int naturalVideoHeight)
    {
        // Default geometry - no crop
        Rect geometry = new(0, 0, 1, 1);

        // First handle the easy cases - no aspect ratio specified or empty data
        if (aspectRatio.Width == 0 && aspectRatio.Height == 0)
        {
            // A 0x0 ratio means no crop. The full unit rectangle (0,0,1,1) is returned unchanged.
            return geometry;
        }

        // Handle system default aspect ratio
        if (double.IsNaN(aspectRatio.Width) || double.IsNaN(aspectRatio.Height))
        {
            // A NaN ratio means the system default. The view's own size becomes the target ratio,
            // so the video is cropped to fill the view.
            aspectRatio = viewSize;
        }

        // Calculate center points
        double x = 0.5, y = 0.5;

        // Calculate scale needed to cover the entire view
        double scaleWidth = aspectRatio.Width / naturalVideoWidth;
        double scaleHeight = aspectRatio.Height / naturalVideoHeight;
        // Taking the larger scale makes the crop keep the whole of one dimension and trim the
        // other. For example, 4:3 on 1920x1080 gives a width scale of 4/1920 and a height scale of
        // 3/1080. The max is 3/1080, so the crop is 0.75 wide and 1 high.
        double maxScale = Math.Max(scaleWidth, scaleHeight);

        // Calculate final crop dimensions
        double width = aspectRatio.Width / maxScale / naturalVideoWidth;
        // Width and height are fractions of the natural frame in 0..1. Continuing the example,
        // 4/(3/1080)/1920 = 1440/1920 = 0.75.
        double height = aspectRatio.Height / maxScale / naturalVideoHeight;

        // Calculate top-left corner
        double left = x - width / 2;
        // Centring the crop puts the left edge at 0.5 - 0.75/2 = 0.125 in the example. The same
        // amount is trimmed from each side.
        y = y - height / 2;

        return new(left, y, width, height);
    }

    #endregion

    #region --Playback State Management--

    /// <summary>
    /// Determines if a MediaPlaybackState requires DisplayRequest activation to prevent screen sleep.
    /// Returns true for states that indicate active playback or loading, false for states where screen should be allowed to sleep.
    /// </summary>
    /// <param name="state">The <see cref="MediaPlaybackState"/> to evaluate.</param>
    /// <returns>True if the state requires screen wake-lock; otherwise, false.</returns>
    public bool ShouldActivateDisplayRequest(MediaPlaybackState state) =>
        // Opening/Buffering/Playing keep the screen on
        // None/Paused states let the screen sleep normally
        state is MediaPlaybackState.Opening or MediaPlaybackState.Buffering or MediaPlaybackState.Playing;

    #endregion

    #region --Seek Time Utilities--

    /// <summary>
    /// Calculates the seek time based on horizontal pointer movement.
    /// </summary>
    public TimeSpan CalculateSeekTime(double horizontalChange, TimeSpan currentTime)
    {
        // Pixels of drag times the configured milliseconds per pixel. The result is not clamped,
        // so a long drag left can give a time before zero or past the end.
        var timeChange = TimeSpan.FromMilliseconds(horizontalChange * PlayerElementConfiguration.HorizontalChangePerPixel);
        return currentTime + timeChange;
    }

    /// <summary>
    /// Calculates the volume change based on vertical pointer movement.
    /// </summary>
    public int CalculateVolumeChange(double verticalChange, int currentVolume)
    {
        // The sign is flipped, so dragging up (a negative change) raises the volume. The cast
        // truncates toward zero, so small drags add nothing.
        var volumeChange = (int)(-verticalChange * PlayerElementConfiguration.VolumeChangeStepSize / 50.0);
        // The volume is kept within 0..100 whatever the drag distance.
        return Math.Max(0, Math.Min(100, currentVolume + volumeChange));
    }

    /// <summary>
    /// Formats the current seek time together with its offset from the original time.
    /// </summary>
    public string FormatSeekTime(TimeSpan currentTime, TimeSpan originalTime)
    {
        // The offset is shown in brackets after the absolute time. A "+" prefix is added unless
        // the formatted offset already starts with "-".
        var timeDifference = FormatTime(currentTime - originalTime);
        if (timeDifference[0] != '-')
        {
            timeDifference = "+" + timeDifference;
        }

        return $"{FormatTime(currentTime)} [{timeDifference}]";
    }

    private static string FormatTime(TimeSpan timeSpan)
    {
        // Hours are shown only from one hour upward. Shorter spans use mm:ss, so 75 seconds shows
        // as "01:15".
        // A negative span is shown with a leading "-" and formatted by its magnitude.
        var sign = timeSpan < TimeSpan.Zero ? "-" : string.Empty;
        timeSpan = timeSpan.Duration();
        return sign + (timeSpan.TotalHours >= 1 ? timeSpan.ToString(@"hh\:mm\:ss") : timeSpan.ToString(@"mm\:ss"));
    }

    #endregion
}
