/*
 * Holds the state of one media-server search view: the credentials, the radio button that selects
 * it, a bindable list of result images, paging counters, busy flags, and handles to a scroll
 * viewer, a dispatcher timer and a cancellable search task. Only IsLoadingNextPage and
 * ItemSizeHeight raise PropertyChanged, and only when the value actually changes. Writes to the
 * public fields notify no one.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

public class SearchEmbyRelatedInfo : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public Emby_credentials EmbyCredential = new Emby_credentials();

    public RadioButton EmbyRadioButton = new RadioButton();

    /// <summary>
    /// The field is readonly, so the getter always returns the same instance and bindings stay
    /// attached to it. To refresh the results, clear the collection and add to it rather than
    /// replacing it.
    /// </summary>
    private readonly ObservableCollection<ImageFileInfo> _imagesOfEmby = [];

    public ObservableCollection<ImageFileInfo> ImagesOfEmby
    {
        get
        {
            return _imagesOfEmby;
        }
    }
    public double EmbyItemSizeMaxWidth = 0;

    public int _EmbyPageSize = 30;
    public int _EmbyCurrentPage = 0;
    public bool _bQueryEmbyDataHaveReachEnd = false;
    public bool _bEmbyDataQuerying = false;

    private bool _isLoadingNextPage = false;
    public bool IsLoadingNextPage
    {
        get
        {
            return _isLoadingNextPage;
        }
        set
        {
            if (_isLoadingNextPage != value)
            {
                _isLoadingNextPage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoadingNextPage)));
            }
        }
    }

    public ScrollViewer _searchEmbyScrollViewer = null;

    /// <summary>
    /// The timer is created from the current thread's dispatcher queue while the object is being
    /// constructed, so the object must be built on a UI thread. On any other thread
    /// GetForCurrentThread returns null, and this initializer throws.
    /// </summary>
    public readonly DispatcherQueueTimer _SearchEmbyScrollViewerVerticalScrollBarVisibilityMonitorTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

    public CancellationTokenSource _SearchEmbyVideosTokenSource;

    public Task _SearchEmbyVideosTask;

    private double _itemSizeHeight = 0;
    public double ItemSizeHeight
    {
        get
        {
            return _itemSizeHeight;
        }
        set 
        {
            if (_itemSizeHeight != value)
            {
                _itemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        } 
    }

    public SearchEmbyRelatedInfo(Emby_credentials embyCredential, RadioButton embyRadioButton, double embyItemSizeMaxWidth)
    {
        EmbyCredential = embyCredential;
        EmbyRadioButton = embyRadioButton;
        EmbyItemSizeMaxWidth = embyItemSizeMaxWidth;
    }


}
