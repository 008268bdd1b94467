/*
 * Stores the working state of one media-server search view: the credentials, the radio button for
 * the source, a bindable collection of result images, paging position, querying flags, and handles
 * to a scroll viewer, a dispatcher timer and a cancellable search task. Only IsLoadingNextPage and
 * ItemSizeHeight notify bindings, each only when its value changes.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

public class SearchZspaceRelatedInfo : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public Zspace_credentials ZspaceCredential = new Zspace_credentials();

    public RadioButton ZspaceRadioButton = new RadioButton();

    private readonly ObservableCollection<ImageFileInfo> _imagesOfZspace = [];

    public ObservableCollection<ImageFileInfo> ImagesOfZspace
    {
        get
        {
            return _imagesOfZspace;
        }
    }
    public double ZspaceItemSizeMaxWidth = 0;

    public int _ZspacePageSize = 30;
    public int _ZspaceCurrentPage = 0;
    public bool _bQueryZspaceDataHaveReachEnd = false;
    public bool _bZspaceDataQuerying = false;

    private bool _isLoadingNextPage = false;
    public bool IsLoadingNextPage
    {
        get
        {
            return _isLoadingNextPage;
        }
        set
        {
            // Skipping the event when the value is unchanged keeps repeated true or false
            // assignments from re-triggering bound UI updates.
            if (_isLoadingNextPage != value)
            {
                _isLoadingNextPage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLoadingNextPage)));
            }
        }
    }

    public ScrollViewer _searchZspaceScrollViewer = null;

    /// <summary>
    /// The constructing thread must have a dispatcher queue. Otherwise GetForCurrentThread returns
    /// null, and CreateTimer throws before the constructor body runs.
    /// </summary>
    public readonly DispatcherQueueTimer _SearchZspaceScrollViewerVerticalScrollBarVisibilityMonitorTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

    public CancellationTokenSource _SearchZspaceVideosTokenSource;

    public Task _SearchZspaceVideosTask;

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

    public SearchZspaceRelatedInfo(Zspace_credentials zspaceCredential, RadioButton zspaceRadioButton, double zspaceItemSizeMaxWidth)
    {
        ZspaceCredential = zspaceCredential;
        ZspaceRadioButton = zspaceRadioButton;
        ZspaceItemSizeMaxWidth = zspaceItemSizeMaxWidth;
    }


}
