/*
 * Shows a grid tile whose thumbnail, caption, caption alignment and placeholder icon are
 * dependency properties that the markup can bind to. Pointer handlers on the root grid animate the
 * shared ContentTransform: entering grows it to 1.05, leaving eases it back to 1.0, a non-right
 * press shrinks it quickly, and a release grows it again. Each animation call builds a new
 * storyboard that drives ScaleX and ScaleY together.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

namespace Evtavo.Controls
{
	public sealed partial class MediaGridViewItem : UserControl
	{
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

		public TextAlignment HorizontalTextAlignment
		{
			get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
			set => SetValue(HorizontalTextAlignmentProperty, value);
		}

		public ImageSource ThumbnailSource
		{
			get => (ImageSource)GetValue(ThumbnailSourceProperty);
			set => SetValue(ThumbnailSourceProperty, value);
		}

		public MediaGridViewItem()
		{
			InitializeComponent();
			// This runs after InitializeComponent, so the 4-pixel radius replaces any corner
			// radius that the control's own markup set on it.
			CornerRadius = new CornerRadius(4);
		}

		private void RootGrid_PointerEntered(object sender, PointerRoutedEventArgs e)
		{
			ScaleUpAnimation(200);
		}

		private void ScaleUpAnimation(int durationInMilliseconds)
		{
			// Two matching animations, one per axis, share one storyboard so width and height grow
			// together. From is fixed at 1.0, so if this starts during a shrink, the scale snaps
			// to 1.0 before it grows to 1.05.
			var num = new DoubleAnimation
			{
				From = 1.0,
				To = 1.05,
				Duration = new Duration(TimeSpan.FromMilliseconds(durationInMilliseconds)),
				EasingFunction = new QuadraticEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};
			Storyboard.SetTarget(num, ContentTransform);
			Storyboard.SetTargetProperty(num, "ScaleX");
			var storyboard = new Storyboard();
			storyboard.Children.Add(num);
			var timeline = new DoubleAnimation
			{
				From = 1.0,
				To = 1.05,
				Duration = new Duration(TimeSpan.FromMilliseconds(durationInMilliseconds)),
				EasingFunction = new QuadraticEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};
			Storyboard.SetTarget(timeline, ContentTransform);
			Storyboard.SetTargetProperty(timeline, "ScaleY");
			storyboard.Children.Add(timeline);
			storyboard.Begin();
		}

		private void RootGrid_PointerExited(object sender, PointerRoutedEventArgs e)
		{
			ScaleDownAnimation(200);
		}

		private void ScaleDownAnimation(int durationInMilliseconds)
		{
			// From reads the transform's current scale, so a shrink that starts partway through a
			// grow continues smoothly. For example, leaving at ScaleX 1.03 animates from 1.03 to
			// 1.0 instead of jumping first.
			var num = new DoubleAnimation
			{
				From = ContentTransform.ScaleX,
				To = 1.0,
				Duration = new Duration(TimeSpan.FromMilliseconds(durationInMilliseconds)),
				EasingFunction = new QuadraticEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};
			Storyboard.SetTarget(num, ContentTransform);
			Storyboard.SetTargetProperty(num, "ScaleX");
			var storyboard = new Storyboard();
			storyboard.Children.Add(num);
			var timeline = new DoubleAnimation
			{
				From = ContentTransform.ScaleY,
				To = 1.0,
				Duration = new Duration(TimeSpan.FromMilliseconds(durationInMilliseconds)),
				EasingFunction = new QuadraticEase
				{
					EasingMode = EasingMode.EaseOut
				}
			};
			Storyboard.SetTarget(timeline, ContentTransform);
			Storyboard.SetTargetProperty(timeline, "ScaleY");
			storyboard.Children.Add(timeline);
			storyboard.Begin();
		}

		private void RootGrid_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			var currentPoint = e.GetCurrentPoint(sender as UIElement);
			// Right-button presses leave the scale alone, so opening a context action does not
			// make the tile shrink.
			if (!currentPoint.Properties.IsRightButtonPressed)
			{
				// The 50 ms duration makes the press look like an immediate push from the hovered
				// 1.05 back to normal size.
				ScaleDownAnimation(50);
			}
		}

		private void RootGrid_PointerReleased(object sender, PointerRoutedEventArgs e)
		{
			var currentPoint = e.GetCurrentPoint(sender as UIElement);
			if (!currentPoint.Properties.IsRightButtonPressed)
			{
				ScaleUpAnimation(200);
				// The PointerOver state is set without transitions so that the visual state
				// matches the re-grown scale after release.
				VisualStateManager.GoToState(this, "PointerOver", useTransitions: false);
			}
		}

		/// <summary>
		/// Alignment defaults to Left when no value is set.
		/// </summary>
		public static readonly DependencyProperty HorizontalTextAlignmentProperty = DependencyProperty.Register("HorizontalTextAlignment", typeof(TextAlignment), typeof(MediaGridViewItem), new PropertyMetadata(TextAlignment.Left));

		/// <summary>
		/// Caption defaults to an empty string rather than null, so bindings receive text even when
		/// it is never set.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(MediaGridViewItem), new PropertyMetadata(string.Empty));

		/// <summary>
		/// The null default means no placeholder icon is shown until a caller supplies one.
		/// </summary>
		public static readonly DependencyProperty PlaceholderIconSourceProperty = DependencyProperty.Register("PlaceholderIconSource", typeof(IconSource), typeof(MediaGridViewItem), new PropertyMetadata(null));

		public static readonly DependencyProperty ThumbnailSourceProperty = DependencyProperty.Register("ThumbnailSource", typeof(ImageSource), typeof(MediaGridViewItem), new PropertyMetadata(null));
	}
}
