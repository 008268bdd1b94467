/*
 * Gives a poster tile a hover and press animation and exposes its caption, score, time and source
 * icon as bindable properties. Entering the pointer grows the poster transform, and the overlay
 * transform when the overlay is visible, from scale 1 to 1.05 over 200 ms. Leaving it eases them
 * back to 1. A left press shrinks them back to 1 in 50 ms, and the release grows them again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media.Animation;
using System;

namespace Evtavo.Controls
{
    public sealed partial class FilmGridViewItem : Microsoft.UI.Xaml.Controls.UserControl
    {
        /// <summary>
        /// Registered as a dependency property so XAML can bind to it. It defaults to an empty
        /// string, so an unset tile shows no caption text rather than null.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register(nameof(Caption), typeof(string), typeof(FilmGridViewItem), new PropertyMetadata(string.Empty));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        /// <summary>
        /// The score is held as a string, so the tile displays whatever text it is given and does
        /// no number formatting. It defaults to empty.
        /// </summary>
        public static readonly DependencyProperty FilmScoreProperty =
            DependencyProperty.Register(nameof(FilmScore), typeof(string), typeof(FilmGridViewItem), new PropertyMetadata(string.Empty));

        public string FilmScore
        {
            get { return (string)GetValue(FilmScoreProperty); }
            set { SetValue(FilmScoreProperty, value); }
        }

        /// <summary>
        /// The running time is also stored as a ready-made string, defaulting to empty.
        /// </summary>
        public static readonly DependencyProperty FilmTimeProperty =
            DependencyProperty.Register(nameof(FilmTime), typeof(string), typeof(FilmGridViewItem), new PropertyMetadata(string.Empty));

        public string FilmTime
        {
            get { return (string)GetValue(FilmTimeProperty); }
            set { SetValue(FilmTimeProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so the source icon flag stays off unless a caller sets it.
        /// </summary>
        public static readonly DependencyProperty IsShowSourceIconProperty =
            DependencyProperty.Register(nameof(IsShowSourceIcon), typeof(bool), typeof(FilmGridViewItem), new PropertyMetadata(false));

        public bool IsShowSourceIcon
        {
            get { return (bool)GetValue(IsShowSourceIconProperty); }
            set { SetValue(IsShowSourceIconProperty, value); }
        }

        /// <summary>
        /// Defaults to null, meaning no icon address until one is assigned.
        /// </summary>
        public static readonly DependencyProperty SourceIconUriProperty =
            DependencyProperty.Register(nameof(SourceIconUri), typeof(Uri), typeof(FilmGridViewItem), new PropertyMetadata(null));

        public Uri SourceIconUri
        {
            get { return (Uri)GetValue(SourceIconUriProperty); }
            set { SetValue(SourceIconUriProperty, value); }
        }

        public FilmGridViewItem()
        {
            InitializeComponent();
            // Sets an 8-pixel corner radius in code after the XAML tree is built, so every tile
            // gets the same rounded corners.
            this.CornerRadius = new CornerRadius(8);
        }

        private void MainGrid_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            // Both effects use the same 200 ms, so the poster and overlay grow in step.
            this.ElasticAnimation(200);
            Darken(200);
        }

        /// <summary>
        /// Builds one Storyboard holding two parallel animations, one on ScaleX and one on ScaleY,
        /// so the poster grows evenly. From is fixed at 1, so each call restarts at full size 1
        /// whatever the current scale is. For example, a 200-pixel-wide poster reaches 210 pixels
        /// at 1.05.
        /// </summary>
        private void ElasticAnimation(int milliseconds)
        {
            var animation = new DoubleAnimation
            {
                From = 1,
                To = 1.05,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            // The target is set on each animation before it is added, because the Storyboard
            // resolves the target and property of each child when it begins.
            Storyboard.SetTarget(animation, PosterTransform);
            Storyboard.SetTargetProperty(animation, nameof(PosterTransform.ScaleX));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            var animation_1 = new DoubleAnimation
            {
                From = 1,
                To = 1.05,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation_1, PosterTransform);
            Storyboard.SetTargetProperty(animation_1, nameof(PosterTransform.ScaleY));

            storyboard.Children.Add(animation_1);
            storyboard.Begin();
        }

        private void Darken(int milliseconds)
        {
            // Returns without animating when the overlay is collapsed, so a hidden overlay never
            // scales. OriginalDarken makes the same check.
            if (OverlayBorder.Visibility == Visibility.Collapsed)
            {
                return;
            }

            // Scales the overlay transform, not an opacity, with the same 1 to 1.05 ease-out
            // values as the poster, so the overlay keeps covering the enlarged poster.
            var animation = new DoubleAnimation
            {
                From = 1,
                To = 1.05,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation, OverlayTransform);
            Storyboard.SetTargetProperty(animation, nameof(OverlayTransform.ScaleX));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            var animation_1 = new DoubleAnimation
            {
                From = 1,
                To = 1.05,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation_1, OverlayTransform);
            Storyboard.SetTargetProperty(animation_1, nameof(OverlayTransform.ScaleY));

            storyboard.Children.Add(animation_1);
            storyboard.Begin();
        }

        private void MainGrid_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            // Returns to scale 1 at the same 200 ms pace used for growing.
            this.OriginalAnimation(200);
            OriginalDarken(200);
        }

        /// <summary>
        /// From reads the current ScaleX and ScaleY instead of a constant. A pointer that leaves
        /// partway through growth, at 1.03 for example, eases smoothly from 1.03 down to 1 with no
        /// jump.
        /// </summary>
        private void OriginalAnimation(int milliseconds)
        {
            var animation = new DoubleAnimation
            {
                From = PosterTransform.ScaleX,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation, PosterTransform);
            Storyboard.SetTargetProperty(animation, nameof(PosterTransform.ScaleX));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            var animation_1 = new DoubleAnimation
            {
                From = PosterTransform.ScaleY,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation_1, PosterTransform);
            Storyboard.SetTargetProperty(animation_1, nameof(PosterTransform.ScaleY));

            storyboard.Children.Add(animation_1);
            storyboard.Begin();
        }

        private void OriginalDarken(int milliseconds)
        {
            if (OverlayBorder.Visibility == Visibility.Collapsed)
            {
                return;
            }

            // Starts from the overlay's current scale for the same reason as OriginalAnimation.
            var animation = new DoubleAnimation
            {
                From = OverlayTransform.ScaleX,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation, OverlayTransform);
            Storyboard.SetTargetProperty(animation, nameof(OverlayTransform.ScaleX));

            var storyboard = new Storyboard();
            storyboard.Children.Add(animation);

            var animation_1 = new DoubleAnimation
            {
                From = OverlayTransform.ScaleY,
                To = 1,
                Duration = TimeSpan.FromMilliseconds(milliseconds),
                EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseOut }
            };

            Storyboard.SetTarget(animation_1, OverlayTransform);
            Storyboard.SetTargetProperty(animation_1, nameof(OverlayTransform.ScaleY));

            storyboard.Children.Add(animation_1);
            storyboard.Begin();
        }

        private void MainGrid_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Right-button presses leave the scale alone, so a context menu does not shrink the
            // tile.
            if (e.GetCurrentPoint(sender as UIElement).Properties.IsRightButtonPressed)
            {
                return;
            }
            // The 50 ms duration makes the shrink to 1 quick, which reads as a press. It uses the
            // same from-current-scale methods as pointer exit.
            this.OriginalAnimation(50);
            OriginalDarken(50);
        }

        private void MainGrid_PointerReleased(object sender, PointerRoutedEventArgs e)
        {
            // Like the press handler, this returns early when the right button is reported
            // pressed.
            if (e.GetCurrentPoint(sender as UIElement).Properties.IsRightButtonPressed)
            {
                return;
            }
            // Grows the tile back to 1.05 after a left release, since the pointer is still over
            // the tile.
            this.ElasticAnimation(200);
            this.Darken(200);
            // Requests the "NoTransition" visual state with useTransitions false, so the state
            // applies at once. The animations started above keep running.
            VisualStateManager.GoToState(this, "NoTransition", false);
        }
    }
}
