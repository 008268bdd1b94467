using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.ComponentModel;

namespace Evtavo.Views;

public sealed partial class SearchVideoPage : Page, INotifyPropertyChanged, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    private async void SearchAllVideoStackPanel_Loaded(object _, RoutedEventArgs __)
    {
        await OnSearchAllVideoList();
    }

    private partial class CommonVideoItemConnector13 : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, SearchVideoPage.IComponentBindings
    {
        public bool TryAssignItem(object item)
        {
            bindingHolder.Reset();
            if (item != null)
            {
                embyImage = global::WinRT.CastExtensions.As<global::Evtavo.Helpers.EmbyImageFileInfo>(item);
                return true;
            }
            else
            {
                return false;
            }
        }

        private void UpdateItemBindings(global::Evtavo.Helpers.EmbyImageFileInfo item, int phase)
        {
            bindingHolder.SetItem(item);
            if (item != null && (phase & -1073741823) != 0)
            {
                double width = item.ItemSizeWidth;
                this.UpdateItemWidth(width, phase);
                string imageName = item.ImageName;
                this.UpdateItemImageName(imageName, phase);
                string score = item.EmbyScore;
                this.UpdateItemScore(score, phase);
                string subtitle = item.EmbySubtitle;
                this.UpdateItemSubtitle(subtitle, phase);
                string originCountry = item.OriginCountryForSearch;
                this.UpdateItemOriginCountry(originCountry, phase);
                global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage logoImage = item.VideoTypeLogoImageForSearch;
                this.UpdateItemLogoImage(logoImage, phase);
                global::System.Collections.Generic.List<string> keywords = item.HighlightKeywordsForSearch;
                this.UpdateItemKeywords(keywords, phase);
            }
        }

        private void UpdateItemWidth(double width, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetWidth(element, width);
                }
            }
        }

        private void UpdateItemImageName(string imageName, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetCommonCaption(element, imageName, null);
                }
            }
        }

        private void UpdateItemScore(string score, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetCommonVideoScore(element, score, null);
                }
            }
        }

        private void UpdateItemSubtitle(string subtitle, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetVideoReleaseTime(element, subtitle, null);
                }
            }
        }

        private void UpdateItemOriginCountry(string originCountry, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetVideoOriginCountry(element, originCountry, null);
                }
            }
        }

        private void UpdateItemLogoImage(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage logoImage, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetVideoTypeLogoImage(element, logoImage, null);
                }
            }
        }

        private void UpdateItemKeywords(global::System.Collections.Generic.List<
            string
            > keywords, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                if (containerRef.Target is global::Evtavo.Controls.SearchCommonVideoGridViewItem element)
                {
                    SearchVideoPage.ComponentBindingSetters.SetHighlightWords(element, keywords, null);
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class EmbyBindingHolder
        {
            private global::System.WeakReference<SearchVideoPage.CommonVideoItemConnector13> itemRef;

            public EmbyBindingHolder(SearchVideoPage.CommonVideoItemConnector13 owner)
            {
                itemRef = new global::System.WeakReference<SearchVideoPage.CommonVideoItemConnector13>(owner);
            }

            public SearchVideoPage.CommonVideoItemConnector13 GetOwner()
            {
                SearchVideoPage.CommonVideoItemConnector13 owner = null;
                if (itemRef != null)
                {
                    itemRef.TryGetTarget(out owner);
                    if (owner is null)
                    {
                        itemRef = null;
                        this.Reset();
                    }
                }

                return owner;
            }

            public void Reset()
            {
                this.SetItem(null);
            }

            public void OnItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                SearchVideoPage.CommonVideoItemConnector13 owner = this.GetOwner();
                if (owner != null)
                {
                    string propertyName = e.PropertyName;
                    global::Evtavo.Helpers.EmbyImageFileInfo item = sender as global::Evtavo.Helpers.EmbyImageFileInfo;
                    if (string.IsNullOrEmpty(propertyName))
                    {
                        if (!ReferenceEquals(item, null))
                        {
                            double width = item.ItemSizeWidth;
                            owner.UpdateItemWidth(width, ChangedPhase);
                            string imageName = item.ImageName;
                            owner.UpdateItemImageName(imageName, ChangedPhase);
                            string score = item.EmbyScore;
                            owner.UpdateItemScore(score, ChangedPhase);
                            string subtitle = item.EmbySubtitle;
                            owner.UpdateItemSubtitle(subtitle, ChangedPhase);
                            string originCountry = item.OriginCountryForSearch;
                            owner.UpdateItemOriginCountry(originCountry, ChangedPhase);
                            global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage logoImage = item.VideoTypeLogoImageForSearch;
                            owner.UpdateItemLogoImage(logoImage, ChangedPhase);
                            global::System.Collections.Generic.List<
                                string
                                > keywords = item.HighlightKeywordsForSearch;
                            owner.UpdateItemKeywords(keywords, ChangedPhase);
                        }
                    }
                    else if (!ReferenceEquals(item, null))
                    {
                        if (propertyName == global::Resources.StringPool.GetString63())
                        {
                            owner.UpdateItemWidth(item.ItemSizeWidth, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetImageNameKey())
                        {
                            owner.UpdateItemImageName(item.ImageName, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetEmbyScoreKey())
                        {
                            owner.UpdateItemScore(item.EmbyScore, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetEmbySubtitleKey())
                        {
                            owner.UpdateItemSubtitle(item.EmbySubtitle, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetOriginCountryKey())
                        {
                            owner.UpdateItemOriginCountry(item.OriginCountryForSearch, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetTypeLogoKey())
                        {
                            owner.UpdateItemLogoImage(item.VideoTypeLogoImageForSearch, ChangedPhase);
                        }
                        else if (propertyName == global::Resources.StringPool.GetHighlightKeywordsKey())
                        {
                            owner.UpdateItemKeywords(item.HighlightKeywordsForSearch, ChangedPhase);
                        }
                    }
                }
            }

            public void SetItem(global::Evtavo.Helpers.EmbyImageFileInfo item)
            {
                SearchVideoPage.CommonVideoItemConnector13 owner = this.GetOwner();
                if (owner != null)
                {
                    if (owner.embyImage is not null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)owner.embyImage).PropertyChanged -= this.OnItemPropertyChanged;
                    }

                    if (item is not null)
                    {
                        owner.embyImage = item;
                        ((global::System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged += this.OnItemPropertyChanged;
                    }
                }
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
    private class PageBindingConnector : global::Microsoft.UI.Xaml.Markup.IComponentConnector, SearchVideoPage.IComponentBindings
    {
        private SearchVideoPage hostPage;

        private bool isActive;

        private const int InitialUpdateFlags = -2147483648;
        private const int PropertyChangedFlags = 1073741824;

        private global::Microsoft.UI.Xaml.ResourceDictionary resources;

        private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> rootRef;

        private global::System.WeakReference pageRef;

        private global::Microsoft.UI.Xaml.Controls.GridView mediaGrid;

        private global::Microsoft.UI.Xaml.Controls.GridView othersGrid;

        private global::Microsoft.UI.Xaml.Controls.Grid othersLoadingPanel;

        private global::Microsoft.UI.Xaml.Controls.ProgressRing othersProgressRing;

        private global::Microsoft.UI.Xaml.Controls.Grid mediaLoadingPanel;

        private global::Microsoft.UI.Xaml.Controls.ProgressRing mediaProgressRing;

        private global::Microsoft.UI.Xaml.SizeChangedEventHandler pageSizeChangedHandler;

        private global::Microsoft.UI.Xaml.RoutedEventHandler mediaGridLoadedHandler;

        private global::Microsoft.UI.Xaml.RoutedEventHandler othersGridLoadedHandler;

        private SearchVideoPage.PageBindingConnector.PageBindingTracker tracker;

        public PageBindingConnector()
        {
            this.tracker = new SearchVideoPage.PageBindingConnector.PageBindingTracker(this);
        }

        public void Connect(int connectionId, global::System.Object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.pageRef = new global::System.WeakReference(global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Page>(target));
                    this.pageSizeChangedHandler = new global::Microsoft.UI.Xaml.SizeChangedEventHandler(this.OnPageSizeChanged);
                    ((global::Microsoft.UI.Xaml.FrameworkElement)global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Page>(target)).SizeChanged += this.pageSizeChangedHandler;
                    break;
                case 54:
                    this.mediaGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.GridView>(target);
                    this.mediaGridLoadedHandler = new global::Microsoft.UI.Xaml.RoutedEventHandler(this.OnMediaGridLoaded);
                    ((global::Microsoft.UI.Xaml.FrameworkElement)global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.GridView>(target)).Loaded += this.mediaGridLoadedHandler;
                    break;
                case 55:
                    this.othersGrid = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.GridView>(target);
                    this.othersGridLoadedHandler = new global::Microsoft.UI.Xaml.RoutedEventHandler(this.OnOthersGridLoaded);
                    ((global::Microsoft.UI.Xaml.FrameworkElement)global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.GridView>(target)).Loaded += this.othersGridLoadedHandler;
                    break;
                case 56:
                    this.othersLoadingPanel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 57:
                    this.othersProgressRing = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                case 58:
                    this.mediaLoadingPanel = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.Grid>(target);
                    break;
                case 59:
                    this.mediaProgressRing = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>(target);
                    break;
                default:
                    break;
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [System.Diagnostics.DebuggerNonUserCode]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector
        GetBindingConnector(int connectionId, object target)
        {
            return null;
        }

        public void Reset()
        {
            if (!isActive)
            {
                this.Refresh();
            }
        }

        public void Refresh()
        {
            this.UpdatePageBindings(hostPage, InitialUpdateFlags);
            this.isActive = true;
        }

        public void Release()
        {
            this.tracker.ReleaseAll();
            this.isActive = false;
        }

        public void Select(int index)
        {
            throw new global::System.ArgumentException(global::Resources.StringPool.GetInvalidIndexMessage());
        }

        public bool TrySetPage(object page)
        {
            this.tracker.ReleaseAll();
            if (page != null)
            {
                this.hostPage = global::WinRT.CastExtensions.As<global::Evtavo.Views.SearchVideoPage>(page);
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnWindowActivated(object sender, global::Microsoft.UI.Xaml.WindowActivatedEventArgs e)
        {
            this.Reset();
        }

        public void OnElementChanged(global::Microsoft.UI.Xaml.FrameworkElement element, object value)
        {
            this.Reset();
        }

        public void SetRootElement(global::Microsoft.UI.Xaml.FrameworkElement root)
        {
            this.rootRef = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(root);
        }

        public global::Microsoft.UI.Xaml.Data.IValueConverter FindResourceConverter(string key)
        {
            if (ReferenceEquals(resources, null))
            {
                global::Microsoft.UI.Xaml.FrameworkElement root;
                rootRef.TryGetTarget(out root);
                resources = root.Resources;
                rootRef = null;
            }

            return (global::Microsoft.UI.Xaml.Data.IValueConverter)(resources.ContainsKey(key) ? (object)resources[key] : global::Microsoft.UI.Xaml.Application.Current.Resources[key]);
        }

        private void UpdatePageBindings(global::Evtavo.Views.SearchVideoPage page, int phase)
        {
            this.tracker.SetPage(page);
            if (page != null && (phase & -1073741823) != 0)
            {
                global::Microsoft.UI.Xaml.Controls.RadioButton mediaRadio = page.mediaRadioButton;
                this.UpdateMediaRadio(mediaRadio, phase);
                global::System.Collections.ObjectModel.ObservableCollection<
                    global::Evtavo.Helpers.ImageFileInfo
                    > mediaImages = page.ImagesOfMedia;
                this.UpdateMediaImages(mediaImages, phase);
                global::Microsoft.UI.Xaml.Controls.RadioButton othersRadio = page.othersRadioButton;
                this.UpdateOthersRadio(othersRadio, phase);
                global::System.Collections.ObjectModel.ObservableCollection<
                    global::Evtavo.Helpers.ImageFileInfo
                    > othersImages = page.ImagesOfOthers;
                this.UpdateOthersImages(othersImages, phase);
                bool othersLoading = page.IsOthersLoadingNextPage;
                this.UpdateOthersLoading(othersLoading, phase);
                bool mediaLoading = page.IsMediaLoadingNextPage;
                this.UpdateMediaLoading(mediaLoading, phase);
            }
        }

        private void UpdateMediaRadio(global::Microsoft.UI.Xaml.Controls.RadioButton radio, int phase)
        {
            this.tracker.SetMediaRadio(radio);
            if (radio != null && (phase & -1073741823) != 0)
            {
                bool? isChecked = radio.IsChecked;
                this.UpdateMediaVisibility(isChecked, phase);
            }
        }

        private void UpdateMediaVisibility(bool? isChecked, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetVisibility(this.mediaGrid, (global::Microsoft.UI.Xaml.Visibility)this.FindResourceConverter(global::Resources.StringPool.GetVisibilityConverterKey()).Convert(isChecked, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateMediaImages(global::System.Collections.ObjectModel.ObservableCollection<
            global::Evtavo.Helpers.ImageFileInfo
            > images, int phase)
        {
            this.tracker.SetMediaImages(images);
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetItemsSource(this.mediaGrid, images, null);
            }
        }

        private void UpdateOthersRadio(global::Microsoft.UI.Xaml.Controls.RadioButton radio, int phase)
        {
            this.tracker.SetOthersRadio(radio);
            if (radio != null && (phase & -1073741823) != 0)
            {
                bool? isChecked = radio.IsChecked;
                this.UpdateOthersVisibility(isChecked, phase);
            }
        }

        private void UpdateOthersVisibility(bool? isChecked, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetVisibility(this.othersGrid, (global::Microsoft.UI.Xaml.Visibility)this.FindResourceConverter(global::Resources.StringPool.GetVisibilityConverterKey()).Convert(isChecked, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
            }
        }

        private void UpdateOthersImages(global::System.Collections.ObjectModel.ObservableCollection<
            global::Evtavo.Helpers.ImageFileInfo
            > images, int phase)
        {
            this.tracker.SetOthersImages(images);
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetItemsSource(this.othersGrid, images, null);
            }
        }

        private void UpdateOthersLoading(bool isLoading, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetHeight(this.othersLoadingPanel, (double)this.FindResourceConverter(global::Resources.StringPool.GetHeightConverterKey()).Convert(isLoading, typeof(double), null, null));
                SearchVideoPage.ComponentBindingSetters.SetIsActive(this.othersProgressRing, isLoading);
            }
        }

        private void UpdateMediaLoading(bool isLoading, int phase)
        {
            if ((phase & -1073741823) != 0)
            {
                SearchVideoPage.ComponentBindingSetters.SetHeight(this.mediaLoadingPanel, (double)this.FindResourceConverter(global::Resources.StringPool.GetHeightConverterKey()).Convert(isLoading, typeof(double), null, null));
                SearchVideoPage.ComponentBindingSetters.SetIsActive(this.mediaProgressRing, isLoading);
            }
        }

        private void OnPageSizeChanged(object sender, global::Microsoft.UI.Xaml.SizeChangedEventArgs e)
        {
            if (this.hostPage is not null)
            {
                this.hostPage.OnActualWidthChanged();
            }
        }

        private void OnMediaGridLoaded(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (this.hostPage is not null)
            {
                this.hostPage.OnOtherLoadedAsync(sender, e);
            }
        }

        private void OnOthersGridLoaded(object sender, global::Microsoft.UI.Xaml.RoutedEventArgs e)
        {
            if (this.hostPage is not null)
            {
                this.hostPage.OnMediaLoadedAsync(sender, e);
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [System.Diagnostics.DebuggerNonUserCode]
        private class PageBindingTracker
        {
            private global::System.WeakReference<SearchVideoPage.PageBindingConnector> ownerRef;

            private global::Microsoft.UI.Xaml.Controls.RadioButton mediaRadio;

            private long mediaRadioToken;

            private global::System.Collections.ObjectModel.ObservableCollection<
                global::Evtavo.Helpers.ImageFileInfo
                > mediaImages;

            private global::Microsoft.UI.Xaml.Controls.RadioButton othersRadio;

            private long othersRadioToken;

            private global::System.Collections.ObjectModel.ObservableCollection<
                global::Evtavo.Helpers.ImageFileInfo
                > othersImages;

            public PageBindingTracker(SearchVideoPage.PageBindingConnector owner)
            {
                ownerRef = new global::System.WeakReference<SearchVideoPage.PageBindingConnector>(owner);
            }

            public SearchVideoPage.PageBindingConnector GetOwner()
            {
                SearchVideoPage.PageBindingConnector owner = null;
                if (ownerRef != null)
                {
                    ownerRef.TryGetTarget(out owner);
                    if (owner is null)
                    {
                        ownerRef = null;
                        this.ReleaseAll();
                    }
                }

                return owner;
            }

            public void ReleaseAll()
            {
                this.SetPage(null);
                this.SetMediaRadio(null);
                this.SetMediaImages(null);
                this.SetOthersRadio(null);
                this.SetOthersImages(null);
            }

            public void OnPagePropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                SearchVideoPage.PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    string propertyName = e.PropertyName;
                    global::Evtavo.Views.SearchVideoPage page = sender as global::Evtavo.Views.SearchVideoPage;
                    if (string.IsNullOrEmpty(propertyName))
                    {
                        if (!ReferenceEquals(page, null))
                        {
                            global::Microsoft.UI.Xaml.Controls.RadioButton mediaRadioButton = page.mediaRadioButton;
                            owner.UpdateMediaRadio(mediaRadioButton, PropertyChangedFlags);
                            global::System.Collections.ObjectModel.ObservableCollection<
                                global::Evtavo.Helpers.ImageFileInfo
                                > imagesOfMedia = page.ImagesOfMedia;
                            owner.UpdateMediaImages(imagesOfMedia, PropertyChangedFlags);
                            global::Microsoft.UI.Xaml.Controls.RadioButton othersRadioButton = page.othersRadioButton;
                            owner.UpdateOthersRadio(othersRadioButton, PropertyChangedFlags);
                            global::System.Collections.ObjectModel.ObservableCollection<
                                global::Evtavo.Helpers.ImageFileInfo
                                > imagesOfOthers = page.ImagesOfOthers;
                            owner.UpdateOthersImages(imagesOfOthers, PropertyChangedFlags);
                            bool othersLoading = page.IsOthersLoadingNextPage;
                            owner.UpdateOthersLoading(othersLoading, PropertyChangedFlags);
                            bool mediaLoading = page.IsMediaLoadingNextPage;
                            owner.UpdateMediaLoading(mediaLoading, PropertyChangedFlags);
                        }
                    }
                    else if (!ReferenceEquals(page, null))
                    {
                        if (propertyName == global::Resources.StringPool.GetMediaImagesKey())
                        {
                            owner.UpdateMediaImages(page.ImagesOfMedia, PropertyChangedFlags);
                        }
                        else if (propertyName == global::Resources.StringPool.GetOthersImagesKey())
                        {
                            owner.UpdateOthersImages(page.ImagesOfOthers, PropertyChangedFlags);
                        }
                        else if (propertyName == global::Resources.StringPool.GetOthersLoadingKey())
                        {
                            owner.UpdateOthersLoading(page.IsOthersLoadingNextPage, PropertyChangedFlags);
                        }
                        else if (propertyName == global::Resources.StringPool.GetMediaLoadingKey())
                        {
                            owner.UpdateMediaLoading(page.IsMediaLoadingNextPage, PropertyChangedFlags);
                        }
                    }
                }
            }

            public void SetPage(global::Evtavo.Views.SearchVideoPage page)
            {
                SearchVideoPage.PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    if (owner.hostPage is not null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)owner.hostPage).PropertyChanged -= this.OnPagePropertyChanged;
                    }

                    if (page is not null)
                    {
                        owner.hostPage = page;
                        ((global::System.ComponentModel.INotifyPropertyChanged)page).PropertyChanged += this.OnPagePropertyChanged;
                    }
                }
            }

            public void OnMediaRadioChecked(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty property)
            {
                SearchVideoPage.PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    global::Microsoft.UI.Xaml.Controls.RadioButton radio = sender as global::Microsoft.UI.Xaml.Controls.RadioButton;
                    if (!ReferenceEquals(radio, null))
                    {
                        bool? isChecked = radio.IsChecked;
                        owner.UpdateMediaVisibility(isChecked, PropertyChangedFlags);
                    }
                }
            }

            public void SetMediaRadio(global::Microsoft.UI.Xaml.Controls.RadioButton radio)
            {
                if (!ReferenceEquals(radio, mediaRadio))
                {
                    if (mediaRadio is not null)
                    {
                        ((global::Microsoft.UI.Xaml.DependencyObject)mediaRadio).UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, mediaRadioToken);
                        mediaRadio = null;
                    }

                    if (radio is not null)
                    {
                        mediaRadio = radio;
                        mediaRadioToken = ((global::Microsoft.UI.Xaml.DependencyObject)radio).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, this.OnMediaRadioChecked);
                    }
                }
            }

            public void OnMediaImagesPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                this.GetOwner();
            }

            public void OnMediaImagesCollectionChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                this.GetOwner();
            }

            public void SetMediaImages(global::System.Collections.ObjectModel.ObservableCollection<
                global::Evtavo.Helpers.ImageFileInfo
                > images)
            {
                if (!ReferenceEquals(images, mediaImages))
                {
                    if (mediaImages is not null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)mediaImages).PropertyChanged -= this.OnMediaImagesPropertyChanged;
                        ((global::System.Collections.Specialized.INotifyCollectionChanged)mediaImages).CollectionChanged -= this.OnMediaImagesCollectionChanged;
                        mediaImages = null;
                    }

                    if (images is not null)
                    {
                        mediaImages = images;
                        ((global::System.ComponentModel.INotifyPropertyChanged)images).PropertyChanged += this.OnMediaImagesPropertyChanged;
                        ((global::System.Collections.Specialized.INotifyCollectionChanged)images).CollectionChanged += this.OnMediaImagesCollectionChanged;
                    }
                }
            }

            public void OnOthersRadioChecked(global::Microsoft.UI.Xaml.DependencyObject sender, global::Microsoft.UI.Xaml.DependencyProperty property)
            {
                SearchVideoPage.PageBindingConnector owner = this.GetOwner();
                if (owner != null)
                {
                    global::Microsoft.UI.Xaml.Controls.RadioButton radio = sender as global::Microsoft.UI.Xaml.Controls.RadioButton;
                    if (!ReferenceEquals(radio, null))
                    {
                        bool? isChecked = radio.IsChecked;
                        owner.UpdateOthersVisibility(isChecked, PropertyChangedFlags);
                    }
                }
            }

            public void SetOthersRadio(global::Microsoft.UI.Xaml.Controls.RadioButton radio)
            {
                if (!ReferenceEquals(radio, othersRadio))
                {
                    if (othersRadio is not null)
                    {
                        ((global::Microsoft.UI.Xaml.DependencyObject)othersRadio).UnregisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, othersRadioToken);
                        othersRadio = null;
                    }

                    if (radio is not null)
                    {
                        othersRadio = radio;
                        othersRadioToken = ((global::Microsoft.UI.Xaml.DependencyObject)radio).RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.ToggleButton.IsCheckedProperty, this.OnOthersRadioChecked);
                    }
                }
            }

            public void OnOthersImagesPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
            {
                this.GetOwner();
            }

            public void OnOthersImagesCollectionChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
            {
                this.GetOwner();
            }

            public void SetOthersImages(global::System.Collections.ObjectModel.ObservableCollection<
                global::Evtavo.Helpers.ImageFileInfo
                > images)
            {
                if (!ReferenceEquals(images, othersImages))
                {
                    if (othersImages is not null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)othersImages).PropertyChanged -= this.OnOthersImagesPropertyChanged;
                        ((global::System.Collections.Specialized.INotifyCollectionChanged)othersImages).CollectionChanged -= this.OnOthersImagesCollectionChanged;
                        othersImages = null;
                    }

                    if (images is not null)
                    {
                        othersImages = images;
                        ((global::System.ComponentModel.INotifyPropertyChanged)images).PropertyChanged += this.OnOthersImagesPropertyChanged;
                        ((global::System.Collections.Specialized.INotifyCollectionChanged)images).CollectionChanged += this.OnOthersImagesCollectionChanged;
                    }
                }
            }
        }
    }
}
