/*
 * Shows a grid of the media libraries available to one set of Zspace credentials, which arrive as
 * the navigation parameter, and sizes the grid items to fit the page width. OnNavigatedTo stores
 * that record and calls OnGetZspaceMediaList when the user is logged in and the list is empty.
 * That method loads the libraries, falling back to a cached copy, and on failure or an empty
 * result navigates to an error page that carries a retry command. The retry sets the refresh flag
 * and navigates here again with the same parameter. Thumbnails load lazily in a second container
 * phase, and clicking an item opens its item list page.
 */
using CommunityToolkit.Diagnostics;
using Evtavo.Contracts.Services;
using Evtavo.Contracts.ViewModels;
using Evtavo.Controls;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using SharpCompress;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.IO;
using WinRT.Interop;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using Windows.Foundation;
using CommunityToolkit.WinUI;
using CommunityToolkit.Mvvm.Input;


namespace Evtavo.Views;

public sealed partial class ZspaceMediaSimplifiedPage : Page,INotifyPropertyChanged
{
	/// <summary>
	/// Width passed to GetZspacePicUrl when building each poster URL in
	/// UpdateZspaceMediaImageFileInfo.
	/// </summary>
	private const uint ZSPACE_POSTER_IMAGE_WIDTH = 342;

	/// <summary>
	/// Zero means no width has been recorded yet, so the next OnUpdateItemSize recalculates.
	/// </summary>
	private double lastActualWidth = 0;
	private double imageWidth = 0;
	private double imageHeight = 0;

	public event PropertyChangedEventHandler PropertyChanged;
	public ZspaceMediaSimplifiedViewModel ViewModel
	{
		get;
	}

	//This is required for the new picture fallback mechanism to work
	private readonly BitmapImage _defaultBitmapImage = new BitmapImage(new Uri(Path.Combine(AppContext.BaseDirectory, @"Assets/Grid_PhotoFailed.png")));

	// PageLoadingSwiftCount 用于记录分页加载的次数
	private int PageLoadingSwiftCount = 0;
	// IsPageLoading 用于防止页面重复加载
	private bool IsPageLoading = false;
	/// <summary>
	/// Set only in OnGetZspaceMediaList's caller OnNavigatedTo; OnGetZspaceMediaList reads its
	/// credentials without a null check, so it must be set before any load or refresh runs.
	/// </summary>
	private ZspaceMediaViewModelRecord zspaceMediaViewModelRecord;
	/// <summary>
	/// Raw navigation parameter, reused by OnRetryGetZspaceMediaList to navigate back here with the
	/// same record.
	/// </summary>
	private object SenderNameFromNavigatingPage;

	public ZspaceMediaSimplifiedPage()
	{
		ViewModel = App.GetService<ZspaceMediaSimplifiedViewModel>();
		ViewModel.RefreshPageHandler += OnRefreshPage;
		this.InitializeComponent();

		this.lastActualWidth = 0;
		// These casts need the resources to hold boxed ints; any other type throws
		// InvalidCastException here.
		imageWidth = (int)Resources["ItemSizeWidthDefault"];
		imageHeight = (int)Resources["ItemSizeHeightDefault"];
	}

	protected async override void OnNavigatedTo(NavigationEventArgs e)
	{
		if (GlobalSetting.Instance._bZspaceMediaSimplifiedPageResourceNeedRefresh == true)
		{
			GlobalSetting.Instance._bZspaceMediaSimplifiedPageResourceNeedRefresh = false;
			// Emptying the list makes the Count check below true, which forces a reload;
			// OnRetryGetZspaceMediaList relies on this.
			ViewModel.ZspaceMediaImages.Clear();
		}
		// 支持 strong-typed 参数并设置 Header Context
		if (e.Parameter is ZspaceMediaViewModelRecord param)
		{
			zspaceMediaViewModelRecord = param;
			Evtavo.Behaviors.NavigationViewHeaderBehavior.SetHeaderContext(this, param.Name);
			if (App.GetService<ILocalSettingsService>().IsUerAccountLogged && ViewModel.ZspaceMediaImages.Count == 0)
			{
				await OnGetZspaceMediaList(nameof(OnNavigatedTo));
			}
		}
		base.OnNavigatedTo(e);
		SenderNameFromNavigatingPage = e.Parameter;
	}

	public void OnRetryGetZspaceMediaList(object sender)
	{
		GlobalSetting.Instance._bZspaceMediaSimplifiedPageResourceNeedRefresh = true;
		// Navigates to the page registered under this view model's full name, passing the original
		// record so that OnNavigatedTo reloads for the same credentials.
		ShellPage.ShellNavigateToPage(sender, typeof(ZspaceMediaSimplifiedViewModel).FullName, SenderNameFromNavigatingPage, false);
	}

	private async void OnRefreshPage()
	{
		await OnGetZspaceMediaList(nameof(OnRefreshPage));
	}


	/// <summary>
	/// Refreshes the items list.
	/// </summary>
	/// <remarks>This method is wrapped to avoid multiple refreshes</remarks>
	public async Task OnGetZspaceMediaList(string reason = "")
	{
		// A call made while a load is running is dropped, not queued.
		if (IsPageLoading)
		{
			return;
		}

		try
		{
			IsPageLoading = true;
			this.PageLoadingSwiftCount += 1;
			Evtavo.Services.LogService.Log($"Page {this.PageLoadingSwiftCount} start Loading. Reason:{reason}", $"{this.GetType()}", $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}", 89);

			//清理页面资源
			this.ViewModel.ZspaceMediaImages.Clear();
			this.ViewModel.IsShowLoadingProgress = true;

			//加载资源
			var ZspaceCredentials = this.zspaceMediaViewModelRecord.ZspaceCredentials;
			// The tuple carries a null collection and the HTTP status when the request fails.
			var (itemsCollection, requestStatusCode) = await NetDiskHelper.ZspaceNetDisk.GetMediaLibraryListWithStatus(ZspaceCredentials);
			//Read from cache if network failed without login issue.
			var tmpLibrary = await Evtavo.Helpers.NtHelper.GetMediaLibraryListCached($"{ZspaceSettingsComboKeys.LATEST_MEDIA_ADDED_QUERY_USER_ID}{ZspaceCredentials.user_id}", default, default, () => Task.FromResult(itemsCollection));
			var cachedLibrary = tmpLibrary.cacheResult;
			// The cache is used only when the network gave nothing and the status was not 401 or
			// 403, so authentication failures still reach the auth failure page even when a cached
			// copy exists.
			if (cachedLibrary != null && itemsCollection == null && requestStatusCode != System.Net.HttpStatusCode.Unauthorized && requestStatusCode != System.Net.HttpStatusCode.Forbidden)
			{
				Evtavo.Services.LogService.Log($"Network failed, but cache is available.", $"{this.GetType()}", $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}", 106);
				itemsCollection = cachedLibrary;
			}

			this.ViewModel.IsShowLoadingProgress = false;
			// Covers both a null collection and a collection whose Items is null.
			if (itemsCollection?.Items == null)
			{
				Evtavo.Services.LogService.Log($"User:{ZspaceCredentials.user_id}, Failed to load Resource from network, code:{requestStatusCode?.ToString() ?? "null"}", $"{this.GetType()}", $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}", 112);
				if (requestStatusCode == System.Net.HttpStatusCode.Unauthorized || requestStatusCode == System.Net.HttpStatusCode.Forbidden)
				{
					var navParam = new Evtavo.ViewModels.ZspaceAuthFailureNavParam
					(
						NetDiskHelper.ZspaceNetDisk.GetZspaceServerDisplayName(ZspaceCredentials),
						new RelayCommand<object>(OnRetryGetZspaceMediaList)
					);
					ShellPage.ShellNavigateToPage(this, typeof(Evtavo.ViewModels.ZspaceAuthFailureViewModel).FullName, navParam, false);
				}
				else
				{
					ShellPage.ShellNavigateToPage(this, typeof(Evtavo.ViewModels.NetWorkUnConnectedViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetZspaceMediaList), false);
				}
				return;
			}
			// Unsupported entries are removed before the empty check, so a library list with only
			// unsupported entries leads to the LackRes page.
			itemsCollection.Items.RemoveAll(i => NetDiskHelper.ZspaceNetDisk.IsUnsupportTypeInMediaItemList(i));
			if (itemsCollection.Items.Count == 0)
			{
				ShellPage.ShellNavigateToPage(this, typeof(Evtavo.ViewModels.LackResViewModel).FullName, new CommunityToolkit.Mvvm.Input.RelayCommand<object>(OnRetryGetZspaceMediaList), false);
				return;
			}
			string displayServerName = await NetDiskHelper.GetNetDiskUserName(NetDiskHelper.UserProfileKeys.ZSPACE_USER_NAME, ZspaceCredentials.user_id);
			var zspaceCategoryNum = (await NetDiskHelper.GetZspaceCredentialsAsync())?.Count;
			foreach (var item in itemsCollection.Items)
			{
				var zspaceImageFileInfo = new ZspaceMediaImageFileInfo(item.Name, string.Empty, ZspaceCredentials, item);
				// Each item is added on the UI dispatcher and awaited one at a time, so the grid
				// fills in order.
				await Evtavo.Helpers.UIDispatcher.EnqueueAsync(() =>
				{
					this.ViewModel.ZspaceMediaImages.Add(zspaceImageFileInfo);
				});
				// Sets the poster URI on the info object that is already in the collection, after
				// a Task.Yield inside the call.
				ZspaceMediaSimplifiedPage.UpdateZspaceMediaImageFileInfo(ZspaceCredentials, item, zspaceImageFileInfo);
			}
			// The column count depends on how many items there are (fewer items than columns, or
			// one or two items), so sizes are recalculated after the list changes.
			OnUpdateItemSizeByForce();
			Evtavo.Services.LogService.Log($"Page {this.PageLoadingSwiftCount} loaded. Reason:{reason}", $"{this.GetType()}", $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}", 163);
		}
        finally
        {
			// Runs on the early returns and on exceptions too, so a failed load does not block
			// later loads.
			IsPageLoading = false;
        }
		
	}

	public double ItemSizeWidth
	{
		get => imageWidth;
		set
		{
			if (imageWidth != value)
			{
				imageWidth = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeWidth)));
				// Changing the width also recalculates the height: width times the
				// ImageHeightWithText/ImageWidthWithText ratio plus 46 for the text rows. For
				// example, a width of 310 with a 3:2 ratio gives 465 + 46 = 511. Setting the
				// height alone leaves the width unchanged.
				ItemSizeHeight = imageWidth * (int)Resources["ImageHeightWithText"] / (int)Resources["ImageWidthWithText"] + 28 + 18;
			}
		}
	}

	public double ItemSizeHeight
	{
		get => imageHeight;
		set
		{
			if (imageHeight != value)
			{
				imageHeight = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
			}
		}
	}

	private void OnUpdateItemSize()
	{
		// If ActualWidth is still 0 before layout, even the forced call does nothing, because it
		// matches the reset value.
		if (lastActualWidth != this.ActualWidth)
		{
			this.lastActualWidth = this.ActualWidth;
			double actualWindowWidth = this.ActualWidth - (int)Resources["NavigationHeaderHeight"] - ((Thickness)Resources["NavigationXAMLMinWidth"]).Right - ((Thickness)Resources["NavigationXAMLMinWidth"]).Left;
			var fixMarginWidth = (int)Resources["ItemSizeWidthDefault"] + ((Thickness)Resources["ItemSizeMargin"]).Right + ((Thickness)Resources["ItemSizeMargin"]).Left;
			// The cast truncates, and Math.Max keeps at least one column so the later division by
			// countPerRow cannot divide by zero. For example, 900 of usable width with a 200 item
			// plus 10+10 margin gives fixMarginWidth 220 and 4 columns.
			int countPerRow = (int)Math.Max(actualWindowWidth / fixMarginWidth, 1);
			var allCount = this.ViewModel.ZspaceMediaImages.Count;
			this.OnUpdateItemSizeTo(allCount, countPerRow, fixMarginWidth, actualWindowWidth);
		}
	}

	private void OnUpdateItemSizeTo(int allCount, int countPerRow, double fixMarginWidth, double actualWidth)
	{
		//item number less than row item size if item number is greater than 0.
		if (countPerRow > allCount && allCount > 0)
		{
			countPerRow = allCount;
			// Continuing the example with 2 items and 4 columns: countPerRow becomes 2, and the
			// width becomes 220*3 = 660. After 2*20 of margins are taken off, each item gets 310
			// before the cap below.
			actualWidth = fixMarginWidth * (countPerRow + 1);	//Leave half of a item space at the right.
		}

		double actualWidthOfImage = actualWidth
		- countPerRow
		* (((Thickness)Resources["ItemSizeMargin"]).Right + ((Thickness)Resources["ItemSizeMargin"]).Left);
		ItemSizeWidth = actualWidthOfImage / countPerRow;
		// Only one or two items are capped at ItemSizeWidthDefaultMax; with three or more, the row
		// is already at least as wide as the page.
		if (allCount == 1 || allCount == 2)
		{
			if (ItemSizeWidth > (int)Resources["ItemSizeWidthDefaultMax"])
			{
				ItemSizeWidth = (int)Resources["ItemSizeWidthDefaultMax"];
			}
		}
	}

	private void OnUpdateItemSizeByForce()
	{
		//reset cached value
		this.lastActualWidth = 0;

		OnUpdateItemSize();
	}

	#region event handling
	private void MediaGridViewContainerContentChanging(ListViewBase sender, ContainerContentChangingEventArgs e)
	{
		//Async Mode
		//cancel image when ItemContainer had been used for new Item.
		if (e.InRecycleQueue)
		{
			// On recycling, the old thumbnail is removed so the reused container does not show the
			// previous item's picture.
			var itemOuterControl = (e.ItemContainer.ContentTemplateRoot as MediaGridViewItem);
			var itemImage = (itemOuterControl?.FindName("ThumbnailImage")) as Image;
			if (itemImage != null)
			{
				itemImage.Source = null;
			}
			if (itemImage.DataContext is Image dataContextImageFileInfo && dataContextImageFileInfo != null)
			{
				if(dataContextImageFileInfo.Source == null)
					dataContextImageFileInfo.Source = _defaultBitmapImage;
			}
		}
		// Only phase 0 registers the callback; ContainerContentChangingLoad then ignores every
		// phase except 1.
		if (e.Phase != 0)
		{
			// You can handle work in other phases here, including starting animations,
			// loading more de-emphasized content, or unregistering for this event
			return;
		}
		e.RegisterUpdateCallback(ContainerContentChangingLoad);
		e.Handled = true;
	}

	public void ItemImageExceptionRoutedEventHandler(object sender, ExceptionRoutedEventArgs e)
	{
		// The element's DataContext is tested as an Image; if it is one and has no source, it gets
		// the fallback bitmap.
		var dataContextImageFileInfo = ((sender as Image) as FrameworkElement).DataContext as Image;
		if (dataContextImageFileInfo != null || dataContextImageFileInfo != default)
		{
			if( dataContextImageFileInfo.Source == null)
				dataContextImageFileInfo.Source = _defaultBitmapImage;
		}
	}

	public void ItemImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
	{
		var image = sender as Image;
		if (image != null)
		{
			//清除旧的video预览资源。防止滑动加载新图片时，各种图片切换，资源残留，UESRCONTROL 重复构建问题。
			var dtString = image.DataContext as Image;
			if (dtString != null && dtString != default)
			{
				dtString.Source = null;
			}
			// Clearing Tag means both Tag-to-ImageName checks in ContainerContentChangingLoad fail
			// afterwards, so a later thumbnail result does not replace the opened image.
			image.Tag = null;
		}
	}
	#endregion

	private async void ContainerContentChangingLoad(ListViewBase sender, ContainerContentChangingEventArgs args)
	{
		if (args.Phase != 1)
		{
			return;
		}
		var itemOuterControl = (args.ItemContainer.ContentTemplateRoot as MediaGridViewItem);
		var itemImage = (itemOuterControl?.FindName("ThumbnailImage")) as Image;
		if (itemImage != null)
		{
			try
			{
				// The Tag is set to the caption text, and the later checks compare it with
				// ImageName, so a thumbnail appears only when the caption equals that name.
				if (args.Item is Evtavo.Helpers.ImageFileInfo imageFileInfo)
				{
					(itemImage as FrameworkElement).Tag = $"{((ReadOnlySpan<char>)itemOuterControl.Caption)}";
					//Save this order : 
					//1--Attach image into ImageFileInfo object member.
					//2--load the thumbnail.
					imageFileInfo.ImageObj = itemImage;
					var dataContextImageFileInfo = (itemImage as FrameworkElement).DataContext as Image;
					if (dataContextImageFileInfo != null || dataContextImageFileInfo != default)
					{
						if (dataContextImageFileInfo.Source == null)
						{
							dataContextImageFileInfo.Source = this._defaultBitmapImage;
						}
					}
					// Removing before adding keeps one subscription per handler when a recycled
					// container is loaded again.
					itemImage.ImageFailed -= ItemImageExceptionRoutedEventHandler;
					itemImage.ImageFailed += ItemImageExceptionRoutedEventHandler;

					itemImage.ImageOpened -= ItemImageOpenedRoutedEventHandler;
					itemImage.ImageOpened += ItemImageOpenedRoutedEventHandler;
					//Current Item object always updated before the image display.Because of the Asynics,  maybe delay a little time, then users will see the init default pictures usually.
					//The trick is update 'Source' property late, waiting for the BitmapImage object return.
					BitmapImage thumbnail = await imageFileInfo.GetImageThumbnailAsync((BitmapImage bitmapImage) =>
					{
						// The callback can run after the container has been reused for another
						// item; the Tag comparison drops results for an item the container no
						// longer shows.
						if (imageFileInfo.ImageObj.Tag != null)//safe check
						{
							if ((string)imageFileInfo.ImageObj.Tag != imageFileInfo.ImageName)
								return;
							imageFileInfo.ImageObj.Source = (BitmapImage)bitmapImage;
						}
					});
					// The returned thumbnail is shown only while the container still holds this item.
					if ((itemImage as FrameworkElement).Tag as string == imageFileInfo.ImageName)
						itemImage.Source = thumbnail;
				}
			}
			catch (Exception)
			{
				// Any failure while loading the thumbnail shows the fallback bitmap instead.
				itemImage.Source = this._defaultBitmapImage;
			}

		}
	}

	private async void OnZspaceMediaItemClicking(object sender, ItemClickEventArgs e)
	{
		//switch to the resources page design.
		//Go to next page with ResourceId.
		if (e.ClickedItem is ZspaceMediaImageFileInfo info)
		{
			// Must notify the page to refresh the list.
			GlobalSetting.Instance._bZspaceItemListPageResourceNeedRefresh = true;
			
			var users = await Evtavo.Helpers.NetDiskHelper.GetZspaceCredentialsAsync();
			var navPageName = info.ImageName;
			// With more than one Zspace account, the page title gets the account's user name
			// appended, for example "Movies" followed by "-" and the user name, so libraries with
			// the same name stay distinguishable.
			if (users != null && users.Count > 1)
			{
				navPageName = $"{info.ImageName}-{await NetDiskHelper.GetNetDiskUserName(NetDiskHelper.UserProfileKeys.ZSPACE_USER_NAME, info.Credential.user_id)}";
			}
			var navParam = new ZspaceItemViewModelRecord
			(
				navPageName,
				info.Credential,
				info.Item
			);
			// The refresh flag set above comes before this navigation, so the item list page
			// starts from a fresh list.
			ShellPage.ShellNavigateToPage(this, typeof(ZspaceItemListViewModel).FullName, navParam, false);
		}
		else
		{
			Evtavo.Services.LogService.Log(Resources_Local.ZspaceInvalidItemError, $"{this.GetType()}", $"{System.Reflection.MethodInfo.GetCurrentMethod().Name}", 175);
		}
	}


	/// <summary>
	/// Task.Yield lets the caller continue before the URL is built. ImageUri is set only when
	/// GetZspacePicUrl returns a non-empty string; otherwise the info object keeps its current
	/// image state.
	/// </summary>
	internal static async Task UpdateZspaceMediaImageFileInfo(Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES.Zspace_credentials zspaceCredentials, Evtavo.Helpers.EmbyRecord.Item item, Evtavo.Helpers.ZspaceMediaImageFileInfo tmpFileInfo)
	{

		//防止被UI线程锁定，
		await Task.Yield();
		// 更新文件封面图片
		var posterImageUrl = NetDiskHelper.ZspaceNetDisk.GetZspacePicUrl(zspaceCredentials, item, ImageType.Primary, ZSPACE_POSTER_IMAGE_WIDTH);
		if (!string.IsNullOrEmpty(posterImageUrl))
			tmpFileInfo.ImageUri = new Uri(posterImageUrl);
	}
}

/// <summary>Cache-key prefix of this page; the code does not show it.</summary>
internal static class ZspaceSettingsComboKeys
{
	public const string LATEST_MEDIA_ADDED_QUERY_USER_ID = "";
}

/// <summary>Log texts of this page; the code does not show them.</summary>
internal static class Resources_Local
{
	public const string ZspaceInvalidItemError = "";
}
