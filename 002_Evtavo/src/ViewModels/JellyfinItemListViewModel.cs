/*
 * Keeps loading-state flags for a paged item list, gives each instance a new Guid that is logged
 * on construction, and passes refresh requests on to any handler attached to RefreshPageHandler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Microsoft.UI.Xaml;
using Evtavo.Helpers;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;
using Windows.ApplicationModel.DataTransfer;
using Resources;

namespace Evtavo.ViewModels;

public partial class JellyfinItemListViewModel : ObservableRecipient, INavigationApiCall
{
    [ObservableProperty] 
    public bool isShowLoadingProgress;
    
    [ObservableProperty] 
    public bool isLoadingNextPageProgress;
    
    public event INavigationApiCall.RefreshPageEventHandler RefreshPageHandler;
    public Guid ClassUniqueId { get; private set; }
    
    public JellyfinItemListViewModel()
    {
        // A fresh Guid per instance lets log lines from separate list pages be told apart.
        ClassUniqueId = Guid.NewGuid();
        LogService.Log($"{this}{StringPool.GetUniqueIdSeparator()}{ClassUniqueId}");
    }
    
    public void RefreshPageData()
    {
        // With no subscriber, the null-conditional call makes a refresh a no-op.
        RefreshPageHandler?.Invoke();
    }
}
