/*
 * View model for a sidebar that shows image preview entries and a loading spinner, and passes
 * refresh requests on to subscribers. RefreshPageData does no loading itself; it only raises
 * RefreshPageHandler. Replacing the whole collection through FnosMediaImages notifies bindings
 * through SetProperty, while adding or removing items notifies through the ObservableCollection
 * itself.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Services;
using Evtavo.Views;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using Windows.UI.WebUI;
using WinUIEx;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Media.Imaging;
using static System.Net.Mime.MediaTypeNames;
using Windows.Graphics;
using Microsoft.UI.Xaml.Input;
using Windows.UI.Popups;
using Windows.System;
using Microsoft.UI.Xaml.Media;
using CommunityToolkit.Mvvm.Messaging;
using System.Runtime.CompilerServices;
using Windows.Media.Control;
using Evtavo.Controls;
using MediaFileInfo = Evtavo.Helpers.FnosMediaImageFileInfo;
using Microsoft.UI.Xaml.Media.Animation;
using System.Net.Http.Headers;
using Windows.Media.Core;
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Shapes;
using CommunityToolkit.WinUI.Converters;
using System.Web;
using System.Text.Json;
using System.Net.Http;
using Microsoft.UI;

namespace Evtavo.ViewModels;

public partial class FnosMediaSimplifiedViewModel : ObservableRecipient,INavigationApiCall
{
    #region INavigationApiCall 实现
    public void RefreshPageData()
    {
        // The null-conditional call makes a refresh a silent no-op when nothing has subscribed.
        RefreshPageHandler?.Invoke();
    }

    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;

    #endregion

    /// <summary>
    /// 侧边栏显示Loading转圈
    /// </summary>
    [ObservableProperty]
    public bool isShowLoadingProgress;

    /// <summary>
    /// 图片预览项目数据源
    /// </summary>
    public ObservableCollection<MediaFileInfo> FnosMediaImages
    {
        get => _FnosMediaImages;
        // SetProperty raises PropertyChanged only when the new collection differs from the current
        // one under the default equality comparer, which is reference equality here.
        set => SetProperty(ref _FnosMediaImages, value);
    }
    /// <summary>
    /// Starts as an empty collection, so callers can add items before any assignment without a null
    /// check.
    /// </summary>
    private ObservableCollection<FnosMediaImageFileInfo> _FnosMediaImages = new ObservableCollection<MediaFileInfo>();

    /// <summary>
    /// Nothing is loaded at construction; data arrives through the property or through refresh
    /// subscribers.
    /// </summary>
    public FnosMediaSimplifiedViewModel()
    {
        
    }
}
