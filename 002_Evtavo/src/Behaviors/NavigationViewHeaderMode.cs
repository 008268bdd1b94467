/*
 * Three header display modes, Always, Never and Minimal, numbered 0 to 2 in declaration order.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.Xaml.Interactivity;

namespace Evtavo.Behaviors;

public enum NavigationViewHeaderMode
{
    Always,
    Never,
    Minimal,
}
