using Evtavo.ViewModels;

using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

/// <summary>
/// Empty page: the first page of ShellPage's scroll-page frame, and the placeholder content of a
/// player window while it loads.
/// </summary>
public sealed partial class BlankPage : Page
{
    public BlankViewModel ViewModel { get; }

    public BlankPage()
    {
        ViewModel = App.GetService<BlankViewModel>();
        InitializeComponent();
    }
}
