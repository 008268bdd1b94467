/*
 * Value converters for the player's control bar: one turns the current speed into a checked state,
 * the others turn a bool into a glyph or a tooltip text. Every ConvertBack throws, so these suit
 * one-way bindings only.
 */
using Microsoft.UI.Xaml.Data;

namespace Evtavo.Converters;

/// <summary>True when the speed equals the speed given as the parameter (the checked speed item).</summary>
public sealed class PlaybackSpeedToBoolConverter : IValueConverter
{
    /// <summary>
    /// The parameter is parsed with the invariant culture, so "1.25" reads the same in every
    /// locale, and the 0.0001 tolerance absorbs rounding: speed 1.2500001 against item 1.25 gives
    /// true. A non-double value or an unparsable parameter gives false.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language) =>
        value is double speed && double.TryParse(parameter?.ToString(), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var item) && Math.Abs(speed - item) < 0.0001;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

/// <summary>The glyph of the play/pause button: pause while playing, play otherwise.</summary>
public sealed class PlayPauseGlyphConverter : IValueConverter
{
    /// <summary>
    /// Only a boxed true picks the first glyph; false, null or any non-bool falls to the second,
    /// and the two tooltip converters below follow the same rule.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language) => value is true ? "\uE769" : "\uE768";

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

public sealed class PlayPauseToolTipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => value is true ? "Pause" : "Play";

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

public sealed class FullscreenToolTipConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => value is true ? "Exit full screen" : "Full screen";

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}
