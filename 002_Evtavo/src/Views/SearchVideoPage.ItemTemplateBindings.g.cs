using Evtavo.Controls;
using Evtavo.Helpers;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WinRT;
using StringPool = Resources.StringPool;

namespace Evtavo.Views;
public sealed partial class SearchVideoPage : INotifyPropertyChanged
{
    private static partial class ComponentBindingSetters
    {
        /// <summary>
        /// Uses the fallback only when the bound value is null, and never stores null: with both
        /// null the card gets an empty release time.
        /// </summary>
        public static void SetVideoReleaseTime(SearchCommonVideoGridViewItem item, string value, string fallback)
        {
            if (value == null && fallback != null)
            {
                value = fallback;
            }
            item.VideoReleaseTime = value ?? string.Empty;
        }

        /// <summary>
        /// Same rule as the release-time setter: a null value with a null fallback shows an empty
        /// country string, never null.
        /// </summary>
        public static void SetVideoOriginCountry(SearchCommonVideoGridViewItem item, string value, string fallback)
        {
            if (value == null && fallback != null)
            {
                value = fallback;
            }
            item.VideoOriginCountry = value ?? string.Empty;
        }

        /// <summary>
        /// Unlike the string setters, this can store null: a null image with a null fallback clears
        /// the type logo. A non-null fallback is parsed by the XAML converter into an ImageSource.
        /// </summary>
        public static void SetVideoTypeLogoImage(SearchCommonVideoGridViewItem item, ImageSource value, string fallback)
        {
            if (value == null && fallback != null)
            {
                value = (ImageSource)XamlBindingHelper.ConvertValue(typeof(ImageSource), fallback);
            }
            item.VideoTypeLogoImage = value;
        }

        /// <summary>
        /// A null list with a null fallback is stored as null, which clears the highlighted words.
        /// A non-null fallback is parsed by the XAML converter.
        /// </summary>
        public static void SetHighlightWords(SearchCommonVideoGridViewItem item, List<string> value, string fallback)
        {
            if (value == null && fallback != null)
            {
                value = (List<string>)XamlBindingHelper.ConvertValue(typeof(List<string>), fallback);
            }
            item.HighlightWords = value;
        }

        public static void SetWidth(FrameworkElement element, double value)
        {
            element.Width = value;
        }
    }

    /// <summary>
    /// Binds one plain-file result card to an OtherVideosFileInfo. It writes size, duration,
    /// resolution, path and highlight words, once per container phase and again when the item
    /// raises PropertyChanged.
    /// </summary>
    private class OtherVideoItemConnector : IDataTemplateExtension, IDataTemplateComponent, IComponentConnector, IComponentBindings
    {
        private OtherVideosFileInfo otherVideoInfo;
        private bool isBound;
        /// <summary>
        /// The three phase bits work together. InitialPhaseFlag is bit 31, used by Refresh.
        /// UpdatePhaseFlag is bit 30, used for PropertyChanged updates. Bit 0 is what container
        /// phase 0 turns into after 1 &lt;&lt; phase.
        /// </summary>
        private const int InitialPhaseFlag = int.MinValue;
        private const int UpdatePhaseFlag = 1 << 30;
        /// <summary>
        /// Example: container phase 0 gives 1 &lt;&lt; 0 = 1, and 1 &amp; PhaseMask is nonzero, so
        /// every field is written. Phase 1 gives 2 and phase 2 gives 4; neither bit is in the mask,
        /// so those phases write nothing.
        /// </summary>
        private const int PhaseMask = InitialPhaseFlag | UpdatePhaseFlag | 1;
        private bool isHooked;
        /// <summary>
        /// A weak reference, so this connector does not keep a recycled card element alive. Each
        /// Apply method checks for a collected target and skips it.
        /// </summary>
        private WeakReference targetRef;
        private OtherVideoWatcher watcher;

        public OtherVideoItemConnector()
        {
            watcher = new OtherVideoWatcher(this);
        }

        /// <summary>
        /// Only this connection id carries the card element. Any other id is ignored and leaves
        /// targetRef unset.
        /// </summary>
        public void Connect(int connectionId, object target)
        {
            if (connectionId == 3)
            {
                targetRef = new WeakReference(target.As<SearchOtherVideoGridViewItem>());
            }
        }

        public IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            return null;
        }

        public void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            if (TrySetDataItem(args.NewValue))
            {
                Refresh();
            }
        }

        public bool ProcessBinding(uint phase)
        {
            return false;
        }

        public int ProcessBindings(ContainerContentChangingEventArgs args)
        {
            // -1 tells the container that no later phase is requested for this item.
            int nextPhase = -1;
            ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
            return nextPhase;
        }

        public void ResetTemplate()
        {
            Recycle();
        }

        public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
        {
            nextPhase = -1;
            // Phase 0 is the only phase that switches the data item and marks the card bound.
            // Later phases reuse the item already set.
            if (phase == 0)
            {
                TrySetDataItem(item);
                if (!isHooked)
                {
                    isHooked = true;
                    var target = targetRef.Target as SearchOtherVideoGridViewItem;
                    if (target != null)
                    {
                        target.DataContextChanged -= OnDataContextChanged;
                    }
                }
                isBound = true;
            }
            // The phase is turned into a bit here so it can be tested against PhaseMask. Only
            // phase 0 survives the test.
            ApplyFileInfo(item.As<OtherVideosFileInfo>(), 1 << phase);
        }

        public void Recycle()
        {
            watcher.Detach();
        }

        /// <summary>
        /// Refreshes only a card that is not bound yet. Release clears isBound, so a released card
        /// is fully rewritten on its next Reset.
        /// </summary>
        public void Reset()
        {
            if (!isBound)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            // InitialPhaseFlag always passes the mask, so every field is rewritten from the stored
            // item whatever the container phase.
            ApplyFileInfo(otherVideoInfo, InitialPhaseFlag);
            isBound = true;
        }

        public void Release()
        {
            // Unsubscribes before isBound is cleared, so a released card stops reacting to changes
            // on its old item.
            watcher.Detach();
            isBound = false;
        }

        public void Select(int index)
        {
            // Always throws; this template never takes part in selection by index.
            throw new ArgumentException(StringPool.aGY());
        }

        /// <summary>
        /// Detaches first, so the previous item's PropertyChanged no longer reaches this card. A
        /// null item returns false and leaves the stored item as it was, and callers then skip
        /// Refresh.
        /// </summary>
        public bool TrySetDataItem(object item)
        {
            watcher.Detach();
            if (item != null)
            {
                otherVideoInfo = item.As<OtherVideosFileInfo>();
                return true;
            }
            return false;
        }

        private void ApplyFileInfo(OtherVideosFileInfo info, int phase)
        {
            // Re-subscribes to the incoming item before any field is written, so a change raised
            // during the writes is still applied.
            watcher.SetSource(info);
            if (info != null && (phase & PhaseMask) != 0)
            {
                ApplyImageName(info.ImageName, phase);
                ApplyVideoSize(info.VideoSize, phase);
                ApplyTimeSpan(info.VideoTimeSpan, phase);
                ApplyResolution(info.VideoResolution, phase);
                // The path is nested two levels deep. If Base_File_Info or drive_path_info is
                // null, the path setter is not called and the card keeps whatever path it showed
                // before.
                ApplyBaseFileInfo(info.Base_File_Info, phase);
                ApplyHighlightKeywords(info.HighlightKeywordsForSearch, phase);
            }
        }

        private void ApplyImageName(string value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherCaption(target, value, null);
            }
        }

        private void ApplyVideoSize(string value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherVideoSize(target, value, null);
            }
        }

        private void ApplyTimeSpan(string value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherVideoTotalTime(target, value, null);
            }
        }

        private void ApplyResolution(string value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherVideoResolution(target, value, null);
            }
        }

        private void ApplyBaseFileInfo(NtHelperRecord.Base_File_Info value, int phase)
        {
            if (value != null && (phase & PhaseMask) != 0)
            {
                ApplyDrivePathInfo(value.drive_path_info, phase);
            }
        }

        private void ApplyDrivePathInfo(NtHelperRecord.Drive_Path_Info value, int phase)
        {
            if (value != null && (phase & PhaseMask) != 0)
            {
                ApplyFilePath(value.file_path, phase);
            }
        }

        private void ApplyFilePath(string value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherVideoPath(target, value, null);
            }
        }

        private void ApplyHighlightKeywords(List<string> value, int phase)
        {
            var target = targetRef.Target as SearchOtherVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetOtherHighlightWords(target, value, null);
            }
        }

        /// <summary>
        /// Listens to PropertyChanged on the bound item and forwards each change to its owner
        /// connector. It holds the owner weakly, so the item's event list does not keep the
        /// connector alive.
        /// </summary>
        private class OtherVideoWatcher
        {
            private WeakReference<OtherVideoItemConnector> ownerRef;

            public OtherVideoWatcher(OtherVideoItemConnector owner)
            {
                ownerRef = new WeakReference<OtherVideoItemConnector>(owner);
            }

            public OtherVideoItemConnector GetOwner()
            {
                // Once the owner has been collected, the reference is cleared before Detach.
                // Detach then calls GetOwner again, finds no reference and returns null, so the
                // two calls cannot recurse without end.
                OtherVideoItemConnector owner = null;
                if (ownerRef != null)
                {
                    ownerRef.TryGetTarget(out owner);
                    if (owner == null)
                    {
                        ownerRef = null;
                        Detach();
                    }
                }
                return owner;
            }

            public void Detach()
            {
                SetSource(null);
            }

            public void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var owner = GetOwner();
                if (owner == null)
                {
                    return;
                }
                string propertyName = e.PropertyName;
                var info = sender as OtherVideosFileInfo;
                if (info == null)
                {
                    return;
                }
                // A null or empty property name means that all properties changed, so every field
                // is reapplied.
                if (string.IsNullOrEmpty(propertyName))
                {
                    // UpdatePhaseFlag always passes the mask, so change notifications are applied
                    // whatever phase the container is in.
                    owner.ApplyImageName(info.ImageName, UpdatePhaseFlag);
                    owner.ApplyVideoSize(info.VideoSize, UpdatePhaseFlag);
                    owner.ApplyTimeSpan(info.VideoTimeSpan, UpdatePhaseFlag);
                    owner.ApplyResolution(info.VideoResolution, UpdatePhaseFlag);
                    owner.ApplyBaseFileInfo(info.Base_File_Info, UpdatePhaseFlag);
                    owner.ApplyHighlightKeywords(info.HighlightKeywordsForSearch, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gu())
                {
                    owner.ApplyImageName(info.ImageName, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.fC())
                {
                    owner.ApplyVideoSize(info.VideoSize, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.GetString56())
                {
                    owner.ApplyTimeSpan(info.VideoTimeSpan, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.GetString84())
                {
                    owner.ApplyResolution(info.VideoResolution, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.GY())
                {
                    owner.ApplyBaseFileInfo(info.Base_File_Info, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gx())
                {
                    owner.ApplyHighlightKeywords(info.HighlightKeywordsForSearch, UpdatePhaseFlag);
                }
            }

            /// <summary>
            /// Always unhooks from the owner's current item first, so an item is never subscribed
            /// twice. A null source only unhooks and leaves the stored item reference in place.
            /// </summary>
            public void SetSource(OtherVideosFileInfo source)
            {
                var owner = GetOwner();
                if (owner != null)
                {
                    if (owner.otherVideoInfo != null)
                    {
                        ((INotifyPropertyChanged)owner.otherVideoInfo).PropertyChanged -= OnOwnerPropertyChanged;
                    }
                    if (source != null)
                    {
                        owner.otherVideoInfo = source;
                        ((INotifyPropertyChanged)source).PropertyChanged += OnOwnerPropertyChanged;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds a poster result card to an ImageFileInfo. It writes title, score, release date,
    /// country, type logo and highlight words, by phase and on PropertyChanged.
    /// </summary>
    private class CommonImageTemplate : IDataTemplateExtension, IDataTemplateComponent, IComponentConnector, IComponentBindings
    {
        private ImageFileInfo imageInfo;
        private bool isBound;
        /// <summary>
        /// Same phase bits as the plain-file connector. Only phase 0 (bit 0), Refresh (bit 31) and
        /// change updates (bit 30) write fields.
        /// </summary>
        private const int InitialPhaseFlag = int.MinValue;
        private const int UpdatePhaseFlag = 1 << 30;
        private const int PhaseMask = InitialPhaseFlag | UpdatePhaseFlag | 1;
        private bool isHooked;
        private WeakReference targetRef;
        private ImageInfoWatcher watcher;

        public CommonImageTemplate()
        {
            watcher = new ImageInfoWatcher(this);
        }

        public void Connect(int connectionId, object target)
        {
            // Only this connection id carries the card element. targetRef stays unset for any
            // other id.
            if (connectionId == 5)
            {
                targetRef = new WeakReference(target.As<SearchCommonVideoGridViewItem>());
            }
        }

        public IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            return null;
        }

        public void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            if (TrySetDataItem(args.NewValue))
            {
                Refresh();
            }
        }

        public bool ProcessBinding(uint phase)
        {
            return false;
        }

        public int ProcessBindings(ContainerContentChangingEventArgs args)
        {
            int nextPhase = -1;
            ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
            return nextPhase;
        }

        public void ResetTemplate()
        {
            Recycle();
        }

        public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
        {
            nextPhase = -1;
            // Only phase 0 replaces the data item and marks the card bound.
            if (phase == 0)
            {
                TrySetDataItem(item);
                if (!isHooked)
                {
                    isHooked = true;
                    var target = targetRef.Target as SearchCommonVideoGridViewItem;
                    if (target != null)
                    {
                        target.DataContextChanged -= OnDataContextChanged;
                    }
                }
                isBound = true;
            }
            // Example: phase 0 passes 1, which is inside PhaseMask. Phase 1 passes 2 and writes
            // nothing.
            ApplyImageInfo(item.As<ImageFileInfo>(), 1 << phase);
        }

        public void Recycle()
        {
            watcher.Detach();
        }

        /// <summary>
        /// Refreshes only a card that is not bound. Release clears isBound, so a released card is
        /// rewritten on its next Reset.
        /// </summary>
        public void Reset()
        {
            if (!isBound)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            ApplyImageInfo(imageInfo, InitialPhaseFlag);
            isBound = true;
        }

        public void Release()
        {
            watcher.Detach();
            isBound = false;
        }

        /// <summary>
        /// Always throws; this template never takes part in selection by index.
        /// </summary>
        public void Select(int index)
        {
            throw new ArgumentException(StringPool.aGY());
        }

        /// <summary>
        /// Detaches from the old item before switching. A null item returns false and keeps the
        /// previous item.
        /// </summary>
        public bool TrySetDataItem(object item)
        {
            watcher.Detach();
            if (item != null)
            {
                imageInfo = item.As<ImageFileInfo>();
                return true;
            }
            return false;
        }

        private void ApplyImageInfo(ImageFileInfo info, int phase)
        {
            // Subscribes to the new item before the writes, so changes raised while they run are
            // not missed.
            watcher.SetSource(info);
            if (info != null && (phase & PhaseMask) != 0)
            {
                ApplyImageName(info.ImageName, phase);
                ApplyImageScore(info.ImageScore, phase);
                ApplyReleaseTime(info.ImageReleaseTime, phase);
                ApplyOriginCountry(info.OriginCountryForSearch, phase);
                ApplyTypeLogo(info.VideoTypeLogoImageForSearch, phase);
                ApplyHighlightKeywords(info.HighlightKeywordsForSearch, phase);
            }
        }

        private void ApplyImageName(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetCommonCaption(target, value, null);
            }
        }

        private void ApplyImageScore(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetCommonVideoScore(target, value, null);
            }
        }

        private void ApplyReleaseTime(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoReleaseTime(target, value, null);
            }
        }

        private void ApplyOriginCountry(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoOriginCountry(target, value, null);
            }
        }

        private void ApplyTypeLogo(BitmapImage value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoTypeLogoImage(target, value, null);
            }
        }

        private void ApplyHighlightKeywords(List<string> value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetHighlightWords(target, value, null);
            }
        }

        private class ImageInfoWatcher
        {
            private WeakReference<CommonImageTemplate> ownerRef;

            public ImageInfoWatcher(CommonImageTemplate owner)
            {
                ownerRef = new WeakReference<CommonImageTemplate>(owner);
            }

            /// <summary>
            /// Clears the weak reference before Detach, so the nested GetOwner call returns null
            /// instead of recursing.
            /// </summary>
            public CommonImageTemplate GetOwner()
            {
                CommonImageTemplate owner = null;
                if (ownerRef != null)
                {
                    ownerRef.TryGetTarget(out owner);
                    if (owner == null)
                    {
                        ownerRef = null;
                        Detach();
                    }
                }
                return owner;
            }

            public void Detach()
            {
                SetSource(null);
            }

            public void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var owner = GetOwner();
                if (owner == null)
                {
                    return;
                }
                string propertyName = e.PropertyName;
                var info = sender as ImageFileInfo;
                if (info == null)
                {
                    return;
                }
                // A null or empty name means that all properties changed; every field is
                // reapplied.
                if (string.IsNullOrEmpty(propertyName))
                {
                    owner.ApplyImageName(info.ImageName, UpdatePhaseFlag);
                    owner.ApplyImageScore(info.ImageScore, UpdatePhaseFlag);
                    owner.ApplyReleaseTime(info.ImageReleaseTime, UpdatePhaseFlag);
                    owner.ApplyOriginCountry(info.OriginCountryForSearch, UpdatePhaseFlag);
                    owner.ApplyTypeLogo(info.VideoTypeLogoImageForSearch, UpdatePhaseFlag);
                    owner.ApplyHighlightKeywords(info.HighlightKeywordsForSearch, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gu())
                {
                    owner.ApplyImageName(info.ImageName, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.GZ())
                {
                    owner.ApplyImageScore(info.ImageScore, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gz())
                {
                    owner.ApplyReleaseTime(info.ImageReleaseTime, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gw())
                {
                    owner.ApplyOriginCountry(info.OriginCountryForSearch, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.GX())
                {
                    owner.ApplyTypeLogo(info.VideoTypeLogoImageForSearch, UpdatePhaseFlag);
                }
                else if (propertyName == StringPool.Gx())
                {
                    owner.ApplyHighlightKeywords(info.HighlightKeywordsForSearch, UpdatePhaseFlag);
                }
            }

            /// <summary>
            /// Unhooks from the current item before hooking the new one. A null source only unhooks
            /// and keeps the stored reference.
            /// </summary>
            public void SetSource(ImageFileInfo source)
            {
                var owner = GetOwner();
                if (owner != null)
                {
                    if (owner.imageInfo != null)
                    {
                        ((INotifyPropertyChanged)owner.imageInfo).PropertyChanged -= OnOwnerPropertyChanged;
                    }
                    if (source != null)
                    {
                        owner.imageInfo = source;
                        ((INotifyPropertyChanged)source).PropertyChanged += OnOwnerPropertyChanged;
                    }
                }
            }
        }
    }

    private partial class CommonVideoItemConnector7 : IDataTemplateExtension, IDataTemplateComponent, IComponentConnector, IComponentBindings
    {
        private ZspaceImageFileInfo zspaceInfo;
        private bool isBound;
        /// <summary>
        /// Same phase bits as the other connectors: only phase 0, Refresh and change updates write
        /// fields.
        /// </summary>
        private const int InitialPhaseFlag = int.MinValue;
        private const int UpdatePhaseFlag = 1 << 30;
        private const int PhaseMask = InitialPhaseFlag | UpdatePhaseFlag | 1;
        private bool isHooked;
        private WeakReference targetRef;
        private ZspaceBindingListener watcher;

        public CommonVideoItemConnector7()
        {
            watcher = new ZspaceBindingListener(this);
        }

        public void Connect(int connectionId, object target)
        {
            // Only this connection id carries the card element.
            if (connectionId == 7)
            {
                targetRef = new WeakReference(target.As<SearchCommonVideoGridViewItem>());
            }
        }

        public IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            return null;
        }

        public void OnDataContextChanged(FrameworkElement sender, DataContextChangedEventArgs args)
        {
            if (TrySetDataItem(args.NewValue))
            {
                Refresh();
            }
        }

        public bool ProcessBinding(uint phase)
        {
            return false;
        }

        public int ProcessBindings(ContainerContentChangingEventArgs args)
        {
            int nextPhase = -1;
            ProcessBindings(args.Item, args.ItemIndex, (int)args.Phase, out nextPhase);
            return nextPhase;
        }

        public void ResetTemplate()
        {
            Recycle();
        }

        public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
        {
            nextPhase = -1;
            if (phase == 0)
            {
                TrySetDataItem(item);
                if (!isHooked)
                {
                    isHooked = true;
                    var target = targetRef.Target as SearchCommonVideoGridViewItem;
                    if (target != null)
                    {
                        target.DataContextChanged -= OnDataContextChanged;
                    }
                }
                isBound = true;
            }
            // Example: phase 0 becomes 1 and passes the mask. Every later phase writes nothing.
            ApplyZspaceInfo(item.As<ZspaceImageFileInfo>(), 1 << phase);
        }

        public void Recycle()
        {
            watcher.Detach();
        }

        /// <summary>
        /// Refreshes only while not bound. Release clears isBound, so the next Reset rewrites the
        /// card.
        /// </summary>
        public void Reset()
        {
            if (!isBound)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            ApplyZspaceInfo(zspaceInfo, InitialPhaseFlag);
            isBound = true;
        }

        public void Release()
        {
            watcher.Detach();
            isBound = false;
        }

        /// <summary>
        /// Always throws; this template never takes part in selection by index.
        /// </summary>
        public void Select(int index)
        {
            throw new ArgumentException(StringPool.aGY());
        }

        /// <summary>
        /// Detaches from the previous item first. A null item returns false and leaves the stored
        /// item unchanged.
        /// </summary>
        public bool TrySetDataItem(object item)
        {
            watcher.Detach();
            if (item != null)
            {
                zspaceInfo = item.As<ZspaceImageFileInfo>();
                return true;
            }
            return false;
        }

        private void ApplyZspaceInfo(ZspaceImageFileInfo info, int phase)
        {
            // Switches the change subscription to the new item before any field is written.
            watcher.ChangeItem(info);
            if (info != null && (phase & PhaseMask) != 0)
            {
                // Width is written before the text fields, so the card takes its size from the
                // item on every full pass.
                ApplyItemWidth(info.ItemSizeWidth, phase);
                ApplyImageName(info.ImageName, phase);
                ApplyZspaceScore(info.ZspaceScore, phase);
                ApplyZspaceSubtitle(info.ZspaceSubtitle, phase);
                ApplyOriginCountry(info.OriginCountryForSearch, phase);
                ApplyTypeLogo(info.VideoTypeLogoImageForSearch, phase);
                ApplyHighlightKeywords(info.HighlightKeywordsForSearch, phase);
            }
        }

        private void ApplyItemWidth(double value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetWidth(target, value);
            }
        }

        private void ApplyImageName(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetCommonCaption(target, value, null);
            }
        }

        private void ApplyZspaceScore(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetCommonVideoScore(target, value, null);
            }
        }

        /// <summary>
        /// The subtitle goes into the release-time slot of the card, through the same fallback
        /// rule, so null shows as an empty string.
        /// </summary>
        private void ApplyZspaceSubtitle(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoReleaseTime(target, value, null);
            }
        }

        private void ApplyOriginCountry(string value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoOriginCountry(target, value, null);
            }
        }

        private void ApplyTypeLogo(BitmapImage value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetVideoTypeLogoImage(target, value, null);
            }
        }

        private void ApplyHighlightKeywords(List<string> value, int phase)
        {
            var target = targetRef.Target as SearchCommonVideoGridViewItem;
            if ((phase & PhaseMask) != 0 && target != null)
            {
                ComponentBindingSetters.SetHighlightWords(target, value, null);
            }
        }

        private partial class ZspaceBindingListener
        {
            private WeakReference<CommonVideoItemConnector7> ownerRef;

            public ZspaceBindingListener(CommonVideoItemConnector7 owner)
            {
                ownerRef = new WeakReference<CommonVideoItemConnector7>(owner);
            }

            public CommonVideoItemConnector7 GetOwner()
            {
                CommonVideoItemConnector7 owner = null;
                if (ownerRef != null)
                {
                    ownerRef.TryGetTarget(out owner);
                    if (owner == null)
                    {
                        // The reference is cleared before Detach, so the nested GetOwner inside
                        // ChangeItem returns null and does not recurse.
                        ownerRef = null;
                        Detach();
                    }
                }
                return owner;
            }

            public void Detach()
            {
                ChangeItem(null);
            }
        }
    }
}
