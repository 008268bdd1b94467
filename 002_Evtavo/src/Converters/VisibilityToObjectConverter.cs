/*
 * Turns a Visibility into one of two configurable objects: TrueValue for Visible and FalseValue
 * otherwise, with an optional boolean parameter that inverts the choice. The result is coerced to
 * the binding's target type. Both values are dependency properties with a null default, so they
 * can be set or bound in markup; converting back is not supported.
 */
namespace Evtavo.Converters;

/// <summary>
/// 可见性转对象转换器。
/// 可见性打开时返回 TrueValue，关闭时返回 FalseValue。
/// </summary>
[WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Data.IValueConverter")]
public class VisibilityToObjectConverter : global::Microsoft.UI.Xaml.DependencyObject, global::Microsoft.UI.Xaml.Data.IValueConverter
{
    /// <summary>
    /// 可见性打开时转换后的值。
    /// </summary>
    public object TrueValue
    {
        get { return (object)base.GetValue(TrueValueProperty); }
        set { base.SetValue(TrueValueProperty, value); }
    }

    /// <summary>
    /// 可见性关闭时转换后的值。
    /// </summary>
    public object FalseValue
    {
        get { return (object)base.GetValue(FalseValueProperty); }
        set { base.SetValue(FalseValueProperty, value); }
    }

    /// <summary>
    /// Registered with null default metadata, so an unset TrueValue or FalseValue yields null.
    /// </summary>
    public static readonly global::Microsoft.UI.Xaml.DependencyProperty TrueValueProperty =
        global::Microsoft.UI.Xaml.DependencyProperty.Register(global::Resources.StringPool.FF(), typeof(object), typeof(VisibilityToObjectConverter), new global::Microsoft.UI.Xaml.PropertyMetadata((object)null));

    public static readonly global::Microsoft.UI.Xaml.DependencyProperty FalseValueProperty =
        global::Microsoft.UI.Xaml.DependencyProperty.Register(global::Resources.StringPool.Ff(), typeof(object), typeof(VisibilityToObjectConverter), new global::Microsoft.UI.Xaml.PropertyMetadata((object)null));

    public object Convert(object value, global::System.Type targetType, object parameter, string language)
    {
        // Only Visibility.Visible counts as true; Collapsed, null or any non-Visibility value
        // counts as false. Example: Collapsed with parameter "True" gives false, which is inverted
        // to true, so TrueValue is returned.
        bool b = value is global::Microsoft.UI.Xaml.Visibility && (global::Microsoft.UI.Xaml.Visibility)value == global::Microsoft.UI.Xaml.Visibility.Visible;
        if (IsTrue(parameter))
        {
            b = !b;
        }
        return CoerceValue(b ? TrueValue : FalseValue, targetType);
    }

    public object ConvertBack(object value, global::System.Type targetType, object parameter, string language)
    {
        throw new global::System.NotSupportedException();
    }

    /// <summary>
    /// Parses the parameter's text with bool.TryParse, ignoring case, so "true" and "True" invert;
    /// null, "yes" or "1" all give false.
    /// </summary>
    internal static bool IsTrue(object b)
    {
        bool c = false;
        if (b != null)
        {
            bool.TryParse(b.ToString(), out c);
        }
        return c;
    }

    internal static object CoerceValue(object b, global::System.Type c)
    {
        // A value already of the target type is returned as it is; anything else, including null,
        // goes through XamlBindingHelper.ConvertValue.
        if (c.IsInstanceOfType(b))
        {
            return b;
        }
        return global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(c, b);
    }
}
