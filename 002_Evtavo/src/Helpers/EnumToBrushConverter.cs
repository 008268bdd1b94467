using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace Evtavo.Helpers;

/// <summary>
/// Gives, for the ElementTheme chosen in Settings, the brush of one system theme resource in that
/// theme (Default follows the app's theme), so the settings cards follow the chosen theme.
/// </summary>
public abstract class ThemeResourceBrushConverter : IValueConverter
{
    protected abstract string ResourceKey { get; }

    public object Convert(object value, Type targetType, object parameter, string language)
    {
        var theme = value is ElementTheme elementTheme && elementTheme != ElementTheme.Default
            ? elementTheme.ToString()
            : Application.Current.RequestedTheme.ToString();
        foreach (var dictionary in Application.Current.Resources.MergedDictionaries.Prepend(Application.Current.Resources))
        {
            if (dictionary.ThemeDictionaries.TryGetValue(theme, out var themeDictionary)
                && themeDictionary is ResourceDictionary resources
                && resources.TryGetValue(ResourceKey, out var brush))
            {
                return brush;
            }
        }
        return Application.Current.Resources[ResourceKey];
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language) => throw new NotSupportedException();
}

/// <summary>Card background of the chosen theme (ThemeToBackgroundConverter).</summary>
public class EnumToBrushConverter : ThemeResourceBrushConverter
{
    protected override string ResourceKey => "CardBackgroundFillColorDefaultBrush";
}

/// <summary>Button background of the chosen theme (ThemeToButtonBackgroundConverter).</summary>
public class EnumToBrushConverter2 : ThemeResourceBrushConverter
{
    protected override string ResourceKey => "ControlFillColorDefaultBrush";
}

/// <summary>Link text colour of the chosen theme (ThemeToForegroundConverter).</summary>
public class EnumToBrushConverter3 : ThemeResourceBrushConverter
{
    protected override string ResourceKey => "AccentTextFillColorPrimaryBrush";
}
