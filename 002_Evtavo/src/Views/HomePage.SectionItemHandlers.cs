#pragma warning disable 1591

namespace Evtavo.Views
{
    public sealed partial class HomePage : global::Microsoft.UI.Xaml.Controls.Page
    {
        /// <summary>
        /// Emby film grid. When a container enters the recycle queue, its poster and source icon
        /// are cleared so a reused container never shows the previous film's images. In phase 0,
        /// rendering is handed to OnEmbyFilmContainerChangingAsync.
        /// </summary>
        private void EmbyItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var filmItem = args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.FilmGridViewItem;
                // Both FindName lookups use names from StringPool. If the template root is not a
                // FilmGridViewItem, every step below is skipped.
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                // This only acts when the cover's DataContext is itself an Image, and only when
                // that Image is empty, so a poster already set is never replaced by the
                // placeholder.
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.embyImagePlaceholder;
                }
                // The source icon is hidden as well as cleared. It stays collapsed unless the new
                // item's update shows it again.
                var sourceIcon = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetSourceIconName());
                if (sourceIcon is not null)
                {
                    sourceIcon.Source = null;
                    sourceIcon.Visibility = global::Microsoft.UI.Xaml.Visibility.Collapsed;
                }
            }
            // Marking phase 0 handled stops the default rendering. The registered callback then
            // fills the container in the later phases, which keeps scrolling responsive.
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnEmbyFilmContainerChangingAsync);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when an Emby poster fails to load. The placeholder is set only where no source is
        /// present.
        /// </summary>
        public void EmbyItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = embyImagePlaceholder;
            }
        }

        /// <summary>
        /// Opens the simplified media page for the Emby section bound to the clicked link. Senders
        /// of any other type, or with another DataContext, are ignored.
        /// </summary>
        private void EmbyMoreButtonClick(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (sender is global::Microsoft.UI.Xaml.Controls.HyperlinkButton button
                && button.DataContext is global::Evtavo.ViewModels.EmbyMediaListSectionViewModel section)
            {
                // This flag is set before navigating so the target page reloads instead of keeping
                // its earlier items.
                GlobalSetting.Instance._bEmbyMediaSimplifiedPageResourceNeedRefresh = true;
                var record = new global::Evtavo.Helpers.EmbyMediaViewModelRecord(section.Title, section.EmbyCredential, new global::Evtavo.Helpers.EmbyRecord.MediaLibraryInfo());
                ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.EmbyMediaSimplifiedViewModel).FullName, record, false);
                // The pointer-exited event may not be raised once the page navigates away, so the
                // link's hover state is reset by hand.
                OnHyperlinkPointerExited(sender, null);
            }
        }

        /// <summary>
        /// Same recycling as the Emby film grid, but with the Emby media placeholder and no source
        /// icon.
        /// </summary>
        private void EmbyMediaItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)(args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.MediaGridViewItem)?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.embyMediaImagePlaceholder;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnEmbyMediaContainerChangingAsync);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when an Emby media thumbnail fails to load. An image that already has a source is
        /// left as it is.
        /// </summary>
        public void EmbyMediaItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = embyMediaImagePlaceholder;
            }
        }

        /// <summary>
        /// A clicked item that is not an ImageFileInfo is logged and ignored. An ImageFileInfo that
        /// is not a FnosImageFileInfo is ignored without a log.
        /// </summary>
        private void FnosImageItemClick(object sender, global::Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (!(e.ClickedItem is global::Evtavo.Helpers.ImageFileInfo))
            {
                global::Evtavo.Services.LogService.Log(global::Resources.StringPool.GetLogTag(), global::Resources.StringPool.GetFnosInvalidItemMessage(), global::Resources.StringPool.GetFnosClickMethodName(), 62);
                return;
            }
            if (e.ClickedItem is global::Evtavo.Helpers.FnosImageFileInfo info)
            {
                ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.FnosVideoDetailViewModel).FullName, info, false);
            }
        }

        /// <summary>
        /// Fnos film grid, recycled the same way as the Emby one, but with the Fnos placeholder and
        /// OnFnosFilmContainerChangingAsync.
        /// </summary>
        private void FnosItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var filmItem = args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.FilmGridViewItem;
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.fnosImagePlaceholder;
                }
                var sourceIcon = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetSourceIconName());
                if (sourceIcon is not null)
                {
                    sourceIcon.Source = null;
                    sourceIcon.Visibility = global::Microsoft.UI.Xaml.Visibility.Collapsed;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnFnosFilmContainerChangingAsync);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when a Fnos poster fails to load. The placeholder fills only an empty source.
        /// </summary>
        public void FnosItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = fnosImagePlaceholder;
            }
        }

        /// <summary>
        /// Opens the simplified media page for the bound Fnos section, in the same order as the
        /// Emby link.
        /// </summary>
        private void FnosMoreButtonClick(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (sender is global::Microsoft.UI.Xaml.Controls.HyperlinkButton button
                && button.DataContext is global::Evtavo.ViewModels.FnosMediaListSectionViewModel section)
            {
                GlobalSetting.Instance._bFnosMediaSimplifiedPageResourceNeedRefresh = true;
                // The Fnos record reuses EmbyRecord.MediaLibraryInfo, passed empty as it is for
                // Emby and Jellyfin.
                var record = new global::Evtavo.Helpers.FnosMediaViewModelRecord(section.Title, section.FnosCredential, new global::Evtavo.Helpers.EmbyRecord.MediaLibraryInfo());
                ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.FnosMediaSimplifiedViewModel).FullName, record, false);
                OnHyperlinkPointerExited(sender, null);
            }
        }

        /// <summary>
        /// Fnos media grid, recycled with the Fnos media placeholder and no source icon.
        /// </summary>
        private void FnosMediaItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)(args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.MediaGridViewItem)?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.fnosMediaImagePlaceholder;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnFnosMediaContainerChangingAsync);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when a Fnos media thumbnail fails to load. The placeholder fills only an empty
        /// source.
        /// </summary>
        public void FnosMediaItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = fnosMediaImagePlaceholder;
            }
        }

        /// <summary>
        /// Jellyfin film grid, recycled like the Emby film grid but with the Jellyfin placeholder.
        /// </summary>
        private void JellyfinItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var filmItem = args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.FilmGridViewItem;
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.jellyfinImagePlaceholder;
                }
                var sourceIcon = (global::Microsoft.UI.Xaml.Controls.Image)filmItem?.FindName(global::Resources.StringPool.GetSourceIconName());
                if (sourceIcon is not null)
                {
                    sourceIcon.Source = null;
                    sourceIcon.Visibility = global::Microsoft.UI.Xaml.Visibility.Collapsed;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnJellyfinFilmContainerChangingAsync);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when a Jellyfin poster fails to load. The placeholder fills only an empty source.
        /// </summary>
        public void JellyfinItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = jellyfinImagePlaceholder;
            }
        }

        /// <summary>
        /// Opens the simplified media page for the bound Jellyfin section. The refresh flag is set
        /// first so that page reloads.
        /// </summary>
        private void JellyfinMoreButtonClick(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (sender is global::Microsoft.UI.Xaml.Controls.HyperlinkButton button
                && button.DataContext is global::Evtavo.ViewModels.JellyfinMediaListSectionViewModel section)
            {
                GlobalSetting.Instance._bJellyfinMediaSimplifiedPageResourceNeedRefresh = true;
                var record = new global::Evtavo.Helpers.JellyfinMediaViewModelRecord(section.Title, section.JellyfinCredential, new global::Evtavo.Helpers.EmbyRecord.MediaLibraryInfo());
                ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.JellyfinMediaSimplifiedViewModel).FullName, record, false);
                OnHyperlinkPointerExited(sender, null);
            }
        }

        /// <summary>
        /// Jellyfin media grid, recycled with the Jellyfin media placeholder and no source icon.
        /// </summary>
        private void JellyfinMediaItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var coverImage = (global::Microsoft.UI.Xaml.Controls.Image)(args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.MediaGridViewItem)?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (coverImage is not null)
                {
                    coverImage.Source = null;
                }
                if (coverImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.jellyfinMediaImagePlaceholder;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnJellyfinMediaStackPanelContainerContentChanging);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when a Jellyfin media thumbnail fails to load. The placeholder fills only an empty
        /// source.
        /// </summary>
        public void JellyfinMediaItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = jellyfinMediaImagePlaceholder;
            }
        }

        /// <summary>
        /// Both the getter and the setter pass straight through to lastSectionIndex, with no range
        /// check and no change notification.
        /// </summary>
        public int _RecentItemOnlyShowNum {
            get => lastSectionIndex;
            set
            {
                lastSectionIndex = value;
            }
        }

        /// <summary>
        /// Opens the full recent-play list inside the secondary page, with a null parameter. The
        /// refresh flag makes that list reload.
        /// </summary>
        private void RecentPlayMoreButtonClick(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            GlobalSetting.Instance._bRecentPageResourceNeedRefresh = true;
            ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.SecondaryViewModel).FullName, new SecondaryParam(typeof(global::Evtavo.ViewModels.RecentPlayViewModel).FullName, null), false);
            OnHyperlinkPointerExited(sender, null);
        }

        /// <summary>
        /// Recent-play grid. A recycled thumbnail is cleared, and an empty Image DataContext gets
        /// bannerImage as its placeholder.
        /// </summary>
        private void RecentPlayItemContainerChanging(global::Microsoft.UI.Xaml.Controls.ListViewBase sender, global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
        {
            if (args.InRecycleQueue)
            {
                var thumbImage = (global::Microsoft.UI.Xaml.Controls.Image)(args.ItemContainer.ContentTemplateRoot as global::Evtavo.Controls.RecentPlayGridViewItem)?.FindName(global::Resources.StringPool.GetCoverImageName());
                if (thumbImage is not null)
                {
                    thumbImage.Source = null;
                }
                if (thumbImage?.DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                    && img.Source is null)
                {
                    img.Source = this.bannerImage;
                }
            }
            if (args.Phase == 0) {
                args.RegisterUpdateCallback(OnRecentPlayStackPanelContainerContentChanging);
                args.Handled = true;
            }
        }

        /// <summary>
        /// Runs when a recent-play thumbnail fails to load. bannerImage fills only an empty source.
        /// </summary>
        public void RecentPlayItemImageExceptionRoutedEventHandler(object sender, global::Microsoft.UI.Xaml.ExceptionRoutedEventArgs e)
        {
            if (((global::Microsoft.UI.Xaml.Controls.Image)sender).DataContext is global::Microsoft.UI.Xaml.Controls.Image img
                && img is not null
                && img.Source is null)
            {
                img.Source = bannerImage;
            }
        }

        /// <summary>
        /// Same rule as the Fnos click: non-ImageFileInfo items are logged, and only a
        /// ZspaceImageFileInfo opens the detail page.
        /// </summary>
        private void ZspaceImageItemClick(object sender, global::Microsoft.UI.Xaml.Controls.ItemClickEventArgs e)
        {
            if (!(e.ClickedItem is global::Evtavo.Helpers.ImageFileInfo))
            {
                global::Evtavo.Services.LogService.Log(global::Resources.StringPool.GetLogTag(), global::Resources.StringPool.GetZspaceInvalidItemMessage(), global::Resources.StringPool.GetZspaceClickMethodName(), 62);
                return;
            }
            if (e.ClickedItem is global::Evtavo.Helpers.ZspaceImageFileInfo info)
            {
                ShellPage.ShellNavigateToPage(this, typeof(global::Evtavo.ViewModels.ZspaceVideoDetailViewModel).FullName, info, false);
            }
        }
    }
}

#pragma warning restore 1591
