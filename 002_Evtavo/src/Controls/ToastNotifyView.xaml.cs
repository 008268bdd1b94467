/*
 * A user control that takes a toast view model from the app's service container, keeps it in a
 * static set of live view models until unloaded, and mirrors its IsPlayerToast dependency property
 * onto that view model.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Collections.Generic;

namespace Evtavo.Controls;

public sealed partial class ToastNotifyView : UserControl
{
    public static readonly DependencyProperty IsPlayerToastProperty = DependencyProperty.Register("IsPlayerToast", typeof(bool), typeof(ToastNotifyView), new PropertyMetadata(false, OnIsPlayerToastChanged));

    public bool IsPlayerToast
    {
        get => (bool)GetValue(IsPlayerToastProperty);
        set
        {
            SetValue(IsPlayerToastProperty, value);

            if (ViewModel is not null)
            {
                ViewModel.IsPlayerToast = IsPlayerToast;
            }
        }
    }

    /// <summary>
    /// Covers changes made through bindings, styles or SetValue, which skip the CLR setter; the
    /// null check skips updates made before the constructor assigns the view model.
    /// </summary>
    private static void OnIsPlayerToastChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is ToastNotifyView view && view.ViewModel is not null)
        {
            view.ViewModel.IsPlayerToast = (bool)e.NewValue;
        }
    }

    /// <summary>
    /// Shared by every instance, so each add and remove locks on the set itself.
    /// </summary>
    private static readonly HashSet<ViewModels.ToastNotifyViewModel> ActiveViewModels = [];
    private ViewModels.ToastNotifyViewModel? ViewModel;

    public ToastNotifyView()
    {
        RequestedTheme = ElementTheme.Dark;

        InitializeComponent();

        ViewModel = App.GetService<ViewModels.ToastNotifyViewModel>();
        // Values assigned after construction reach the view model through the change callback.
        ViewModel.IsPlayerToast = IsPlayerToast;
        lock (ActiveViewModels)
        {
            ActiveViewModels.Add(ViewModel);
        }

        Unloaded += ToastNotifyView_Unloaded;
    }

    private void ToastNotifyView_Unloaded(object _, RoutedEventArgs __)
    {
        // Detaching stops this handler from running again on a later unload.
        Unloaded -= ToastNotifyView_Unloaded;

        if (ViewModel is not null)
        {
            lock (ActiveViewModels)
            {
                ActiveViewModels.Remove(ViewModel);
            }
        }
    }
}
