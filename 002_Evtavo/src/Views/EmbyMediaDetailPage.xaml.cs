/*
 * Shows the sub-libraries of one Emby media library as rows of poster cards and lets the user open
 * a whole row or a single item. On navigation it reads the passed record, fetches up to 30 latest
 * items for each sub-library, turns them into image entries and adds only the rows whose list is
 * non-empty to ViewModel.EmbyItemList. Card size is shared by all rows: it is derived from the
 * page width and several int and Thickness resources, and it is published through ItemSizeWidth
 * and ItemSizeHeight with PropertyChanged so the XAML bindings resize. Grid containers load images
 * in phases: phase 0 registers a callback, and phase 1 sets a placeholder and fetches the
 * thumbnail. The card caption is stored in the Image's Tag so a late thumbnail is applied only if
 * the control still shows the same item. Clicks navigate to the item list page or the video detail
 * page.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.Services;
using Evtavo.ViewModels;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Sentry;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Notifications;
using DriveType = Evtavo.DriveType;

namespace Evtavo.Views
{
    public sealed partial class EmbyMediaDetailPage : Page, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Last page width used for card sizing. Setting it to 0 makes the next resize check
        /// recompute, unless ActualWidth is also 0.
        /// </summary>
        private double EmbyItemCardListOldActualWidth = 0;
        private double _itemSizeWidth;
        public double ItemSizeWidth
        {
            get => _itemSizeWidth;
            set
            {
                if (_itemSizeWidth != value)
                {
                    // The width is clamped to the CardViewMaxWidth resource. The change check
                    // above compares the unclamped value.
                    _itemSizeWidth = value < ((int)this.Resources[strings.CardViewMaxWidth]) ? value : (int)this.Resources[strings.CardViewMaxWidth];

                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strings.ItemSizeWidth));
                    // Height grows with width only in its ratio part. With CardViewWidth 200,
                    // CardViewHeight 340 and ratio 300, a width of 200 gives 200*300/200 + 340 -
                    // 300 = 340, so the base width yields the base height. The remaining 40 stays
                    // fixed however wide the card gets.
                    ItemSizeHeight = _itemSizeWidth * (int)this.Resources[strings.CardViewHeightRatio] / (int)this.Resources[strings.CardViewWidth]
                                     + (int)this.Resources[strings.CardViewHeight] - (int)this.Resources[strings.CardViewHeightRatio];
                }
            }
        }

        private double _itemSizeHeight;
        public double ItemSizeHeight
        {
            get => _itemSizeHeight;
            set
            {
                if (_itemSizeHeight != value)
                {

                    _itemSizeHeight = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strings.ItemSizeHeight));
                }
            }
        }

        /// <summary>
        /// Loading placeholder read from the app directory. It is shown while a thumbnail is
        /// pending, when loading fails, and when an exception is caught.
        /// </summary>
        private BitmapImage? DefaultPicUnloadedObject_BitmapImage = new(new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, strings.LoadingPic_Time))); //本地资源
        /// <summary>
        /// Picture used for items whose IsShouldEnterDetail is false, instead of fetching a
        /// thumbnail.
        /// </summary>
        private readonly BitmapImage? _fallbackBitmapImage = new(new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, strings.Pic64))); //本地资源
        public EmbyMediaDetailViewModel ViewModel { get; }
        public EmbyMediaDetailPage()
        {
            ViewModel = App.GetService<EmbyMediaDetailViewModel>();

            InitializeComponent();

            EmbyItemCardListOldActualWidth = 0;
            // The backing fields are set directly, so the initial size skips the max-width clamp
            // and raises no PropertyChanged. This runs after InitializeComponent because the sizes
            // come from the page's XAML resources.
            _itemSizeWidth = (int)this.Resources[strings.CardViewWidth];
            _itemSizeHeight = (int)this.Resources[strings.CardViewHeight];

        }

        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // When another page has raised the flag, the rows are dropped and rebuilt. Otherwise
            // the rows built below are appended to whatever the list already holds.
            if (GlobalSetting.Instance._bEmbyMediaDetailPageResourceNeedRefresh)
            {
                GlobalSetting.Instance._bEmbyMediaDetailPageResourceNeedRefresh = false;

                ViewModel.EmbyItemList.Clear();
            }


            if (e.Parameter is EmbyMediaViewModelRecord embyMediaRecord)
            {
                Evtavo.Behaviors.NavigationViewHeaderBehavior.SetHeaderContext(this, embyMediaRecord.Name);
                // The user name is fetched once per record. It is appended to every row title
                // after four spaces and passed into every image entry.
                string username = await NetDiskHelper.GetNetDiskUserName(DriveType.Emby, embyMediaRecord.EmbyCredentials.user_id);

                foreach (var embyItemRaw in embyMediaRecord.Item.Items)
                {
                    EmbyItemViewModelRecord embyItemRecord = new(embyItemRaw.Name + "    " + username, embyMediaRecord.EmbyCredentials, embyItemRaw);
                    EmbyItemViewModel embyItemViewModel = new(embyItemRecord);
                    // Sub-libraries are fetched one after another, each awaited in turn. A null or
                    // empty result is only logged, and that row is never added.
                    var latestList = await NetDiskHelper.EmbyNetDisk.GetMediaLibraryLatestItemList(embyMediaRecord.EmbyCredentials, embyItemRaw.Id, limit: 30);//其它媒体库类型使用的接口都不一样
                    if (latestList == null)
                    {
                        LogService.Log($"【EmbyMediaDetailPage->OnNavigatedTo】：此Media【{embyMediaRecord.EmbyCredentials}】的子媒体【{embyItemRaw.Id}");
                    }
                    else if (latestList.Count == 0)
                    {
                        LogService.Log($"【EmbyMediaDetailPage->OnNavigatedTo】：此Media【{embyMediaRecord.EmbyCredentials}】的子媒体【{embyItemRaw.Id}");
                    }
                    else
                    {
                        // The row is added before its images exist. EmbyImages is assigned once
                        // the loop below has built the whole collection.
                        ViewModel.EmbyItemList.Add(embyItemViewModel);

                        ObservableCollection<ImageFileInfo> embyImages = [];
                        foreach (var latest in latestList)
                        {
                            // Requests the Primary image URL with the size argument 342.
                            var imageUrl = NetDiskHelper.EmbyNetDisk.GetEmbyPicUrl(embyMediaRecord.EmbyCredentials, latest, EmbyRecord.ImageType.Primary, 342);
                            var embySubTitle = NetDiskHelper.EmbyNetDisk.GetEmbySubTitle(latest);
                            NetDiskHelper.EmbyNetDisk.GetEmbyVideoDuration(latest, out var upSec, out var totalSec);
                            // Carries the watched and total seconds read from the item, so a card
                            // can show playback progress.
                            NtHelperRecord.Base_File_Info _baseFileInfo = new()
                            {
                                drive_path_info = new NtHelperRecord.Drive_Path_Info() { drive_type = DriveType.Emby },
                                watched_duration = upSec,
                                total_duration = totalSec,
                                id = latest.Id,
                            };
                            var ImageName = latest.Name;
                            EmbyRelatedInfo embyRelatedInfo = new(embyMediaRecord.EmbyCredentials, latest, username);
                            EmbyImageFileInfo embyImageFiveInfo = new(imageTitle: ImageName,
                                                 imageUri: imageUrl,
                                                 baseFileInfo: _baseFileInfo,
                                                 tmdbId: latest.SeriesId ?? latest.Id,
                                                 mediaType: NetDiskHelper.EmbyNetDisk.ToEmMediaType(latest.Type),
                                                 embySubtitle: embySubTitle,
                                                 playterTitle: ImageName,
                                                 embyUserName: username,
                                                 embyRelatedInfo: embyRelatedInfo);
                            embyImages.Add(embyImageFiveInfo);
                        }

                        embyItemViewModel.EmbyImages = embyImages;
                        // Resets the cached width first, so the new row is sized even when the
                        // page width has not changed.
                        ForceRefreshEmbyGridViewCardWidth(embyItemViewModel);

                        embyItemViewModel = default;
                    }
                }

                username = default!;
                embyMediaRecord = default!;
            }

            // Because of the awaits above, the base call runs only after every row has been
            // loaded.
            base.OnNavigatedTo(e);
        }
        private void EmbyGridViewHyperlinkButton_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            ImageAnimationWithPointerEvent(sender, e, 13);
        }
        private void EmbyGridViewHyperlinkButton_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            ImageAnimationWithPointerEvent(sender, e, 0);
        }

        /// <summary>
        /// Animates the X of the button's ImageMoveDownTranslateTransform from its current value to
        /// the target, which is 13 on enter and 0 on exit. Starting from the current X keeps the
        /// motion continuous when the pointer leaves mid-animation. If the first storyboard child
        /// is not a DoubleAnimation, the storyboard still begins with its own values.
        /// </summary>
        private void ImageAnimationWithPointerEvent(object sender, PointerRoutedEventArgs e, int AxisXTranslateTarget)//13
        {
            if (sender is HyperlinkButton hyperlinkButton)
            {
                if (hyperlinkButton.Resources.ContainsKey(strings.BlurImageMoveDown))
                {
                    if (hyperlinkButton.Resources[strings.BlurImageMoveDown] is Storyboard storyboard)
                    {
                        if (storyboard.Children[0] is DoubleAnimation animation)
                        {
                            var storyboardResources = hyperlinkButton.FindName(strings.ImageMoveDownTranslateTransform) as TranslateTransform;
                            animation.From = storyboardResources.X;
                            animation.To = AxisXTranslateTarget;
                        }
                        storyboard.Begin();

                    }
                }
            }
        }
        /// <summary>
        /// Always recomputes the card size for the given row, whatever the cached width.
        /// </summary>
        public void ForceRefreshEmbyGridViewCardWidth(EmbyItemViewModel embyViewModel)
        {
            EmbyItemCardListOldActualWidth = 0;
            RefreshEmbyGridViewCardWidthIfResized(embyViewModel);
        }
        /// <summary>
        /// Recomputes only when ActualWidth differs from the cached width. A null row means every
        /// row is resized.
        /// </summary>
        private void RefreshEmbyGridViewCardWidthIfResized(EmbyItemViewModel? embyViewModel)
        {
            if (EmbyItemCardListOldActualWidth != this.ActualWidth)
            {
                EmbyItemCardListOldActualWidth = this.ActualWidth;

                // Usable width: page width minus LeftMenuWidth and minus the left and right parts
                // of the FilmsToRightMenu thickness.
                var WidthWithoutRightMenu = this.ActualWidth - (int)this.Resources[strings.LeftMenuWidth]
                                             - ((Thickness)this.Resources[strings.FilmsToRightMenu]).Right - ((Thickness)this.Resources[strings.FilmsToRightMenu]).Left;
                // Space one card takes: CardViewWidth plus the left and right CardsMargin.
                var item_displayed_width = (int)this.Resources[strings.CardViewWidth] + ((Thickness)this.Resources[strings.CardsMargin]).Right + ((Thickness)this.Resources[strings.CardsMargin]).Left;
                // Columns per row, truncated and at least 1. For example, 1000 usable / 220 per
                // card gives 4.54, so 4.
                int ItemCounts = (int)Math.Max(WidthWithoutRightMenu / item_displayed_width, 1);

                if (embyViewModel == null)// 初始化时，还没有colleciton的数据
                {
                    foreach (var Child_item in ViewModel.EmbyItemList)
                    {
                        // ItemSizeWidth is one property for the whole page, so each row overwrites
                        // it and the last row's result is the one that stays.
                        int ImageDisplayCount = Child_item.DetermineEmbyImagesDisplayCount(ItemCounts);
                        RefreshEmbyGridViewCardWidth(ImageDisplayCount, ItemCounts, item_displayed_width, WidthWithoutRightMenu);
                    }
                }
                else//选择上传视频内容时需要刷新
                {
                    var embyImageDisplayCount = embyViewModel.DetermineEmbyImagesDisplayCount(ItemCounts);
                    RefreshEmbyGridViewCardWidth(embyImageDisplayCount, ItemCounts, item_displayed_width, WidthWithoutRightMenu);
                }
            }
        }
        /// <summary>
        /// Sets ItemSizeWidth to fill the usable width with the given number of columns. When a row
        /// has fewer images than columns, the width becomes (count + 1) card slots so the few cards
        /// are not stretched. With 4 columns, 2 images, 220 per slot and 20 of margin per card: 660
        /// - 40 = 620, and 620 / 2 = 310 before the max-width clamp. A count of 0 keeps the full
        /// column count.
        /// </summary>
        private void RefreshEmbyGridViewCardWidth(int CollectionCount, int displayed, double item_displayed_width, double WidthWithoutRightMenu)
        {
            if (displayed > CollectionCount && CollectionCount > 0)
            {
                displayed = CollectionCount;
                WidthWithoutRightMenu = item_displayed_width * (displayed + 1);
            }

            var widthWithoutMargin = WidthWithoutRightMenu - (displayed * (((Thickness)this.Resources[strings.CardsMargin]).Right + ((Thickness)this.Resources[strings.CardsMargin]).Left));
            // displayed is at least 1 here: either the column count (floored at 1) or a positive
            // image count.
            ItemSizeWidth = widthWithoutMargin / displayed;
        }

        private void EmbyGridView_ContainerContentChanging(Microsoft.UI.Xaml.Controls.ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            // A recycled container's image source is cleared so its bitmap can be released. If the
            // DataContext is an Image with no source, it gets the loading placeholder.
            if (args.InRecycleQueue)//清理控件资源
            {
                var gridViewItem = ((args.ItemContainer as GridViewItem).ContentTemplateRoot as FilmGridViewItem);
                var gridViewImageControl = gridViewItem?.FindName(strings.GridViewImage) as Image;
                if (gridViewImageControl != null)
                {
                    gridViewImageControl.Source = default;//释放资源
                }
                if (gridViewImageControl?.DataContext is Image image && image != null)
                {
                    if (image.Source == null)
                    {
                        image.Source = DefaultPicUnloadedObject_BitmapImage;
                    }
                }
            }

            // Phase 0 only registers DataTemplateImage_Loading. Marking the event handled lets the
            // list call that callback in a later phase, and the callback acts only at phase 1.
            if (args.Phase == 0)
            {
                args.RegisterUpdateCallback(DataTemplateImage_Loading);
                args.Handled = true;
            }
        }

        /// <summary>
        /// On a failed load, an Image DataContext with no source gets the loading placeholder.
        /// </summary>
        private void ItemGridView_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            if ((sender as Image).DataContext is Image image && image != null)
            {
                if (image.Source == null)
                {
                    image.Source = DefaultPicUnloadedObject_BitmapImage;
                }
            }
        }
        /// <summary>
        /// Once the real picture opens, any Image held as DataContext is released. Clearing Tag
        /// makes later DecodePixelhHandler calls for this control return without changing it.
        /// </summary>
        private void DataTemplateImage_ImageOpened(object sender, RoutedEventArgs e)//释放相关资源
        {
            if (sender is Image embyGridViewItemImageControl)
            {
                Image previous_MyImage = embyGridViewItemImageControl.DataContext as Image;
                if ((previous_MyImage) != null)
                {
                    previous_MyImage.Source = default;//释放资源
                }
                embyGridViewItemImageControl.Tag = default;
            }
        }
        private async void DataTemplateImage_Loading(Microsoft.UI.Xaml.Controls.ListViewBase sender, Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.Phase != 1) return;

            Evtavo.Controls.FilmGridViewItem embyGridViewItem = (args.ItemContainer as GridViewItem).ContentTemplateRoot as Evtavo.Controls.FilmGridViewItem;
            Image? embyGridViewItemImageControl = embyGridViewItem?.FindName(strings.GridViewImage) as Image;
            if (embyGridViewItemImageControl == null) return;
            if (args.Item is not EmbyImageFileInfo embyImageInfo) return;

            // Placeholder choice: the fallback picture when IsShouldEnterDetail is false,
            // otherwise the loading picture (also when EmbyRelatedInfo is null).
            var BitmapImageObject = embyImageInfo.EmbyRelatedInfo?.Item.IsShouldEnterDetail == false ? _fallbackBitmapImage : DefaultPicUnloadedObject_BitmapImage;
            // The Tag holds a copy of the card's caption. DecodePixelhHandler compares it with the
            // item's Name to tell whether the container still shows this item.
            embyGridViewItemImageControl.Tag = new string(embyGridViewItem.Caption); //将图片所属的媒体Name与标签的caption绑定
            embyImageInfo.ImageObj = embyGridViewItemImageControl;
            try
            {
                if (embyGridViewItemImageControl.DataContext is Image dataContextImage && dataContextImage != null)
                {
                    if (dataContextImage.Source == null)
                    {
                        dataContextImage.Source = BitmapImageObject;
                    }
                }

                // Removing before adding keeps one subscription per handler when a container is
                // reused many times.
                embyGridViewItemImageControl.ImageFailed -= ItemGridView_ImageFailed;
                embyGridViewItemImageControl.ImageFailed += ItemGridView_ImageFailed;
                embyGridViewItemImageControl.ImageOpened -= DataTemplateImage_ImageOpened;
                embyGridViewItemImageControl.ImageOpened += DataTemplateImage_ImageOpened;
                // A thumbnail is fetched only for items that can enter detail or whose type is
                // Video; every other item gets the fallback picture.
                if (embyImageInfo.EmbyRelatedInfo?.Item.IsShouldEnterDetail == true
                    || embyImageInfo.EmbyRelatedInfo?.Item.Type == strings.Video)
                {
                    var myImage = embyGridViewItemImageControl;
                    var newImage = await embyImageInfo.GetImageThumbnailAsync(DecodePixelhHandler);
                    // Callback handed to GetImageThumbnailAsync. It sets the bitmap only while the
                    // control's Tag still equals this item's Name, so a container recycled for
                    // another item keeps its own picture.
                    void DecodePixelhHandler(BitmapImage bitmap)
                    {
                        if (embyImageInfo.ImageObj.Tag == null) return;
                        if ((string)embyImageInfo.ImageObj.Tag != embyImageInfo.EmbyRelatedInfo.Item.Name) return;
                        embyImageInfo.ImageObj.Source = bitmap;
                    }
                    // The awaited result goes to the control captured before the await.
                    myImage.Source = newImage;
                }
                else
                {
                    embyGridViewItemImageControl.Source = _fallbackBitmapImage;
                }
            }
            catch (Exception)
            {
                // Any exception while setting up or fetching leaves the loading placeholder in
                // place.
                embyGridViewItemImageControl.Source = DefaultPicUnloadedObject_BitmapImage;
            }
        }
        #region xaml_refresh_dynamic_control

        /// <summary>
        /// Passes null so every row is resized, but only when the page width has changed since the
        /// last computation.
        /// </summary>
        private void EmbyItemList_SizeChanged()
        {
            RefreshEmbyGridViewCardWidthIfResized(null);
        }
        #endregion
        #region small events facility functions

        private void EmbyGridViewHyperLinkButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is HyperlinkButton hyperlinkButton)
            {
                if (hyperlinkButton.DataContext is EmbyItemViewModel embyVideoItemViewModel)
                {
                    // Raises the flag so the item list page clears and rebuilds its content for
                    // this row. The hover animation is then reset because the page is being left.
                    GlobalSetting.Instance._bEmbyItemListPageResourceNeedRefresh = true;
                    ShellPage.ShellNavigateToPage(this, typeof(EmbyItemListViewModel).FullName!, embyVideoItemViewModel.EmbyItemViewModelRecord, false);
                    EmbyGridViewHyperlinkButton_PointerExited(sender, default);
                }
            }
        }
        private void Emby_EmbyImagesDisplayGridView_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clicks on anything other than ImageFileInfo are logged and ignored. An ImageFileInfo
            // that is not an EmbyImageFileInfo fails the cast below and does not navigate.
            if (e.ClickedItem is not ImageFileInfo)
            {
                LogService.Log("点击的不是ImageFileInfo");
                return;
            }
            EmbyImageFileInfo clickedItem = e.ClickedItem as EmbyImageFileInfo;

            if (clickedItem != null)
            {
                ShellPage.ShellNavigateToPage(this, typeof(EmbyVideoDetailViewModel).FullName!, clickedItem, false);
            }
        }
        #endregion
    }
}
