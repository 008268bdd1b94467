/*
 * Gathers the per-view state of one media-server search: the credentials, the radio button that
 * selects it, an observable list of result images for binding, paging counters, busy flags, and
 * references to a scroll viewer, a dispatcher timer and a cancellable search task. PropertyChanged
 * is raised only by IsLoadingNextPage and ItemSizeHeight, and only when the value differs from the
 * stored one.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

public class SearchJellyfinRelatedInfo : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public Jellyfin_credentials JellyfinCredential = new Jellyfin_credentials();

    public RadioButton JellyfinRadioButton = new RadioButton();

    private readonly ObservableCollection<ImageFileInfo> _imagesOfJellyfin = [];

    public ObservableCollection<ImageFileInfo> ImagesOfJellyfin
    {
        get
        {
            return _imagesOfJellyfin;
        }
    }
    public double JellyfinItemSizeMaxWidth = 0;

    public int _JellyfinPageSize = 30;
    public int _JellyfinCurrentPage = 0;
    public bool _bQueryJellyfinDataHaveReachEnd = false;
    public bool _bJellyfinDataQuerying = false;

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

    public ScrollViewer _searchJellyfinScrollViewer = null;

    public readonly DispatcherQueueTimer _SearchJellyfinScrollViewerVerticalScrollBarVisibilityMonitorTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

    /// <summary>
    /// The token source and the task start out null and remain null until they are assigned.
    /// Anything that cancels or awaits them must check for null first.
    /// </summary>
    public CancellationTokenSource _SearchJellyfinVideosTokenSource;

    public Task _SearchJellyfinVideosTask;

    private double _itemSizeHeight = 0;
    public double ItemSizeHeight
    {
        get
        {
            return _itemSizeHeight;
        }
        set
        {
            // This uses plain double inequality, so assigning an equal value raises no event. NaN
            // never equals itself, so assigning NaN notifies every time.
            if (_itemSizeHeight != value)
            {
                _itemSizeHeight = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ItemSizeHeight)));
            }
        }
    }

    public SearchJellyfinRelatedInfo(Jellyfin_credentials jellyfinCredential, RadioButton jellyfinRadioButton, double jellyfinItemSizeMaxWidth)
    {
        JellyfinCredential = jellyfinCredential;
        JellyfinRadioButton = jellyfinRadioButton;
        JellyfinItemSizeMaxWidth = jellyfinItemSizeMaxWidth;
    }


}
