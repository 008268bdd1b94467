/*
 * Page shown when resources are missing; it can retry via a command received as the navigation
 * parameter. The retry button pops the newest back-stack entry, keeping at least one, then runs
 * the command with the page as its argument.
 */
using CommunityToolkit.Mvvm.Input;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Evtavo.Views;

/// <summary>
/// 空显示页
/// </summary>
[SuppressMessage("Catalog", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<挂起>")]
public sealed partial class LackResPage : Page
{
    public RelayCommand<object>? _retryBtnRelayCmd;

    public LackResViewModel ViewModel { get; }

    public LackResPage()
    {
        ViewModel = App.GetService<LackResViewModel>();
        InitializeComponent();
    }

    /// <summary>
    /// transition 刷新页面
    /// </summary>
    /// <param name="e"></param>
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        if (e.Parameter is RelayCommand<object> p)
        {
            _retryBtnRelayCmd = p;
        }
        base.OnNavigatedTo(e);
    }

    /// <summary>
    /// 再试一次
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void OnRetryBtnClick(object sender, RoutedEventArgs e)
    {
        // Without a command from navigation the retry button does nothing.
        if (_retryBtnRelayCmd is null) return;
        if (_retryBtnRelayCmd.CanExecute(null))
        {
            var content = (ShellPage)((App.MainWindow!).Content)!;
            if (content?.ViewModel.NavigationService.Frame.BackStack.Count > 1)
            {
                content?.ViewModel.NavigationService.Frame.BackStack.RemoveAt(
                    content.ViewModel.NavigationService.Frame.BackStack.Count - 1);
            }

            _retryBtnRelayCmd!.Execute(this);
        }
    }

    /// <summary>
    /// 联系群友
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private async void OnPopupGuidTeachingTipBtnToggleButton_Click(object sender, RoutedEventArgs e)
    {
        // Delegates to the current HomePage instance with null arguments; nothing happens when
        // there is none.
        HomePage.Current?.OnPopupGuidTeachingTipBtn_Click(null, null);
    }
}
