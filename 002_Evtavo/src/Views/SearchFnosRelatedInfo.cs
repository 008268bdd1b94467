/*
 * Keeps everything one media-server search view needs between calls: the credentials, the radio
 * button that picks the source, the result images bound to the UI, paging position, in-flight
 * flags, and handles to the scroll viewer, a dispatcher timer and a cancellable search task.
 * Change notification exists only for IsLoadingNextPage and ItemSizeHeight, and each fires only on
 * a real change.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using Microsoft.UI.Dispatching;
using Evtavo.Helpers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;

namespace Evtavo.Views;

public class SearchFnosRelatedInfo : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public Fnos_credentials FnosCredential = new Fnos_credentials();

    public RadioButton FnosRadioButton = new RadioButton();

    private readonly ObservableCollection<ImageFileInfo> _imagesOfFnos = [];

    public ObservableCollection<ImageFileInfo> ImagesOfFnos
    {
        get
        {
            return _imagesOfFnos;
        }
    }
    public double FnosItemSizeMaxWidth = 0;

    /// <summary>
    /// The paging defaults are 30 items per request and a starting page of 0. Neither the
    /// end-reached flag nor the querying flag is set at the start.
    /// </summary>
    public int _FnosPageSize = 30;
    public int _FnosCurrentPage = 0;
    public bool _bQueryFnosDataHaveReachEnd = false;
    public bool _bFnosDataQuerying = false;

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

    public ScrollViewer _searchFnosScrollViewer = null;

    public readonly DispatcherQueueTimer _SearchFnosScrollViewerVerticalScrollBarVisibilityMonitorTimer = DispatcherQueue.GetForCurrentThread().CreateTimer();

    public CancellationTokenSource _SearchFnosVideosTokenSource;

    public Task _SearchFnosVideosTask;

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

    /// <summary>
    /// The constructor replaces the default credentials and radio button created by the field
    /// initializers. A null argument is stored as it is, because nothing checks for null.
    /// </summary>
    public SearchFnosRelatedInfo(Fnos_credentials fnosCredential, RadioButton fnosRadioButton, double fnosItemSizeMaxWidth)
    {
        FnosCredential = fnosCredential;
        FnosRadioButton = fnosRadioButton;
        FnosItemSizeMaxWidth = fnosItemSizeMaxWidth;
    }


}
