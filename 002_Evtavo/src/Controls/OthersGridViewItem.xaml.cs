/*
 * A user control that exposes a caption and three video detail strings as dependency properties,
 * so that markup can bind to and style them, each defaulting to an empty string. A read-only
 * property joins the three video strings into one pipe-separated line, built from their current
 * values on every read.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace Evtavo.Controls;

public sealed partial class OthersGridViewItem : UserControl
{
    /// <summary>
    /// An empty-string default means the getter returns "" rather than null until a value is set.
    /// </summary>
    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
        nameof(Caption),
        typeof(string),
        typeof(OthersGridViewItem),
        new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoTimeSpanProperty = DependencyProperty.Register(
        nameof(VideoTimeSpan),
        typeof(string),
        typeof(OthersGridViewItem),
        new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoSizeProperty = DependencyProperty.Register(
        nameof(VideoSize),
        typeof(string),
        typeof(OthersGridViewItem),
        new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoResolutionProperty = DependencyProperty.Register(
        nameof(VideoResolution),
        typeof(string),
        typeof(OthersGridViewItem),
        new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty VideoInfoCollectionProperty = DependencyProperty.Register(
        nameof(VideoInfoCollection),
        typeof(string),
        typeof(OthersGridViewItem),
        new PropertyMetadata(string.Empty));

    public string Caption
    {
        get => (string)GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    public string VideoTimeSpan
    {
        get => (string)GetValue(VideoTimeSpanProperty);
        set => SetValue(VideoTimeSpanProperty, value);
    }

    public string VideoSize
    {
        get => (string)GetValue(VideoSizeProperty);
        set => SetValue(VideoSizeProperty, value);
    }

    public string VideoResolution
    {
        get => (string)GetValue(VideoResolutionProperty);
        set => SetValue(VideoResolutionProperty, value);
    }

    /// <summary>
    /// The value is worked out from VideoSize, VideoTimeSpan and VideoResolution in that order. For
    /// example, "12 MB", "00:03:10" and "1920x1080" give "12 MB | 00:03:10 | 1920x1080", and all
    /// three left at their defaults give " |  | ".
    /// </summary>
    public string VideoInfoCollection
    {
        get => VideoSize + " | " + VideoTimeSpan + " | " + VideoResolution;
    }

    public OthersGridViewItem()
    {
        // Loads the control's XAML content. It must run before anything touches the named elements
        // in that content.
        this.InitializeComponent();
    }
}
