using Evtavo.Controls;
using Evtavo.Helpers;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using WinRT;

namespace Evtavo.Views
{
    public sealed partial class HomePage :
        global::Microsoft.UI.Xaml.Controls.Page, global::System.ComponentModel.INotifyPropertyChanged, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class EmbyMediaTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ComponentBindings
        {
            public EmbyMediaTemplate()
            {
                this.itemHandler = new EmbyMediaListener(this);
            }

            public void Connect(int connectionId, object target)
            {
                if (connectionId == 139)
                {
                    this.targetRef = new global::System.WeakReference(target.As<global::Evtavo.Controls.MediaGridViewItem>());
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (TrySetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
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
                    nextPhase = -1;
                    TrySetItem(item);
                    if (!handlerHooked)
                    {
                        handlerHooked = true;
                        global::Evtavo.Controls.MediaGridViewItem targetElement = targetRef.Target as global::Evtavo.Controls.MediaGridViewItem;
                        if (targetElement != null)
                        {
                            ((global::Microsoft.UI.Xaml.FrameworkElement)targetElement).DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                UpdateItem(item.As<global::Evtavo.Helpers.EmbyMediaImageFileInfo>(), (1 << phase));
            }

            public void Recycle()
            {
                itemHandler.Reset();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                UpdateItem(this.imageInfo, AllPhasesMask);
                isBound = true;
            }

            public void Show()
            {
                itemHandler.Reset();
                isBound = false;
            }

            public void Select(int phase)
            {
                throw new global::System.ArgumentException("GIImplementationClassKey should only be bound at NOT_PHASED, unless it is a nested Repeater inside a Template.");
            }

            public bool TrySetItem(object data)
            {
                itemHandler.Reset();
                if (data != null)
                {
                    this.imageInfo = data.As<global::Evtavo.Helpers.EmbyMediaImageFileInfo>();
                    return true;
                }
                return false;
            }

            private void UpdateItem(global::Evtavo.Helpers.EmbyMediaImageFileInfo obj, int phase)
            {
                itemHandler.SetItem(obj);
                if (obj != null && (phase & -1073741823) != 0)
                {
                    UpdateImageName(obj.ImageName, phase);
                }
            }

            private void UpdateImageName(global::System.String obj, int phase)
            {
                if ((phase & -1073741823) != 0 && (targetRef.Target as global::Evtavo.Controls.MediaGridViewItem) != null)
                {
                    BindingHelpers.SetMediaCaption(targetRef.Target as global::Evtavo.Controls.MediaGridViewItem, obj, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            private class EmbyMediaListener
            {
                // Store the target type weakly since we only need to reference its target while handling
                // the current DataContextChanged
                private global::System.WeakReference<EmbyMediaTemplate> ownerRef;

                public EmbyMediaListener(EmbyMediaTemplate owner)
                {
                    this.ownerRef = new global::System.WeakReference<EmbyMediaTemplate>(owner);
                }

                public EmbyMediaTemplate GetOwner()
                {
                    EmbyMediaTemplate target = null;
                    if (this.ownerRef != null)
                    {
                        this.ownerRef.TryGetTarget(out target);
                        if (target == null)
                        {
                            this.ownerRef = null;
                            Reset();
                        }
                    }
                    return target;
                }

                public void Reset()
                {
                    SetItem(null);
                }

                public void OnItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    EmbyMediaTemplate bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }

                    string propName = e.PropertyName;
                    global::Evtavo.Helpers.EmbyMediaImageFileInfo bindPropSource = sender as global::Evtavo.Helpers.EmbyMediaImageFileInfo;
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateImageName(bindPropSource.ImageName, imageChangeFlag);
                        }
                    }
                    else if (propName == "ImageName")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateImageName(bindPropSource.ImageName, imageChangeFlag);
                        }
                    }
                }

                public void SetItem(global::Evtavo.Helpers.EmbyMediaImageFileInfo obj)
                {
                    EmbyMediaTemplate bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }
                    if (bindings.imageInfo != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)bindings.imageInfo).PropertyChanged -= OnItemPropertyChanged;
                    }
                    if (obj != null)
                    {
                        bindings.imageInfo = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.IDataTemplateExtension")]
        private class RecentPlayItemBinder : global::Microsoft.UI.Xaml.IDataTemplateExtension,
            global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent,
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ComponentBindings
        {
            private global::Evtavo.Helpers.RecentPlayImageFileInfo recentPlayInfo;

            private bool isBound;
            private const int AllPhasesMask = (1 << 31);
            private const int UpdatePhaseMask = (1 << 30);
            private bool isSubscribed;

            private global::System.WeakReference targetRef;

            private RecentPlayWeakHandler itemHandler;

            public RecentPlayItemBinder()
            {
                this.itemHandler = new RecentPlayWeakHandler(this);
            }

            public void Connect(int connectionId, object target)
            {
                if (connectionId == 141)
                {
                    this.targetRef = new global::System.WeakReference(target.As<global::Evtavo.Controls.RecentPlayGridViewItem>());
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (TrySetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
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
                    nextPhase = -1;
                    TrySetItem(item);
                    if (!isSubscribed)
                    {
                        isSubscribed = true;
                        global::Evtavo.Controls.RecentPlayGridViewItem targetElement = targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem;
                        if (targetElement != null)
                        {
                            ((global::Microsoft.UI.Xaml.FrameworkElement)targetElement).DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                UpdateItem(item.As<global::Evtavo.Helpers.RecentPlayImageFileInfo>(), (1 << phase));
            }

            public void Recycle()
            {
                itemHandler.Reset();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                UpdateItem(this.recentPlayInfo, AllPhasesMask);
                isBound = true;
            }

            public void Show()
            {
                itemHandler.Reset();
                isBound = false;
            }

            public void Select(int phase)
            {
                throw new global::System.ArgumentException("GIImplementationClassKey should only be bound at NOT_PHASED, unless it is a nested Repeater inside a Template.");
            }

            public bool TrySetItem(object data)
            {
                itemHandler.Reset();
                if (data != null)
                {
                    this.recentPlayInfo = data.As<global::Evtavo.Helpers.RecentPlayImageFileInfo>();
                    return true;
                }
                return false;
            }

            private void UpdateItem(global::Evtavo.Helpers.RecentPlayImageFileInfo obj, int phase)
            {
                itemHandler.SetItem(obj);
                if (obj != null && (phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0)
                {
                    UpdateItemSizeHeight(obj.ItemSizeHeight, phase);
                    UpdateImageName(obj.ImageName, phase);
                    UpdateVideoTimeSpan(obj.VideoTimeSpan, phase);
                    UpdateVideoPlayProgress(obj.VideoPlayProgress, phase);
                    UpdateIsEmbyVideo(obj.IsEmbyVideo, phase);
                    UpdateIsJellyfinVideo(obj.IsJellyfinVideo, phase);
                    UpdateIsFnosVideo(obj.IsFnosVideo, phase);
                    UpdateIsZspaceVideo(obj.IsZspaceVideo, phase);
                    UpdateEmbyUserName(obj.EmbyUserName, phase);
                    UpdateIsExtendHeight(obj.IsExtendHeight, phase);
                }
            }

            private void UpdateItemSizeHeight(double obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetElementHeight((global::Microsoft.UI.Xaml.FrameworkElement)(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem), obj);
                }
            }

            private void UpdateImageName(global::System.String obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayCaption(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj, null);
                }
            }

            private void UpdateVideoTimeSpan(global::System.String obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayTimeSpan(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj, null);
                }
            }

            private void UpdateVideoPlayProgress(int obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayProgress(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            private void UpdateIsEmbyVideo(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayIsEmby(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            private void UpdateIsJellyfinVideo(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayIsJellyfin(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            private void UpdateIsFnosVideo(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayIsFnos(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            private void UpdateIsZspaceVideo(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayIsZspace(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            private void UpdateEmbyUserName(global::System.String obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayEmbyUserName(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj, null);
                }
            }

            private void UpdateIsExtendHeight(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0 && (targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem) != null)
                {
                    BindingHelpers.SetRecentPlayIsExtendHeight(targetRef.Target as global::Evtavo.Controls.RecentPlayGridViewItem, obj);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            private class RecentPlayWeakHandler
            {
                // Store the target type weakly since we only need to reference its target while handling
                // the current DataContextChanged
                private global::System.WeakReference<RecentPlayItemBinder> ownerRef;

                public RecentPlayWeakHandler(RecentPlayItemBinder owner)
                {
                    this.ownerRef = new global::System.WeakReference<RecentPlayItemBinder>(owner);
                }

                public RecentPlayItemBinder GetOwner()
                {
                    RecentPlayItemBinder target = null;
                    if (this.ownerRef != null)
                    {
                        this.ownerRef.TryGetTarget(out target);
                        if (target == null)
                        {
                            this.ownerRef = null;
                            Reset();
                        }
                    }
                    return target;
                }

                public void Reset()
                {
                    SetItem(null);
                }

                public void OnItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    RecentPlayItemBinder bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }

                    string propName = e.PropertyName;
                    global::Evtavo.Helpers.RecentPlayImageFileInfo bindPropSource = sender as global::Evtavo.Helpers.RecentPlayImageFileInfo;
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateItemSizeHeight(bindPropSource.ItemSizeHeight, UpdatePhaseMask);
                            bindings.UpdateImageName(bindPropSource.ImageName, UpdatePhaseMask);
                            bindings.UpdateVideoTimeSpan(bindPropSource.VideoTimeSpan, UpdatePhaseMask);
                            bindings.UpdateVideoPlayProgress(bindPropSource.VideoPlayProgress, UpdatePhaseMask);
                            bindings.UpdateIsEmbyVideo(bindPropSource.IsEmbyVideo, UpdatePhaseMask);
                            bindings.UpdateIsJellyfinVideo(bindPropSource.IsJellyfinVideo, UpdatePhaseMask);
                            bindings.UpdateIsFnosVideo(bindPropSource.IsFnosVideo, UpdatePhaseMask);
                            bindings.UpdateIsZspaceVideo(bindPropSource.IsZspaceVideo, UpdatePhaseMask);
                            bindings.UpdateEmbyUserName(bindPropSource.EmbyUserName, UpdatePhaseMask);
                            bindings.UpdateIsExtendHeight(bindPropSource.IsExtendHeight, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "ItemSizeHeight")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateItemSizeHeight(bindPropSource.ItemSizeHeight, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "ImageName")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateImageName(bindPropSource.ImageName, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "VideoTimeSpan")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateVideoTimeSpan(bindPropSource.VideoTimeSpan, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "VideoPlayProgress")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateVideoPlayProgress(bindPropSource.VideoPlayProgress, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsEmbyVideo")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateIsEmbyVideo(bindPropSource.IsEmbyVideo, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsJellyfinVideo")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateIsJellyfinVideo(bindPropSource.IsJellyfinVideo, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsFnosVideo")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateIsFnosVideo(bindPropSource.IsFnosVideo, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsZspaceVideo")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateIsZspaceVideo(bindPropSource.IsZspaceVideo, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "EmbyUserName")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateEmbyUserName(bindPropSource.EmbyUserName, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsExtendHeight")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateIsExtendHeight(bindPropSource.IsExtendHeight, UpdatePhaseMask);
                        }
                    }
                }

                public void SetItem(global::Evtavo.Helpers.RecentPlayImageFileInfo obj)
                {
                    RecentPlayItemBinder bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }
                    if (bindings.recentPlayInfo != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)bindings.recentPlayInfo).PropertyChanged -= OnItemPropertyChanged;
                    }
                    if (obj != null)
                    {
                        bindings.recentPlayInfo = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += OnItemPropertyChanged;
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::WinRT.WinRTRuntimeClassNameAttribute("Microsoft.UI.Xaml.Markup.IComponentConnector")]
        private class HomeConnector :
            global::Microsoft.UI.Xaml.Markup.IComponentConnector,
            ComponentBindings
        {
            private HomePage page;

            private bool isBound;
            private const int AllPhasesMask = (1 << 31);
            private const int UpdatePhaseMask = (1 << 30);

            private global::Microsoft.UI.Xaml.ResourceDictionary resources;

            private global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement> elementRef;
            private global::Microsoft.UI.Xaml.Controls.ProgressRing loadingRing;
            private global::Microsoft.UI.Xaml.Controls.StackPanel sectionPanel;
            private global::Microsoft.UI.Xaml.Controls.ItemsControl sectionList;

            private HomeWeakHandler handler;

            public HomeConnector()
            {
                this.handler = new HomeWeakHandler(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch (connectionId)
                {
                    case 146:
                        this.loadingRing = target.As<global::Microsoft.UI.Xaml.Controls.ProgressRing>();
                        break;
                    case 147:
                        this.sectionPanel = target.As<global::Microsoft.UI.Xaml.Controls.StackPanel>();
                        break;
                    case 148:
                        this.sectionList = target.As<global::Microsoft.UI.Xaml.Controls.ItemsControl>();
                        break;
                    default:
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                return null;
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                UpdatePage(this.page, AllPhasesMask);
                isBound = true;
            }

            public void Show()
            {
                handler.Reset();
                isBound = false;
            }

            public void Select(int phase)
            {
                throw new global::System.ArgumentException("GIImplementationClassKey should only be bound at NOT_PHASED, unless it is a nested Repeater inside a Template.");
            }

            public bool TrySetPage(object data)
            {
                handler.Reset();
                if (data != null)
                {
                    page = data.As<HomePage>();
                    return true;
                }
                return false;
            }

            public void OnWindowActivated(object sender, global::Microsoft.UI.Xaml.WindowActivatedEventArgs args) { Load(); }
            public void OnElementLoaded(global::Microsoft.UI.Xaml.FrameworkElement sender, object args) { Load(); }

            public void TrackElement(global::Microsoft.UI.Xaml.FrameworkElement codeBehind) { elementRef = new global::System.WeakReference<global::Microsoft.UI.Xaml.FrameworkElement>(codeBehind); }

            public global::Microsoft.UI.Xaml.Data.IValueConverter GetResourceConverter(string name)
            {
                if (resources == null)
                {
                    global::Microsoft.UI.Xaml.FrameworkElement local;
                    elementRef.TryGetTarget(out local);
                    resources = local.Resources;
                    elementRef = null;
                }

                return (global::Microsoft.UI.Xaml.Data.IValueConverter)(resources.ContainsKey(name) ? resources[name] : global::Microsoft.UI.Xaml.Application.Current.Resources[name]);
            }

            private void UpdatePage(HomePage obj, int phase)
            {
                handler.SetPage(obj);
                if (obj != null && (phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0)
                {
                    UpdateViewModel(obj.ViewModel, phase);
                }
            }

            private void UpdateViewModel(global::Evtavo.ViewModels.HomeViewModel obj, int phase)
            {
                handler.SetViewModel(obj);
                if (obj != null && (phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0)
                {
                    UpdateLoadingState(obj.IsShowLoadingProgress, phase);
                    UpdateSections(obj.SectionPanelList, phase);
                }
            }

            private void UpdateLoadingState(bool obj, int phase)
            {
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0)
                {
                    BindingHelpers.SetProgressRingActive(loadingRing, obj);
                    BindingHelpers.SetVisibility((global::Microsoft.UI.Xaml.UIElement)sectionPanel, (global::Microsoft.UI.Xaml.Visibility)GetResourceConverter("IsShowLoadingValueConvert").Convert(obj, typeof(global::Microsoft.UI.Xaml.Visibility), null, null));
                }
            }

            private void UpdateSections(global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.ViewModels.HomeSectionViewModel> obj, int phase)
            {
                handler.SetSections(obj);
                if ((phase & (AllPhasesMask | UpdatePhaseMask | (1 << 0))) != 0)
                {
                    BindingHelpers.SetItemsSource(sectionList, obj, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            private class HomeWeakHandler
            {
                // Store the target type weakly since we only need to reference its target while handling
                // the current DataContextChanged
                private global::System.WeakReference<HomeConnector> ownerRef;
                private global::Evtavo.ViewModels.HomeViewModel viewModel;
                private global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.ViewModels.HomeSectionViewModel> sections;

                public HomeWeakHandler(HomeConnector owner)
                {
                    this.ownerRef = new global::System.WeakReference<HomeConnector>(owner);
                }

                public HomeConnector GetOwner()
                {
                    HomeConnector target = null;
                    if (this.ownerRef != null)
                    {
                        this.ownerRef.TryGetTarget(out target);
                        if (target == null)
                        {
                            this.ownerRef = null;
                            Reset();
                        }
                    }
                    return target;
                }

                public void Reset()
                {
                    SetPage(null);
                    SetViewModel(null);
                    SetSections(null);
                }

                public void OnPagePropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    HomeConnector bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }

                    string propName = e.PropertyName;
                    HomePage bindPropSource = sender as HomePage;
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateViewModel(bindPropSource.ViewModel, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "ViewModel")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateViewModel(bindPropSource.ViewModel, UpdatePhaseMask);
                        }
                    }
                }

                public void SetPage(HomePage obj)
                {
                    HomeConnector bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }
                    if (bindings.page != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)bindings.page).PropertyChanged -= OnPagePropertyChanged;
                    }
                    if (obj != null)
                    {
                        bindings.page = obj;
                        ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += OnPagePropertyChanged;
                    }
                }

                public void OnViewModelPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    HomeConnector bindings = GetOwner();
                    if (bindings == null)
                    {
                        return;
                    }

                    string propName = e.PropertyName;
                    global::Evtavo.ViewModels.HomeViewModel bindPropSource = sender as global::Evtavo.ViewModels.HomeViewModel;
                    if (string.IsNullOrEmpty(propName))
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateLoadingState(bindPropSource.IsShowLoadingProgress, UpdatePhaseMask);
                            bindings.UpdateSections(bindPropSource.SectionPanelList, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "IsShowLoadingProgress")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateLoadingState(bindPropSource.IsShowLoadingProgress, UpdatePhaseMask);
                        }
                    }
                    else if (propName == "SectionPanelList")
                    {
                        if (bindPropSource != null)
                        {
                            bindings.UpdateSections(bindPropSource.SectionPanelList, UpdatePhaseMask);
                        }
                    }
                }

                public void SetViewModel(global::Evtavo.ViewModels.HomeViewModel obj)
                {
                    if (obj != this.viewModel)
                    {
                        if (this.viewModel != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)this.viewModel).PropertyChanged -= OnViewModelPropertyChanged;
                            this.viewModel = null;
                        }

                        if (obj != null)
                        {
                            this.viewModel = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += OnViewModelPropertyChanged;
                        }
                    }
                }

                public void OnSectionPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    GetOwner();
                }

                public void OnSectionsChanged(object sender, global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
                {
                    GetOwner();
                }

                public void SetSections(global::System.Collections.ObjectModel.ObservableCollection<global::Evtavo.ViewModels.HomeSectionViewModel> obj)
                {
                    if (obj != this.sections)
                    {
                        if (this.sections != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)this.sections).PropertyChanged -= OnSectionPropertyChanged;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)this.sections).CollectionChanged -= OnSectionsChanged;
                            this.sections = null;
                        }

                        if (obj != null)
                        {
                            this.sections = obj;
                            ((global::System.ComponentModel.INotifyPropertyChanged)obj).PropertyChanged += OnSectionPropertyChanged;
                            ((global::System.Collections.Specialized.INotifyCollectionChanged)obj).CollectionChanged += OnSectionsChanged;
                        }
                    }
                }
            }
        }
    }
}
