/*
 * Shows the audio tracks of an AudioTrackViewModel, taken from the app's service provider, in a
 * ListView. It keeps the list's selected index in step with the view model's AudioTrackIndex in
 * both directions and lets callers scroll the selection into view. InitializeComponent loads the
 * markup, which calls Connect to hand over the named elements and GetBindingConnector to create a
 * ListViewBinder. That binder binds when the root raises Loading. It then follows the view model's
 * PropertyChanged and the list's SelectedIndex through a WeakSelectionListener that refers back to
 * the binder only weakly. The list itself refuses keyboard focus.
 */
namespace Evtavo.Controls;

[global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.IUIElementOverrides")]
public sealed class AudioTrackPicker : global::Microsoft.UI.Xaml.Controls.UserControl, global::Microsoft.UI.Xaml.Markup.IComponentConnector
{
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    private global::Microsoft.UI.Xaml.Controls.UserControl root;
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    private global::Microsoft.UI.Xaml.Controls.ListView audioTrackList;
    
    /// <summary>
    /// Set by both InitializeComponent and Connect; once it is true, InitializeComponent returns at
    /// once, so the markup loads at most once per instance.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    private bool contentLoaded;

    /// <summary>
    /// Holds the ListViewBinder created for connection 1, seen only through its bind/unbind
    /// interface; it stays null until the markup asks for that connector.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    private AudioTrackPicker.IPickerBinding bindings;

    /// <summary>
    /// 获取音轨选择器的 ViewModel
    /// </summary>
    internal Evtavo.ViewModels.AudioTrackViewModel ViewModel => (Evtavo.ViewModels.AudioTrackViewModel)this.DataContext;

    /// <summary>
    /// Loads the markup first, which wires the list and creates the binder, then sets the
    /// DataContext; the binder reads ViewModel only later, on Loading, so the view model is in
    /// place by then.
    /// </summary>
    public AudioTrackPicker()
    {
        this.InitializeComponent();
        this.DataContext = App.GetService<Evtavo.ViewModels.AudioTrackViewModel>();
    }

    /// <summary>
    /// 阻止 ListView 获取焦点
    /// </summary>
    private void OnListViewGettingFocus(global::Microsoft.UI.Xaml.UIElement c, global::Microsoft.UI.Xaml.Input.GettingFocusEventArgs d)
    {
        // 阻止 ListView 获取焦点
        d.Cancel = true;
    }

    /// <summary>
    /// 将 ListView 滚动到当前选中项的位置
    /// </summary>
    public void ScrollToSelectedItem()
    {
        // Any exception from the list while scrolling is swallowed, so callers get no signal that
        // the scroll failed.
        try
        {
            // Before Connect has supplied the list, or before the control is loaded, there is
            // nothing to scroll.
            if (this.audioTrackList == null || !this.IsLoaded)
            {
                return;
            }

            var items = this.audioTrackList.Items;
            if (items == null || items.Count == 0)
            {
                return;
            }

            // SelectedIndex is -1 when nothing is selected; the range check also rejects a stale
            // index after the collection shrank, e.g. index 3 with only 2 items.
            int selectedIndex = this.audioTrackList.SelectedIndex;
            if (selectedIndex >= 0 && selectedIndex < items.Count)
            {
                var selectedItem = items[selectedIndex];
                if (selectedItem != null)
                {
                    // Leading alignment puts the selected track at the top edge of the visible
                    // area instead of just bringing it into view.
                    this.audioTrackList.ScrollIntoView(selectedItem, global::Microsoft.UI.Xaml.Controls.ScrollIntoViewAlignment.Leading);
                }
            }
        }
        catch (global::System.Exception)
        {
            // 忽略滚动错误，不影响用户体验
        }
    }

    /// <summary>
    /// Loads the control's markup from a resource URI held in the string pool; the guard makes
    /// repeated calls do nothing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void InitializeComponent()
    {
        if (this.contentLoaded)
        {
            return;
        }
        this.contentLoaded = true;

        global::System.Uri resourceLocator;
        resourceLocator = new global::System.Uri(global::Localization.StringPool.TG());
        global::Microsoft.UI.Xaml.Application.LoadComponent(this, resourceLocator, global::Microsoft.UI.Xaml.Controls.Primitives.ComponentResourceLocation.Application);
    }
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public void Connect(int connectionId, object target)
    {
        // Connection 1 is the control's root and 2 is the track list; any other id is ignored.
        switch(connectionId)
        {
        case 1:
            this.root = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.UserControl>(target);
            break;
        case 2:
            // Cancelling GettingFocus in OnListViewGettingFocus keeps keyboard focus off the list,
            // so it never takes focus from other elements.
            this.audioTrackList = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
            ((global::Microsoft.UI.Xaml.UIElement)this.audioTrackList).GettingFocus += 
                new global::Windows.Foundation.TypedEventHandler<global::Microsoft.UI.Xaml.UIElement, global::Microsoft.UI.Xaml.Input.GettingFocusEventArgs>(this.OnListViewGettingFocus);
            break;
        default:
            break;
        }
        // Content is marked as loaded here as well, so a later InitializeComponent call does
        // nothing.
        this.contentLoaded = true;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
    {
        global::Microsoft.UI.Xaml.Markup.IComponentConnector connector = null;
        // Only the root gets a binding connector: the binder receives this control as owner and is
        // stored in bindings before the Loading handler is attached, and Loading then triggers the
        // first Bind through EnsureBound.
        if(connectionId == 1)
        {
            global::Microsoft.UI.Xaml.Controls.UserControl rootElement;
            rootElement = (global::Microsoft.UI.Xaml.Controls.UserControl)target;
            AudioTrackPicker.ListViewBinder binder = new AudioTrackPicker.ListViewBinder();
            connector = binder;
            binder.TrySetPicker(this);
            this.bindings = binder;
            ((global::Microsoft.UI.Xaml.FrameworkElement)rootElement).Loading += new global::Windows.Foundation.TypedEventHandler<global::Microsoft.UI.Xaml.FrameworkElement, object>(binder.OnLoaded);
        }
        return connector;
    }
    

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    private static class ItemsBindings
    {

        /// <summary>
        /// A string e is converted to an object only when d is null; callers pass null for e, so a
        /// null collection clears ItemsSource.
        /// </summary>
        public static void SetItemsSource(global::Microsoft.UI.Xaml.Controls.ItemsControl c, object d, string e)
        {
            if (d == null && e != null)
            {
                d = global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(object), e);
            }
            c.ItemsSource = d;
        }

        public static void SetSelectedIndex(global::Microsoft.UI.Xaml.Controls.Primitives.Selector c, int d)
        {
            c.SelectedIndex = d;
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::WinRT.WinRTRuntimeClassName("Microsoft.UI.Xaml.Markup.IComponentConnector")]
    private class ListViewBinder : global::Microsoft.UI.Xaml.Markup.IComponentConnector, AudioTrackPicker.IPickerBinding
    {
        /// <summary>
        /// The control whose ViewModel is bound; TrySetPicker sets it, and Bind and the selection
        /// write-back read it.
        /// </summary>
        private AudioTrackPicker owner;
        
        /// <summary>
        /// True between Bind and Unbind; EnsureBound uses it to bind only once, and the selection
        /// write-back runs only while it is set.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// int.MinValue, the top bit, passed by Bind to request a full update; every mask in this
        /// class includes it, so a full update refreshes both the items and the selected index.
        /// </summary>
        private const int NotPhased = -2147483648;

        /// <summary>
        /// Bit 30, passed when the view model reports a change; the selected-index masks include it
        /// but the items masks do not, so a property change never resets ItemsSource.
        /// </summary>
        private const int DataChanged = 1073741824;

        private global::Microsoft.UI.Xaml.Controls.ListView listView;
        
        /// <summary>
        /// The binder holds its listener strongly, while the listener holds the binder only weakly.
        /// </summary>
        private AudioTrackPicker.ListViewBinder.WeakSelectionListener listener;

        public ListViewBinder()
        {
            this.listener = new AudioTrackPicker.ListViewBinder.WeakSelectionListener(this);
        }

        public void Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 2:
                    this.listView = global::WinRT.CastExtensions.As<global::Microsoft.UI.Xaml.Controls.ListView>(target);
                    // Selection changes are observed from the moment the list is connected, but
                    // write-back to the view model waits until Bind sets initialized.
                    this.listener.ObserveSelection(this.listView);
                    break;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
        {
            return null;
        }

        public void EnsureBound()
        {
            if (!this.initialized)
            {
                this.Bind();
            }
        }

        public void Bind()
        {
            // A full update with NotPhased subscribes to the view model, sets ItemsSource to
            // AudioTracks and then SelectedIndex to AudioTrackIndex. initialized is set only
            // afterwards, so the SelectedIndex change raised during binding is not written back.
            this.UpdateOwner(this.owner, AudioTrackPicker.ListViewBinder.NotPhased);
            this.initialized = true;
        }

        public void Unbind()
        {
            // Dropping the PropertyChanged subscription and clearing initialized stops both
            // directions until the next Bind.
            this.listener.ClearViewModel();
            this.initialized = false;
        }

        public void RejectConnectionId(int c)
        {
            throw new global::System.ArgumentException(global::Localization.StringPool.aGY());
        }

        public bool TrySetPicker(object c)
        {
            // Any earlier view model subscription is dropped before the owner changes; a null
            // argument leaves the old owner in place and returns false.
            this.listener.ClearViewModel();
            if (c != null)
            {
                this.owner = global::WinRT.CastExtensions.As<AudioTrackPicker>(c);
                return true;
            }
            return false;
        }

        public void OnWindowActivated(object c, global::Microsoft.UI.Xaml.WindowActivatedEventArgs d)
        {
            this.EnsureBound();
        }

        public void OnLoaded(global::Microsoft.UI.Xaml.FrameworkElement c, object d)
        {
            this.EnsureBound();
        }

        private void UpdateOwner(AudioTrackPicker c, int d)
        {
            if (c != null)   
            {
                // With an owner, its view model is bound; without one, the list gets the fallback
                // selected index.
                if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
                {
                    this.UpdateViewModel(c.ViewModel, d);
                    return;
                }
            }
            else   
            {
                if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
                {
                    this.UpdateOwnerFallback(d);
                    return;
                }
            }
        }

        private void UpdateViewModel(Evtavo.ViewModels.AudioTrackViewModel c, int d)
        {
            // Subscribes the listener to this view model and replaces any earlier one; a null view
            // model only unsubscribes and sets the fallback index.
            this.listener.SetViewModel(c);
            if (c != null)   
            {
                // Items are set only on a full update (NotPhased or bit 0), while the selected
                // index is also set on DataChanged; items come first so the index refers to the
                // new list.
                if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | (1 << 0))) != 0)
                {
                    this.UpdateAudioTracks(c.AudioTracks, d);
                }
                if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
                {
                    this.UpdateAudioTrackIndex(c.AudioTrackIndex, d);
                    return;
                }
            }
            else   
            {
                if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
                {
                    this.UpdateViewModelFallback(d);
                    return;
                }
            }
        }

        private void UpdateAudioTracks(global::System.Collections.ObjectModel.ObservableCollection<string> c, int d)
        {
            if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | (1 << 0))) != 0)
            {
                AudioTrackPicker.ItemsBindings.SetItemsSource(this.listView, c, null);
            }
        }

        private void UpdateAudioTrackIndex(int c, int d)
        {
            if ((d & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
            {
                global::Microsoft.UI.Xaml.Controls.Primitives.Selector selector;
                selector = this.listView;
                AudioTrackPicker.ItemsBindings.SetSelectedIndex(selector, c);
            }
        }

        private void UpdateOwnerFallback(int c)
        {
            this.UpdateViewModelFallback(c);
        }

        private void UpdateViewModelFallback(int c)
        {
            if ((c & (AudioTrackPicker.ListViewBinder.NotPhased | AudioTrackPicker.ListViewBinder.DataChanged | (1 << 0))) != 0)
            {
                global::Microsoft.UI.Xaml.Controls.Primitives.Selector selector;
                selector = this.listView;
                // The fallback index is parsed to int from a string in the string pool by
                // XamlBindingHelper.ConvertValue.
                AudioTrackPicker.ItemsBindings.SetSelectedIndex(selector, (int)global::Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(int), global::Localization.StringPool.ajQ()));
            }
        }

        private void UpdateTwoWayAudioTrackIndex()
        {
            // Writes the list's selection back only while bound and only when an owner with a view
            // model exists; a SelectedIndex of -1 (no selection) is written through as well.
            if (this.initialized && this.owner != null && this.owner.ViewModel != null)
            {
                this.owner.ViewModel.AudioTrackIndex = this.listView.SelectedIndex;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class WeakSelectionListener
        {
            
            private global::System.WeakReference<AudioTrackPicker.ListViewBinder> ownerRef;

            private Evtavo.ViewModels.AudioTrackViewModel viewModel;

            public WeakSelectionListener(AudioTrackPicker.ListViewBinder c)
            {
                this.ownerRef = new global::System.WeakReference<AudioTrackPicker.ListViewBinder>(c);
            }

            public AudioTrackPicker.ListViewBinder GetOwner()
            {
                AudioTrackPicker.ListViewBinder c = null;
                if (this.ownerRef != null)
                {
                    this.ownerRef.TryGetTarget(out c);
                    if (c == null)
                    {
                        // Once the binder has been collected, the reference is dropped and the
                        // view model subscription removed, so the view model no longer keeps this
                        // listener alive and later calls return null at once.
                        this.ownerRef = null;
                        this.ClearViewModel();
                    }
                }
                return c;
            }

            public void ClearViewModel()
            {
                this.SetViewModel((Evtavo.ViewModels.AudioTrackViewModel)null);
            }

            public void OnViewModelPropertyChanged(object c, global::System.ComponentModel.PropertyChangedEventArgs d)
            {
                AudioTrackPicker.ListViewBinder e = this.GetOwner();
                if (e != null)
                {
                    string f = d.PropertyName;
                    Evtavo.ViewModels.AudioTrackViewModel g = c as Evtavo.ViewModels.AudioTrackViewModel;
                    // A null or empty property name means all properties changed, so the selected
                    // index is refreshed just as for the named property; a sender that is not an
                    // AudioTrackViewModel gets the fallback index.
                    if (string.IsNullOrEmpty(f))
                    {
                        if (g != null)
                        {
                            e.UpdateAudioTrackIndex(g.AudioTrackIndex, AudioTrackPicker.ListViewBinder.DataChanged);
                            return;
                        }
                        e.UpdateViewModelFallback(AudioTrackPicker.ListViewBinder.DataChanged);
                        return;
                    }
                    // Only the property name held in the string pool triggers a refresh, and other
                    // names are ignored; updates pass DataChanged, so only SelectedIndex changes,
                    // never ItemsSource.
                    if (f == global::Localization.StringPool.GetString70())
                    {
                        if (g != null)
                        {
                            e.UpdateAudioTrackIndex(g.AudioTrackIndex, AudioTrackPicker.ListViewBinder.DataChanged);
                            return;
                        }
                        e.UpdateViewModelFallback(AudioTrackPicker.ListViewBinder.DataChanged);
                    }
                }
            }

            public void SetViewModel(Evtavo.ViewModels.AudioTrackViewModel c)
            {
                Evtavo.ViewModels.AudioTrackViewModel oldValue = this.viewModel;
                // Passing the same instance again does nothing, so repeated calls never add
                // duplicate handlers; otherwise the old handler is removed before the new one is
                // added.
                if (c != oldValue)
                {
                    if (oldValue != null)
                    {
                        ((global::System.ComponentModel.INotifyPropertyChanged)oldValue).PropertyChanged -= new global::System.ComponentModel.PropertyChangedEventHandler(this.OnViewModelPropertyChanged);
                        this.viewModel = null;
                    }
                    if (c != null)
                    {
                        this.viewModel = c;
                        ((global::System.ComponentModel.INotifyPropertyChanged)c).PropertyChanged += new global::System.ComponentModel.PropertyChangedEventHandler(this.OnViewModelPropertyChanged);
                    }
                }
            }

            public void ObserveSelection(global::Microsoft.UI.Xaml.Controls.ListView c)
            {
                // The SelectedIndex callback reaches the binder only through GetOwner, so it does
                // nothing once the binder is gone.
                c.RegisterPropertyChangedCallback(global::Microsoft.UI.Xaml.Controls.Primitives.Selector.SelectedIndexProperty, 
                    new global::Microsoft.UI.Xaml.DependencyPropertyChangedCallback(this.OnSelectedIndexChanged));
            }

            private void OnSelectedIndexChanged(global::Microsoft.UI.Xaml.DependencyObject c, global::Microsoft.UI.Xaml.DependencyProperty d)
            {
                AudioTrackPicker.ListViewBinder e = this.GetOwner();
                if (e != null)
                {
                    e.UpdateTwoWayAudioTrackIndex();
                }
            }
        }
    }

    /// <summary>
    /// Lets the control drive its binder through EnsureBound, Bind and Unbind without knowing its
    /// concrete type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler", " 3.0.0.2602")]
    private interface IPickerBinding
    {
        void EnsureBound();

        void Bind();

        void Unbind();

        void RejectConnectionId(int c);
    }

    #region Helper interfaces for data-bound DependencyObjects (attaching via WeakReference)
    #pragma warning disable 0169 // Some interfaces might be unused. Ignore unused code warnings.
    #pragma warning disable 1591 // Ignore "Missing XML comment for publicly visible type or member"

    private interface IConnectorHost
    {
        global::System.WeakReference GetOwnerRef();

        void SetOwnerRef(global::System.WeakReference value);

        bool HasFlag(int index);

        void Attach(int index, global::Microsoft.UI.Xaml.Markup.IComponentConnector cc);
    }

    #pragma warning restore 0169
    #pragma warning restore 1591
    #endregion
}
