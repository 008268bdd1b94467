// Stand-in for the CommunityToolkit.WinUI.Converters package (not served): the converters the
// app's XAML uses (BoolToObjectConverter, BoolToVisibilityConverter, BoolNegationConverter,
// StringVisibilityConverter).
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;

namespace CommunityToolkit.WinUI.Converters;

/// <summary>Maps true to <see cref="TrueValue"/> and anything else to <see cref="FalseValue"/>.</summary>
public partial class BoolToObjectConverter : IValueConverter
{
    public object? TrueValue { get; set; }

    public object? FalseValue { get; set; }

    public object? Convert(object value, Type targetType, object parameter, string language)
        => ToTarget(value is true ? TrueValue : FalseValue, targetType);

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => Equals(value, ToTarget(TrueValue, value?.GetType() ?? typeof(object)));

    /// <summary>A value given in XAML as text ("Collapsed") is turned into the target's type.</summary>
    internal static object? ToTarget(object? value, Type targetType)
        => value is string text && targetType != typeof(string) && targetType != typeof(object)
            ? XamlBindingHelper.ConvertValue(targetType, text)
            : value;
}

public partial class BoolToVisibilityConverter : BoolToObjectConverter
{
    public BoolToVisibilityConverter()
    {
        TrueValue = Visibility.Visible;
        FalseValue = Visibility.Collapsed;
    }
}

public partial class BoolNegationConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language) => value is not true;

    public object ConvertBack(object value, Type targetType, object parameter, string language) => value is not true;
}

/// <summary>Visible for a non-empty string, Collapsed for null or empty.</summary>
public partial class StringVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
        => string.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => throw new NotSupportedException();
}
