/*
 * Uses the same capped-display scheme as the item view model but is built from a media record. Its
 * full image list can't be replaced, only changed in place, and it adds a flag for whether media
 * details have loaded.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;

namespace Evtavo.ViewModels;

public partial class EmbyMediaViewModel : ObservableRecipient, INavigationApiCall
{
	[ObservableProperty]
	private string _EmbyMediaName = "暂无内容";

	private readonly ObservableCollection<ImageFileInfo> _EmbyMediaImagesDisplay = [];
	private readonly ObservableCollection<ImageFileInfo> _EmbyMediaImages =[];

	public EmbyMediaViewModel(EmbyMediaViewModelRecord record)
	{
		_EmbyMediaName = record.Name;
		EmbyItemViewModelRecord = record;
	}

	public ObservableCollection<ImageFileInfo> EmbyMediaImagesDisplay => _EmbyMediaImagesDisplay;

	public readonly EmbyMediaViewModelRecord EmbyItemViewModelRecord;

	public ObservableCollection<ImageFileInfo> EmbyMediaImages => _EmbyMediaImages;

	public void RefreshPageData() => RefreshPageHandler?.Invoke();
	public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;

	/// <summary>
	/// The display holds at most two rows: with columns 4 the cap is 8, so 12 images with 9 shown
	/// trims to 8, while 5 images with 2 shown tops up to 5.
	/// </summary>
	public int DetermineEmbyMediaImagesDisplayCount(int columns)
	{
		int visualCapacity = columns * 2;

		if (EmbyMediaImages.Count > visualCapacity)
		{
			while (EmbyMediaImagesDisplay.Count > visualCapacity)
			{
				EmbyMediaImagesDisplay.RemoveAt(EmbyMediaImagesDisplay.Count - 1);
			}

			while (EmbyMediaImagesDisplay.Count < visualCapacity)
			{
				if (EmbyMediaImagesDisplay.Count >= EmbyMediaImages.Count) break;
				EmbyMediaImagesDisplay.Add(EmbyMediaImages[EmbyMediaImagesDisplay.Count]);
			}
		}
		else if ((EmbyMediaImagesDisplay.Count < visualCapacity) &&
		         (EmbyMediaImagesDisplay.Count < EmbyMediaImages.Count))
		{
			while (EmbyMediaImagesDisplay.Count < visualCapacity)
			{
				if (EmbyMediaImagesDisplay.Count >= EmbyMediaImages.Count) break;
				EmbyMediaImagesDisplay.Add(EmbyMediaImages[EmbyMediaImagesDisplay.Count]);
			}
		}
		// Callers get the full image count, not how many are shown.
		return EmbyMediaImages.Count;
	}

	#region 页面Loading
	[ObservableProperty] public bool isShowLoadingProgress = false;
	#endregion
	#region 是否加载了EMby媒体信息
	[ObservableProperty] public bool isEmbyMediaLoaded = false;
	#endregion
}
