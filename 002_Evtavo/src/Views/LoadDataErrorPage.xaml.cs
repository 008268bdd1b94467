/*
 * Shows a load-failure page that keeps a retry command passed in as the navigation parameter. When
 * the retry button is clicked, it drops the newest entry from the shell frame's back stack and
 * then runs that command.
 */
using CommunityToolkit.Mvvm.Input;
using Evtavo.ViewModels;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace Evtavo.Views;

public sealed partial class LoadDataErrorPage : Page
{
    /// <summary>
    /// Null until navigation supplies a RelayCommand&lt;object&gt;; any other parameter type leaves
    /// the earlier value in place.
    /// </summary>
    public RelayCommand<object>? _retryBtnRelayCmd;

    public LoadDataErrorViewModel ViewModel { get; }

    public LoadDataErrorPage()
    {
        ViewModel = App.GetService<LoadDataErrorViewModel>();

        this.InitializeComponent();
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        // 缓存命令
        if (e.Parameter is RelayCommand<object> parm)
            _retryBtnRelayCmd = parm;

        base.OnNavigatedTo(e);
    }

    private async void retryBtn_Click(object sender, RoutedEventArgs e)
    {
        // 已经有命令
        if (_retryBtnRelayCmd != null && _retryBtnRelayCmd.CanExecute(null))
        {
            // 后退栈, 将这个错误页面删除掉, 不然点击返回会返回这个错误页
            ShellPage? mainPage = (ShellPage?)((Window)App.MainWindow).Content;
            // The comparison is false when mainPage is null, so nothing is removed. With 3
            // entries, RemoveAt(2) removes the newest one and leaves 2; with 1 entry, the back
            // stack is left as is.
            if (mainPage?.ViewModel.NavigationService.Frame.BackStack.Count > 1)
            {
                mainPage?.ViewModel.NavigationService.Frame.BackStack.RemoveAt(
                    mainPage.ViewModel.NavigationService.Frame.BackStack.Count - 1);
            }

            // The page itself is passed as the command parameter, while CanExecute above was asked
            // with null.
            _retryBtnRelayCmd.Execute(this);
        }
    }
}
