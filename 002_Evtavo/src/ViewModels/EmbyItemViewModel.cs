/*
 * Holds one named media item with a full image list and a capped display list for a grid, trimming
 * or topping up the display from the full list as the column count changes; RefreshPageData raises
 * RefreshPageHandler only when something is subscribed.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;

namespace Evtavo.ViewModels;

public partial class EmbyItemViewModel : ObservableRecipient,INavigationApiCall
{
	[ObservableProperty]
	private string _EmbyMediaName = "暂无内容";

	/// <summary>
	/// The shown subset is filled by index from EmbyImages, so it mirrors that list's first items.
	/// </summary>
	private readonly ObservableCollection<ImageFileInfo> _EmbyImagesDisplay = [];

	private ObservableCollection<ImageFileInfo> _EmbyImages =[];

	public EmbyItemViewModel(EmbyItemViewModelRecord record)
	{
		_EmbyMediaName = record.Name;
		EmbyItemViewModelRecord = record;
	}

	public ObservableCollection<ImageFileInfo> EmbyImagesDisplay => _EmbyImagesDisplay;

	public readonly EmbyItemViewModelRecord EmbyItemViewModelRecord;

	public ObservableCollection<ImageFileInfo> EmbyImages
	{ 
		get=>_EmbyImages;
		set=> SetProperty(ref _EmbyImages, value);
	}

	public void RefreshPageData() => RefreshPageHandler?.Invoke();
	public event INavigationApiCall.RefreshPageEventHandler? RefreshPageHandler;
	#region 页面Loading
	[ObservableProperty] public bool isShowLoadingProgress = false;
	#endregion

	/// <summary>
	/// The cap is two rows: with columns 3 it is 6, so 10 images with 8 shown drops the last 2, and
	/// 4 images with none shown adds all 4; the full count is returned, not the shown count.
	/// </summary>
	public int DetermineEmbyImagesDisplayCount(int columns)
	{
		int visualCapacity = columns * 2;

		if (EmbyImages.Count > visualCapacity)
		{
			while (EmbyImagesDisplay.Count > visualCapacity)
			{
				EmbyImagesDisplay.RemoveAt(EmbyImagesDisplay.Count - 1);
			}

			while (EmbyImagesDisplay.Count < visualCapacity)
			{
				if (EmbyImagesDisplay.Count >= EmbyImages.Count) break;
				EmbyImagesDisplay.Add(EmbyImages[EmbyImagesDisplay.Count]);
			}
		}
		else if ((EmbyImagesDisplay.Count < visualCapacity) &&
		         (EmbyImagesDisplay.Count < EmbyImages.Count))
		{
			while (EmbyImagesDisplay.Count < visualCapacity)
			{
				if (EmbyImagesDisplay.Count >= EmbyImages.Count) break;
				EmbyImagesDisplay.Add(EmbyImages[EmbyImagesDisplay.Count]);
			}
		}
		return EmbyImages.Count;
	}

}
