/*
 * Builds one home-page album section in the background and swaps its placeholder for a real Emby
 * section. LoadSectionAsync first resolves the album's credentials, then branches: with no item id
 * it fills a media-library list section, otherwise an item list section. Every change to
 * SectionPanelList or section images is queued on UIDispatcher through small context objects,
 * whose methods serve as dispatcher handlers. A TaskCompletionSource lets the background method
 * wait for the section created on the UI thread. Both branches stop early when the page's unloaded
 * flag is set or the placeholder has left the panel list.
 */
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml.Controls;
using Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
namespace Evtavo.Views;
public sealed partial class HomePage : Page, INotifyPropertyChanged
{
	private sealed partial class PlaceholderAlbumContext
	{
		internal async Task LoadSectionAsync()
		{
			LoadContext context = new LoadContext();
			context.Parent = this;
			// Hands control back to the caller before the credential lookup starts, so the caller
			// does not wait on any of the loading work.
			await Task.Yield();
			context.Credentials = await NetDiskHelper.GetEmbyCredentialAsync(Album.credential_id);
			if (context.Credentials == null)
			{
				LogService.Log(StringPool.GetString3439() + Album.credential_id);
				// With no credentials the placeholder is removed on the UI thread. The delegate is
				// cached in RemoveHandler, so repeated calls reuse one instance.
				UIDispatcher.TryEnqueue(RemoveHandler ??= new DispatcherQueueHandler(RemoveSectionFromPanel));
				return;
			}
			// The user-name lookup is started but not awaited here, so it overlaps with section
			// creation. Both branches await it later.
			Task<string> pendingNameTask = NetDiskHelper.GetNetDiskUserName(StringPool.GetString2018(), context.Credentials.user_id);
			context.ItemId = Album.item_id;
			// A null or empty item id selects the media-library branch.
			if (string.IsNullOrEmpty(context.ItemId))
			{
				AlbumLoadStep albumStep = new AlbumLoadStep();
				albumStep.Context = context;
				albumStep.Completion = new TaskCompletionSource<EmbyMediaListSectionViewModel>();
				// The section has to be created on the UI thread. The awaited task finishes when
				// that handler runs, and it is canceled if the page was unloaded or the
				// placeholder is gone.
				UIDispatcher.TryEnqueue(new DispatcherQueueHandler(albumStep.CreateMediaListSection));
				try
				{
					albumStep.Section = await albumStep.Completion.Task;
				}
				catch (TaskCanceledException)
				{
					return;
				}
				string userName = await pendingNameTask;
				// The user name is appended only when several Emby accounts exist. For example,
				// album "Movies" with user "bob" gives "Movies", the separator string, then "bob".
				albumStep.Title = Context.Owner.Owner.ViewModel._bMultipleEmbyAccount ? Album.album_name + StringPool.GetString1868() + userName : Album.album_name;
				UIDispatcher.TryEnqueue(new DispatcherQueueHandler(albumStep.ApplyTitle));
				EmbyRecord.MediaLibraryInfo mediaLibraryInfo = await NetDiskHelper.EmbyNetDisk.GetMediaLibraryList(albumStep.Context.Credentials, null, null, null, Context.Owner.IsLoading);
				// When the list or its Items is null, the section keeps its title but gets no
				// images.
				if (mediaLibraryInfo?.Items == null)
				{
					LogService.Log($"{StringPool.GetString2368()}{albumStep.Context.Credentials}");
					return;
				}
				mediaLibraryInfo.Items.RemoveAll(ItemFilters.Shared.IsFnosUnsupportedItem);
				foreach (EmbyRecord.Item item in mediaLibraryInfo.Items)
				{
					ImageContext imageContext = new ImageContext();
					imageContext.Parent = albumStep;
					imageContext.ImageInfo = new EmbyMediaImageFileInfo(item.Name, string.Empty, imageContext.Parent.Context.Credentials, item);
					// The card is queued before ImageUri is set, so it is added even when no
					// picture URL comes back.
					UIDispatcher.TryEnqueue(new DispatcherQueueHandler(imageContext.AddImage));
					string embyPicUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(imageContext.Parent.Context.Credentials, item, EmbyRecord.ImageType.Primary, NetDiskHelper.EmbyNetDisk.ImageCategoryMaxWidth, null);
					if (!string.IsNullOrEmpty(embyPicUrl))
					{
						imageContext.ImageInfo.ImageUri = new Uri(embyPicUrl);
					}
				}
				// TryEnqueue without a priority also uses Normal, so this refresh runs after every
				// AddImage queued above.
				UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(albumStep.RefreshCardWidth));
				return;
			}
			ItemListSectionContext itemSectionContext = new ItemListSectionContext();
			itemSectionContext.Context = context;
			itemSectionContext.Completion = new TaskCompletionSource<EmbyItemListSectionViewModel>();
			UIDispatcher.TryEnqueue(new DispatcherQueueHandler(itemSectionContext.CreateItemListSection));
			try
			{
				itemSectionContext.Section = await itemSectionContext.Completion.Task;
			}
			catch (TaskCanceledException)
			{
				return;
			}
			Task<EmbyRecord.EmbyVideoDetailInfo> videoDetailTask = NetDiskHelper.EmbyNetDisk.GetMediaItemDetailInfo(itemSectionContext.Context.Credentials, itemSectionContext.Context.ItemId, Context.Owner.IsLoading);
			// Waits for the name, the owner's config task and the detail together, so the Result
			// reads below do not block.
			await Task.WhenAll(pendingNameTask, Context.Owner.EmbyConfigTask, videoDetailTask);
			string itemUserName = pendingNameTask.Result;
			itemSectionContext.Title = Context.Owner.Owner.ViewModel._bMultipleEmbyAccount ? Album.album_name + StringPool.GetString1868() + itemUserName : Album.album_name;
			UIDispatcher.TryEnqueue(new DispatcherQueueHandler(itemSectionContext.ApplyTitle));
			EmbyRecord.EmbyVideoDetailInfo videoDetail = videoDetailTask.Result;
			if (videoDetail == null)
			{
				LogService.Log(StringPool.GetString3440() + itemSectionContext.Context.Credentials.user_id + StringPool.GetString3441() + itemSectionContext.Context.ItemId);
				return;
			}
			Dictionary<string, List<string>> excludes = Context.Owner.EmbyConfigTask.Result;
			// The section is dropped when the detail's Guid is listed under this user's id in the
			// config map. For example, with {"u1": ["g9"]}, user u1 and Guid g9, the section is
			// removed.
			if (!string.IsNullOrEmpty(videoDetail.Guid) && excludes.ContainsKey(itemSectionContext.Context.Credentials.user_id) && excludes[itemSectionContext.Context.Credentials.user_id].Contains(videoDetail.Guid))
			{
				UIDispatcher.TryEnqueue(new DispatcherQueueHandler(itemSectionContext.RemoveSection));
				return;
			}
			List<EmbyRecord.Item> items = await NetDiskHelper.EmbyNetDisk.GetMediaLibraryLatestItemList(itemSectionContext.Context.Credentials, itemSectionContext.Context.ItemId, 30, null, Context.Owner.IsLoading);
			// When the item list is null, the section is left with its title and no images.
			if (items == null)
			{
				LogService.Log(StringPool.GetString3442() + itemSectionContext.Context.Credentials.user_id + StringPool.GetString3441() + itemSectionContext.Context.ItemId);
				return;
			}
			foreach (EmbyRecord.Item item in items)
			{
				ItemImageContext imageContext = new ItemImageContext();
				imageContext.Parent = itemSectionContext;
				string embySubTitle = NetDiskHelper.EmbyNetDisk.GetEmbySubTitle(item);
				uint watchedDuration = 0u;
				uint totalDuration = 0u;
				// Both durations start at 0 and are filled by the helper before they go into the
				// file info.
				NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(in item, out watchedDuration, out totalDuration);
				NtHelperRecord.Base_File_Info fileInfo = new NtHelperRecord.Base_File_Info
				{
					drive_path_info = new NtHelperRecord.Drive_Path_Info
					{
						drive_type = StringPool.GetString2018()
					},
					watched_duration = watchedDuration,
					total_duration = totalDuration,
					id = item.Id
				};
				string name = item.Name;
				EmbyRelatedInfo relatedInfo = new EmbyRelatedInfo(imageContext.Parent.Context.Credentials, item, itemUserName, StringPool.GetString5(), StringPool.GetString5());
				// Uses the item's SeriesId when it has one, otherwise its own Id.
				imageContext.ImageInfo = new EmbyImageFileInfo(name, string.Empty, fileInfo, item.SeriesId ?? item.Id, NetDiskHelper.EmbyNetDisk.ToEmMediaType(item.Type), embySubTitle, name, itemUserName, relatedInfo, null, null);
				UIDispatcher.TryEnqueue(new DispatcherQueueHandler(imageContext.AddImage));
				string embyPicUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(imageContext.Parent.Context.Credentials, item, EmbyRecord.ImageType.Primary, NetDiskHelper.EmbyNetDisk.ImageCoverMaxWidth, null);
				if (!string.IsNullOrEmpty(embyPicUrl))
				{
					imageContext.ImageInfo.ImageUri = new Uri(embyPicUrl);
				}
			}
			// No width refresh is queued once the page is unloaded.
			if (!HomePage._bIsPageUnloaded)
			{
				UIDispatcher.TryEnqueue(DispatcherQueuePriority.Normal, new DispatcherQueueHandler(itemSectionContext.RefreshCardWidth));
			}
		}
	}

	/// <summary>
	/// Holds the data both branches share: resolved credentials, the album's item id and the
	/// placeholder context that started the load.
	/// </summary>
	private sealed class LoadContext
	{
		public NtHelperRecord.GetDriveAllTokens_RES.Emby_credentials Credentials;

		public string ItemId;

		public PlaceholderAlbumContext Parent;
	}

	/// <summary>
	/// Holds state for the media-list branch. Its methods run on the UI thread as dispatcher
	/// handlers.
	/// </summary>
	private sealed class AlbumLoadStep
	{
		public TaskCompletionSource<EmbyMediaListSectionViewModel> Completion;

		public HomeSectionViewModel Section;

		public string Title;

		public LoadContext Context;

		internal void CreateMediaListSection()
		{
			if (HomePage._bIsPageUnloaded)
			{
				Completion.TrySetCanceled();
				return;
			}
			// Finds the placeholder's current slot. A negative index means it has left the list,
			// and canceling makes the awaiting method return quietly.
			int index = Context.Parent.Context.Owner.Owner.ViewModel.SectionPanelList.IndexOf(Context.Parent.Section);
			if (index < 0)
			{
				Completion.SetCanceled();
				return;
			}
			EmbyMediaListSectionViewModel embyMediaListSectionViewModel = new EmbyMediaListSectionViewModel(Context.Parent.Album.album_name, Context.Credentials, Context.Parent.Index);
			// Replacing in place keeps the new section at the placeholder's position.
			Context.Parent.Context.Owner.Owner.ViewModel.SectionPanelList[index] = embyMediaListSectionViewModel;
			Completion.SetResult(embyMediaListSectionViewModel);
		}

		/// <summary>
		/// The cast is needed because Section is stored as the base section type.
		/// </summary>
		internal void ApplyTitle()
		{
			((EmbyMediaListSectionViewModel)Section).Title = Title;
		}

		internal void RefreshCardWidth()
		{
			// Skips the refresh once the page's refreshCancellation has been canceled. Otherwise
			// the refresh uses the page's current ActualWidth.
			if (!Context.Parent.Context.Owner.Owner.refreshCancellation.Token.IsCancellationRequested)
			{
				Section.ForceRefreshCardWidth(Context.Parent.Context.Owner.Owner.ActualWidth);
			}
		}
	}

	/// <summary>
	/// Carries one library card's info to the UI thread so AddImage can append it to the section.
	/// </summary>
	private sealed class ImageContext
	{
		public EmbyMediaImageFileInfo ImageInfo;

		public AlbumLoadStep Parent;

		internal void AddImage()
		{
			Parent.Section.Images.Add(ImageInfo);
		}
	}

	/// <summary>
	/// Holds state for the item-list branch. It has the same creation handshake as AlbumLoadStep,
	/// plus removal for excluded items.
	/// </summary>
	private sealed class ItemListSectionContext
	{
		public TaskCompletionSource<EmbyItemListSectionViewModel> Completion;

		public EmbyItemListSectionViewModel Section;

		public string Title;

		public LoadContext Context;

		internal void CreateItemListSection()
		{
			if (HomePage._bIsPageUnloaded)
			{
				Completion.TrySetCanceled();
				return;
			}
			// The section replaces the placeholder at the same index. A negative index cancels the
			// wait, as in the media-list branch.
			int index = Context.Parent.Context.Owner.Owner.ViewModel.SectionPanelList.IndexOf(Context.Parent.Section);
			if (index < 0)
			{
				Completion.SetCanceled();
				return;
			}
			EmbyItemListSectionViewModel embyItemListSectionViewModel = new EmbyItemListSectionViewModel(Context.Parent.Album.album_name, Context.Credentials, Context.ItemId, Context.Parent.Index);
			Context.Parent.Context.Owner.Owner.ViewModel.SectionPanelList[index] = embyItemListSectionViewModel;
			Completion.SetResult(embyItemListSectionViewModel);
		}

		internal void ApplyTitle()
		{
			Section.Title = Title;
		}

		/// <summary>
		/// Removes the section that already replaced the placeholder, since the placeholder itself
		/// is no longer in the list.
		/// </summary>
		internal void RemoveSection()
		{
			Context.Parent.Context.Owner.Owner.ViewModel.SectionPanelList.Remove(Section);
		}

		internal void RefreshCardWidth()
		{
			if (!Context.Parent.Context.Owner.Owner.refreshCancellation.Token.IsCancellationRequested)
			{
				Section.ForceRefreshCardWidth(Context.Parent.Context.Owner.Owner.ActualWidth);
			}
		}
	}

	/// <summary>
	/// Carries one item card's info to the UI thread so AddImage can append it to the item section.
	/// </summary>
	private sealed class ItemImageContext
	{
		public EmbyImageFileInfo ImageInfo;

		public ItemListSectionContext Parent;

		internal void AddImage()
		{
			Parent.Section.Images.Add(ImageInfo);
		}
	}

	private sealed partial class AsyncStates
	{
		/// <summary>
		/// The album record this state was created for.
		/// </summary>
		public NtHelperRecord.Query_AlbumsList_RES.AlbumInfo AlbumInfo;

		public PlaceholderSectionViewModel PlaceholderSection;

		public int Index;

		public AlbumNavigationContext Owner;

		/// <summary>
		/// A stored dispatcher delegate, kept so it can be queued without building a new one.
		/// </summary>
		public DispatcherQueueHandler Handler;

		internal void RemoveSection()
		{
			// Removes the placeholder itself, unlike ItemListSectionContext.RemoveSection, which
			// removes the built section.
			Owner.Owner.Owner.ViewModel.SectionPanelList.Remove(PlaceholderSection);
		}
	}
}
