/*
 * Holds a replaceable list of media images and a loading flag for a page, and lets callers ask the
 * page to refresh through RefreshPageData, which raises RefreshPageHandler only when something is
 * subscribed.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
namespace Evtavo.ViewModels;


public partial class EmbyMediaSimplifiedViewModel : ObservableRecipient, INavigationApiCall
{
	private ObservableCollection<EmbyMediaImageFileInfo> _embyMediaImages = [];

	public ObservableCollection<EmbyMediaImageFileInfo> EmbyMediaImages
	{
		get => _embyMediaImages;
		set => SetProperty(ref _embyMediaImages, value);
	}

	public void RefreshPageData() => RefreshPageHandler?.Invoke();
	public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
	#region 页面Loading
	[ObservableProperty] public bool isShowLoadingProgress = false;
	#endregion
}
