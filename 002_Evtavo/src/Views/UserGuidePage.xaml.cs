using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;

// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace Evtavo.Views;

public sealed partial class UserGuidePage : Page
{
    public UserGuideViewModel ViewModel { get; }
    public string strUUID; // 声明 strUUID 变量
    public UserGuidePage()
    {
        // A fresh identifier is made for every page instance.
        strUUID = Guid.NewGuid().ToString(); // 初始化 strUUID 变量
        ViewModel = App.GetService<UserGuideViewModel>();

        InitializeComponent();
    }

    private void AgreeButton_Click(object sender, RoutedEventArgs e)
    {
        // Closes whichever window hosts this page, so agreeing ends the guide however the page was
        // shown; does nothing if no window is found.
        var window = WindowHelper.GetWindowForElement(this);
        window?.Close();
    }

}
