/*
 * Backs a simplified media page with one loading flag and an observable collection of media image
 * entries that raises change notification when replaced, and passes refresh requests on to any
 * handler attached to RefreshPageHandler.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.ViewModels;

public partial class JellyfinMediaSimplifiedViewModel : ObservableRecipient, INavigationApiCall
{
    [ObservableProperty] 
    public bool isShowLoadingProgress;
    
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;
    public ObservableCollection<JellyfinMediaImageFileInfo> JellyfinMediaImages { get => jellyfinMediaImages; set => SetProperty(ref jellyfinMediaImages, value); }
    /// <summary>
    /// Starts empty, so bindings see an empty list rather than null until a collection is assigned.
    /// </summary>
    private ObservableCollection<JellyfinMediaImageFileInfo> jellyfinMediaImages = new ObservableCollection<JellyfinMediaImageFileInfo>();
    
    public void RefreshPageData()
    {
        RefreshPageHandler?.Invoke();
    }
}
