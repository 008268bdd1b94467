/*
 * Lays child elements out one after another along the Orientation axis. A new row (horizontal) or
 * column (vertical) starts whenever the next child would run past the available extent.
 * MeasureOverride measures every child against the full available size and adds up line extents
 * and spacing to get the panel's desired size. ArrangeOverride repeats the same wrap test on each
 * child's DesiredSize, so it depends on a measure pass having run first. Changing either spacing
 * or the orientation invalidates both passes, so the layout is recomputed.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using Windows.Foundation;

namespace Evtavo.Controls
{
    public class WrapPanel : Panel
    {
        /// <summary>
        /// Registered with a default of 0. It shares its change callback with
        /// VerticalSpacingProperty.
        /// </summary>
        public static readonly DependencyProperty HorizontalSpacingProperty =
            DependencyProperty.Register(global::Resources.StringPool.hf(), typeof(double), typeof(WrapPanel),
                new PropertyMetadata(0d, OnSpacingPropertyChanged));

        public static readonly DependencyProperty VerticalSpacingProperty =
            DependencyProperty.Register(global::Resources.StringPool.hG(), typeof(double), typeof(WrapPanel),
                new PropertyMetadata(0d, OnSpacingPropertyChanged));

        /// <summary>
        /// Defaults to Horizontal, so children flow across and wrap into new rows.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(global::Resources.StringPool.hF(), typeof(Orientation), typeof(WrapPanel),
                new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));

        public double HorizontalSpacing
        {
            get => (double)GetValue(HorizontalSpacingProperty);
            set => SetValue(HorizontalSpacingProperty, value);
        }

        public double VerticalSpacing
        {
            get => (double)GetValue(VerticalSpacingProperty);
            set => SetValue(VerticalSpacingProperty, value);
        }

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Spacing affects both the desired size and the child positions, so measure and arrange
        /// are both invalidated.
        /// </summary>
        private static void OnSpacingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WrapPanel panel)
            {
                panel.InvalidateMeasure();
                panel.InvalidateArrange();
            }
        }

        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is WrapPanel panel)
            {
                panel.InvalidateMeasure();
                panel.InvalidateArrange();
            }
        }

        /// <summary>
        /// Example: available width 100, horizontal spacing 10, vertical spacing 5, three children
        /// 40, 40 and 30 wide and 20 high. The running widths are 50, then 100; the third child
        /// overflows (100 + 30 &gt; 100). The first line's width becomes 100 - 10 = 90 and the
        /// height becomes 20 + 5. The last line then adds 20, giving 90 by 45.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            Size desiredSize = new Size(0, 0);
            Size currentLine = new Size(0, 0);
            double horizontalSpacing = HorizontalSpacing;
            double verticalSpacing = VerticalSpacing;

            foreach (UIElement child in Children)
            {
                child.Measure(availableSize);
                Size childSize = child.DesiredSize;

                if (Orientation == Orientation.Horizontal)
                {
                    // The running width already includes one trailing spacing, so that spacing
                    // counts toward overflow. The currentLine.Width > 0 guard keeps a child wider
                    // than the available width on its own line rather than wrapping before
                    // anything is placed.
                    if (currentLine.Width + childSize.Width > availableSize.Width && currentLine.Width > 0)
                    {
                        // Subtracting one spacing removes the finished line's trailing gap before
                        // it is compared for widest line.
                        desiredSize.Width = Math.Max(desiredSize.Width, currentLine.Width - horizontalSpacing);
                        desiredSize.Height += currentLine.Height + verticalSpacing;
                        // The wrapping child opens the new line, so its height seeds the line
                        // height.
                        currentLine = childSize;
                        currentLine.Width += horizontalSpacing; // Add spacing for the next item
                    }
                    else
                    {
                        currentLine.Width += childSize.Width + horizontalSpacing;
                        currentLine.Height = Math.Max(currentLine.Height, childSize.Height);
                    }
                }
                else // Vertical orientation
                {
                    // Same as the horizontal case with width and height swapped: lines become
                    // columns stacked left to right.
                    if (currentLine.Height + childSize.Height > availableSize.Height && currentLine.Height > 0)
                    {
                        desiredSize.Height = Math.Max(desiredSize.Height, currentLine.Height - verticalSpacing);
                        desiredSize.Width += currentLine.Width + horizontalSpacing;
                        currentLine = childSize;
                        currentLine.Height += verticalSpacing; // Add spacing for the next item
                    }
                    else
                    {
                        currentLine.Height += childSize.Height + verticalSpacing;
                        currentLine.Width = Math.Max(currentLine.Width, childSize.Width);
                    }
                }
            }

            // The loop never closes the last line, so it is added here without a trailing line
            // spacing. With no children and non-negative spacing the result is 0 by 0.
            if (Orientation == Orientation.Horizontal)
            {
                desiredSize.Width = Math.Max(desiredSize.Width, currentLine.Width - horizontalSpacing);
                desiredSize.Height += currentLine.Height;
            }
            else
            {
                desiredSize.Height = Math.Max(desiredSize.Height, currentLine.Height - verticalSpacing);
                desiredSize.Width += currentLine.Width;
            }

            // Ensure the panel's width is constrained by the available width
            desiredSize.Width = Math.Max(0, Math.Min(desiredSize.Width, availableSize.Width));
            // Only the width is clamped. A vertical panel with a child taller than
            // availableSize.Height reports that larger height.
            return desiredSize;
        }

        /// <summary>
        /// Positions match the lines MeasureOverride counted when finalSize has the measured width
        /// or height. Each child gets exactly its desired size and is not stretched, and finalSize
        /// is returned unchanged.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double horizontalSpacing = HorizontalSpacing;
            double verticalSpacing = VerticalSpacing;

            Point currentPosition = new Point(0, 0);

            double lineHeight = 0;
            double lineWidth = 0;

            foreach (UIElement child in Children)
            {
                Size childSize = child.DesiredSize;

                if (Orientation == Orientation.Horizontal)
                {
                    // currentPosition.X > 0 does the same job as the width guard in measure,
                    // keeping an oversized first child on its row.
                    if (currentPosition.X + childSize.Width > finalSize.Width && currentPosition.X > 0)
                    {
                        // Wrap to the next line
                        currentPosition.X = 0;
                        // In the measure example, the 30-wide child at X = 100 wraps to (0, 25).
                        currentPosition.Y += lineHeight + verticalSpacing;
                        lineHeight = 0;
                    }

                    // Arrange the child
                    child.Arrange(new Rect(currentPosition.X, currentPosition.Y, childSize.Width, childSize.Height));

                    // X now carries the trailing spacing, matching the running width in measure.
                    currentPosition.X += childSize.Width + horizontalSpacing;
                    lineHeight = Math.Max(lineHeight, childSize.Height);
                }
                else
                {
                    if (currentPosition.Y + childSize.Height > finalSize.Height && currentPosition.Y > 0)
                    {
                        // Wrap to the next line
                        currentPosition.Y = 0;
                        // A new column starts to the right of the widest child of the finished
                        // column, which lineWidth tracks.
                        currentPosition.X += lineWidth + horizontalSpacing;
                        lineWidth = 0;
                    }

                    // Arrange the child
                    child.Arrange(new Rect(currentPosition.X, currentPosition.Y, childSize.Width, childSize.Height));

                    currentPosition.Y += childSize.Height + verticalSpacing;
                    lineWidth = Math.Max(lineWidth, childSize.Width);
                }
            }

            return finalSize;
        }
    }
}
