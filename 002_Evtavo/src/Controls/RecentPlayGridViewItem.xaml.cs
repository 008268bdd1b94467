/*
 * Recently played item card: dependency properties hold the caption, time text, progress,
 * thumbnail, placeholder icon, play command and display flags, so they can be set or bound from
 * outside, while the code-behind runs hover animations. The pointer handlers and the visual state
 * handler call a paired enter routine and exit routine. Entering shows the big or small play
 * overlay icon, chosen by IsSmallPlayButton, and shrinks it into place while the thumbnail
 * transform zooms in slightly; exiting reverses both. Each animation builds a fresh Storyboard
 * with matching ScaleX and ScaleY animations on a CompositeTransform and starts it at once. A
 * press with any button but the right one snaps the thumbnail back to normal size.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace Evtavo.Controls;

public sealed partial class RecentPlayGridViewItem : UserControl
{
    public static readonly DependencyProperty PlayCommandProperty =
        DependencyProperty.Register(nameof(PlayCommand), typeof(ICommand), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(null));

    /// <summary>
    /// Defaults to left alignment.
    /// </summary>
    public static readonly DependencyProperty HorizontalTextAlignmentProperty =
        DependencyProperty.Register(nameof(HorizontalTextAlignment), typeof(TextAlignment),
            typeof(RecentPlayGridViewItem), new PropertyMetadata(TextAlignment.Left));

    public static readonly DependencyProperty CaptionProperty =
        DependencyProperty.Register(nameof(Caption), typeof(string), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty TimeSpanProperty =
        DependencyProperty.Register(nameof(TimeSpan), typeof(string), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Integer with a default of 0.
    /// </summary>
    public static readonly DependencyProperty PlayProgressProperty =
        DependencyProperty.Register(nameof(PlayProgress), typeof(int), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(0));

    public static readonly DependencyProperty PlaceholderIconSourceProperty =
        DependencyProperty.Register(nameof(PlaceholderIconSource), typeof(IconSource), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(null));

    /// <summary>
    /// CanPlay is the only bool property here that defaults to true; every other bool property
    /// starts false.
    /// </summary>
    public static readonly DependencyProperty CanPlayProperty =
        DependencyProperty.Register(nameof(CanPlay), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(true));

    public static readonly DependencyProperty IsPlayingProperty =
        DependencyProperty.Register(nameof(IsPlaying), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    /// <summary>
    /// The four Is...Video flags are independent booleans; nothing in this class keeps them
    /// mutually exclusive, so more than one can be true at once.
    /// </summary>
    public static readonly DependencyProperty IsEmbyVideoProperty =
        DependencyProperty.Register(nameof(IsEmbyVideo), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsJellyfinVideoProperty =
        DependencyProperty.Register(nameof(IsJellyfinVideo), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsFnosVideoProperty =
        DependencyProperty.Register(nameof(IsFnosVideo), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsZspaceVideoProperty =
        DependencyProperty.Register(nameof(IsZspaceVideo), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsExtendHeightProperty =
        DependencyProperty.Register(nameof(IsExtendHeight), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty EmbyUserNameProperty =
        DependencyProperty.Register(nameof(EmbyUserName), typeof(string), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// Chooses which overlay icon and transform the hover routines drive; each routine reads it
    /// when it runs, so enter and exit act on whichever icon it names at that moment.
    /// </summary>
    public static readonly DependencyProperty IsSmallPlayButtonProperty =
        DependencyProperty.Register(nameof(IsSmallPlayButton), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));

    public static readonly DependencyProperty IsHightLightItemProperty =
        DependencyProperty.Register(nameof(IsHightLightItem), typeof(bool), typeof(RecentPlayGridViewItem),
            new PropertyMetadata(false));
    /// <summary>
    /// Defaults to null, the default of ImageSource.
    /// </summary>
    public static readonly DependencyProperty ThumbnailSourceProperty = DependencyProperty.Register(nameof(ThumbnailSource), typeof(ImageSource), typeof(RecentPlayGridViewItem), new PropertyMetadata(default(ImageSource)));

    public bool IsPlaying
    {
        get => (bool)GetValue(IsPlayingProperty);
        set => SetValue(IsPlayingProperty, value);
    }

    public bool IsSmallPlayButton
    {
        get => (bool)GetValue(IsSmallPlayButtonProperty);
        set => SetValue(IsSmallPlayButtonProperty, value);
    }

    public bool IsHightLightItem
    {
        get => (bool)GetValue(IsHightLightItemProperty);
        set => SetValue(IsHightLightItemProperty, value);
    }

    public bool CanPlay
    {
        get => (bool)GetValue(CanPlayProperty);
        set => SetValue(CanPlayProperty, value);
    }

    public IconSource PlaceholderIconSource
    {
        get => (IconSource)GetValue(PlaceholderIconSourceProperty);
        set => SetValue(PlaceholderIconSourceProperty, value);
    }

    public string Caption
    {
        get => (string)GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    /// <summary>
    /// Named TimeSpan and typed string, this property hides the System.TimeSpan type inside the
    /// class, which is why the animation code writes System.TimeSpan in full.
    /// </summary>
    public string TimeSpan
    {
        get => (string)GetValue(TimeSpanProperty);
        set => SetValue(TimeSpanProperty, value);
    }

    public int PlayProgress
    {
        get => (int)GetValue(PlayProgressProperty);
        set => SetValue(PlayProgressProperty, value);
    }

    public TextAlignment HorizontalTextAlignment
    {
        get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
        set => SetValue(HorizontalTextAlignmentProperty, value);
    }

    public ICommand PlayCommand
    {
        get => (ICommand)GetValue(PlayCommandProperty);
        set => SetValue(PlayCommandProperty, value);
    }

    public ImageSource ThumbnailSource
    {
        get => (ImageSource)GetValue(ThumbnailSourceProperty);
        set => SetValue(ThumbnailSourceProperty, value);
    }

    public bool IsEmbyVideo
    {
        get => (bool)GetValue(IsEmbyVideoProperty);
        set => SetValue(IsEmbyVideoProperty, value);
    }

    public bool IsJellyfinVideo
    {
        get => (bool)GetValue(IsJellyfinVideoProperty);
        set => SetValue(IsJellyfinVideoProperty, value);
    }

    public bool IsFnosVideo
    {
        get => (bool)GetValue(IsFnosVideoProperty);
        set => SetValue(IsFnosVideoProperty, value);
    }

    public bool IsZspaceVideo
    {
        get => (bool)GetValue(IsZspaceVideoProperty);
        set => SetValue(IsZspaceVideoProperty, value);
    }

    public string EmbyUserName
    {
        get => (string)GetValue(EmbyUserNameProperty);
        set => SetValue(EmbyUserNameProperty, value);
    }

    public bool IsExtendHeight
    {
        get => (bool)GetValue(IsExtendHeightProperty);
        set => SetValue(IsExtendHeightProperty, value);
    }

    public RecentPlayGridViewItem()
    {
        InitializeComponent();
        // Rounded 4-pixel corners, set in code after the XAML content is loaded.
        CornerRadius = new CornerRadius(4);
    }

    /// <summary>
    /// Maps visual state changes onto the hover routines by comparing state names as strings; a
    /// missing state gives a null name, which equals neither panel state name.
    /// </summary>
    private void RootElement_OnCurrentStateChanged(object sender, VisualStateChangedEventArgs e)
    {
        var oldState = e.OldState?.Name;
        var newState = e.NewState?.Name;
        // Entering ShowControlPannelState from any state but HideControlPannelState, including a
        // null old state, runs the enter routine.
        if (newState == "ShowControlPannelState" && oldState != "HideControlPannelState")
        {
            ControlMediaElement_OnPointerEntered(this, null);
        }
        else if (newState == "HideControlPannelState" && oldState != "ShowControlPannelState")
        {
            // HideControlPannelState reached from any state but ShowControlPannelState also runs
            // the enter routine.
            ControlMediaElement_OnPointerEntered(this, null);
        }
        else if (!(newState == "HideControlPannelState" && oldState == "ShowControlPannelState") &&
                 !(newState == "ShowControlPannelState" && oldState == "HideControlPannelState"))
        {
            // Any other change runs the exit routine, except a direct swap between the two panel
            // states, which triggers nothing; e.g. Show to Hide fails the second branch because
            // the old state is Show and fails this test too. Null event args are passed because
            // neither routine reads its arguments.
            ControlMediaElement_OnPointerExited(this, null);
        }
    }

    #region Animated

    /// <summary>
    /// Shows the chosen overlay icon at full opacity and starts its 140 ms shrink from 1.25 to 1,
    /// then starts the 200 ms thumbnail zoom from 1 to 1.05; both storyboards run together because
    /// Begin returns without waiting.
    /// </summary>
    private void ControlMediaElement_OnPointerEntered(object sender, PointerRoutedEventArgs e)
    {
        if (!IsSmallPlayButton)
        {
            PlayOverlayIcon.Opacity = 1;
            PlayButtonAnimated(140, PlayCompositeTransform);
        }
        else
        {
            SmallPlayOverlayIcon.Opacity = 1;
            PlayButtonAnimated(140, SmallPlayCompositeTransform);
        }

#pragma warning disable CA1416
        ScaleUp(200); // 播放窗口动画
#pragma warning restore CA1416
    }

    /// <summary>
    /// Builds one Storyboard with two identical eased animations, one on ScaleX and one on ScaleY,
    /// so the target shrinks evenly from 1.25 to 1 over time milliseconds; EaseIn starts slowly and
    /// ends fast.
    /// </summary>
    private void PlayButtonAnimated(int time, CompositeTransform target)
    {
        var colorAnimation = new DoubleAnimation
        {
            From = 1.25, To = 1, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn },
        };
        Storyboard.SetTarget(colorAnimation, target);
        Storyboard.SetTargetProperty(colorAnimation, nameof(CompositeTransform.ScaleX));
        var storyboard = new Storyboard();
        storyboard.Children.Add(colorAnimation);

        var colorAnimation2 = new DoubleAnimation
        {
            From = 1.25, To = 1, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn },
        };
        Storyboard.SetTarget(colorAnimation2, target);
        Storyboard.SetTargetProperty(colorAnimation2, nameof(CompositeTransform.ScaleY));
        storyboard.Children.Add(colorAnimation2);

        storyboard.Begin();
    }

    /// <summary>
    /// Zooms the thumbnail transform from a fixed 1 to 1.05, five percent larger, with EaseOut,
    /// fast at first; because From is fixed, every call starts at 1 whatever the current scale.
    /// </summary>
    private void ScaleUp(int time)
    {
        var colorAnimation = new DoubleAnimation
        {
            From = 1, To = 1.05, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation, ImageCompositeTransform);
        Storyboard.SetTargetProperty(colorAnimation, nameof(CompositeTransform.ScaleX));
        var storyboard = new Storyboard();
        storyboard.Children.Add(colorAnimation);

        var colorAnimation2 = new DoubleAnimation
        {
            From = 1, To = 1.05, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation2, ImageCompositeTransform);
        Storyboard.SetTargetProperty(colorAnimation2, nameof(CompositeTransform.ScaleY));
        storyboard.Children.Add(colorAnimation2);

        storyboard.Begin();
    }

    /// <summary>
    /// Reverses the enter routine: the thumbnail returns to 1 over 200 ms, the overlay icon is
    /// hidden at once by setting opacity, not faded, and its transform grows back to 1.25 in 130
    /// ms.
    /// </summary>
    private void ControlMediaElement_OnPointerExited(object sender, PointerRoutedEventArgs e)
    {
#pragma warning disable CA1416
        ScaleDown(200); // 播放窗口动画
#pragma warning restore CA1416
        if (!IsSmallPlayButton)
        {
            PlayOverlayIcon.Opacity = 0;
            PlayButtonToBigAnimated(130, PlayCompositeTransform);
        }
        else
        {
            SmallPlayOverlayIcon.Opacity = 0;
            PlayButtonToBigAnimated(130, SmallPlayCompositeTransform);
        }
    }

    /// <summary>
    /// Reads the transform's ScaleX and ScaleY as starting values instead of assuming 1.05, so the
    /// shrink begins wherever those properties stand; e.g. with both at 1.05 it animates 1.05 to 1
    /// over time milliseconds.
    /// </summary>
    private void ScaleDown(int time)
    {
        var colorAnimation = new DoubleAnimation
        {
            From = ImageCompositeTransform.ScaleX, To = 1, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation, ImageCompositeTransform);
        Storyboard.SetTargetProperty(colorAnimation, nameof(CompositeTransform.ScaleX));
        var storyboard = new Storyboard();
        storyboard.Children.Add(colorAnimation);

        var colorAnimation2 = new DoubleAnimation
        {
            From = ImageCompositeTransform.ScaleY, To = 1, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation2, ImageCompositeTransform);
        Storyboard.SetTargetProperty(colorAnimation2, nameof(CompositeTransform.ScaleY));
        storyboard.Children.Add(colorAnimation2);

        storyboard.Begin();
    }

    /// <summary>
    /// Returns the hidden icon's transform to 1.25 with EaseOut, the same size that
    /// PlayButtonAnimated uses as its From value when the enter routine next runs.
    /// </summary>
    private void PlayButtonToBigAnimated(int time, CompositeTransform target)
    {
        var colorAnimation = new DoubleAnimation
        {
            From = 1, To = 1.25, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation, target);
        Storyboard.SetTargetProperty(colorAnimation, nameof(CompositeTransform.ScaleX));
        var storyboard = new Storyboard();
        storyboard.Children.Add(colorAnimation);

        var colorAnimation2 = new DoubleAnimation
        {
            From = 1, To = 1.25, Duration = new Duration(System.TimeSpan.FromMilliseconds(time)),
            EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut },
        };
        Storyboard.SetTarget(colorAnimation2, target);
        Storyboard.SetTargetProperty(colorAnimation2, nameof(CompositeTransform.ScaleY));
        storyboard.Children.Add(colorAnimation2);

        storyboard.Begin();
    }

    #endregion

    /// <summary>
    /// Press feedback: for any press but a right-button one, the thumbnail shrinks back to 1 in 40
    /// ms, much faster than the 200 ms exit, while the overlay icon is left as it is.
    /// </summary>
    private void Grid_OnPointerPressed(object sender, PointerRoutedEventArgs e)
    {
        var currentPoint = e.GetCurrentPoint(sender as UIElement);
        // 判断是否是鼠标右键
        var isRight = currentPoint.Properties.IsRightButtonPressed;
        // A right-button press returns early and leaves the zoom unchanged.
        if (isRight)
        {
            return;
        }

        ScaleDown(40);
    }
}
