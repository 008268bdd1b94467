using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace Evtavo.Helpers;

/// <summary>
/// True when the enum value's name equals the converter parameter (Settings' theme radio buttons:
/// ConverterParameter=Light, Dark or Default).
/// </summary>
public class EnumToBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
        => parameter is string enumString && value is Enum && Enum.IsDefined(value.GetType(), enumString)
            && Equals(Enum.Parse(value.GetType(), enumString), value);

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => parameter is string enumString ? Enum.Parse(typeof(ElementTheme), enumString) : DependencyProperty.UnsetValue;
}
