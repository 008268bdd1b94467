/*
 * A user control whose only custom member is the Caption string, held in a dependency property
 * that defaults to an empty string so bindings and styles can set it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.Controls;

public sealed partial class CategoryGridViewItem : UserControl
{
    public string Caption
    {
        get { return (string)GetValue(CaptionProperty); }
        set { SetValue(CaptionProperty, value); }
    }

    // 使用 DependencyProperty 作为 Caption 属性的后备存储。 这使得属性能够支持样式设置、
    // 绑定、通过使用资源时的动态资源引用获取值，
    // 或通过动画进行设置。
    public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register(nameof(Caption), typeof(string), typeof(CategoryGridViewItem), new PropertyMetadata(string.Empty));

    /// <summary>
    /// Loads the XAML markup, which must happen before any named child elements in that markup are
    /// used.
    /// </summary>
    public CategoryGridViewItem()
    {
        this.InitializeComponent();
    }
}
