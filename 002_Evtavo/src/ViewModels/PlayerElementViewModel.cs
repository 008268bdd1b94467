/*
 * Connects a player view to a PlayerElementMediaManager that it creates and owns, and passes
 * initialization, sizing, stop, disposal and progress calls on to it. The constructor activates it
 * as a messenger recipient. It answers requests for the current media player, raises an event when
 * a LibVLC mode switch is requested, re-initializes the player or toggles video visibility on the
 * UI dispatcher, and updates crop geometry on resize. The manager's clear-view event is re-raised
 * with this view model as sender.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;
using Evtavo.Messages;
using Evtavo.Playback;
using Evtavo.Services;
using Microsoft.UI.Xaml;
using System;
using System.Threading.Tasks;
using Evtavo.Controls.Managers;

namespace Evtavo.ViewModels;

public sealed partial class PlayerElementViewModel : ObservableRecipient, IRecipient<MediaVLCPlayerRequestMessage>,
    IRecipient<SwitchLibVLCModeMessage>, IRecipient<PlayerSizeResizedMessage>,
    IRecipient<ReInitializePlayerMessage>, IRecipient<SuspendVideoRenderMessage>, IDisposable
{
    [ObservableProperty] private Visibility videoViewVisibility;

    public event EventHandler<EventArgs>? ClearViewRequested;
    public event EventHandler? OnSwitchLibVLCSharpModeEvent;

    public Guid ClassUniqueId { get; private set; }
    public MediaPlayerKitPlayer? PlayerKitPlayer => mediaManager?.PlayerKitPlayer;
    public IMediaPlayer? MediaVlcPlayer => mediaManager?.MediaPlayer;

    /// <summary>
    /// Passed to the manager on every initialization, including re-initialization by message, so it
    /// must be set before InitializeAsync; defaults to an empty array.
    /// </summary>
    public string[] CurrSwapChainOptions = [];

    private readonly PlayerElementService PlayerElementService;
    private readonly PlayerElementMediaManager mediaManager;
    private readonly object mDisposeLock = new object();
    private bool disposed;

    public PlayerElementViewModel(PlayerElementService playerElementService,
        ILocalSettingsService settingsService,
        ISystemMediaTransportControlsService transportControlsService)
    {
        PlayerElementService = playerElementService;
        mediaManager = new PlayerElementMediaManager(playerElementService, transportControlsService);
        mediaManager.ClearViewRequested += OnClearViewRequested;
        // A fresh Guid keys this instance in DisposeCollectHelper and also tags the creation and
        // disposal log lines.
        RegisterDisposeObject();
        // Activating the recipient registers the IRecipient handlers with the messenger; Dispose
        // deactivates it again.
        IsActive = true;
    }
    private void RegisterDisposeObject()
    {
        ClassUniqueId = Guid.NewGuid();
        App.GetService<DisposeCollectHelper>().AddDisposeObject(this, ClassUniqueId.ToString());
        LogService.Log($"创建VM={this}: {ClassUniqueId}");
    }
    private void OnClearViewRequested(object? sender, EventArgs e)
    {
        ClearViewRequested?.Invoke(this, e);
    }
    #region RegisterViewEvents
    public void Dispose()
    {
        // 调用Dispose重载
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    protected void Dispose(bool disposing)
    {
        // The lock and the disposed flag make repeated or concurrent Dispose calls do the cleanup
        // only once.
        lock (mDisposeLock)
        {
            if (disposed) return;

            if (disposing)
            {
                // 清理托管资源
                if (mediaManager != null)
                {
                    mediaManager.ClearViewRequested -= OnClearViewRequested;
                    mediaManager.Dispose();
                }
                LogService.Log($"{this}销毁VM{ClassUniqueId}");
            }
            // Runs even when disposing is false, so messenger registration is always removed.
            this.IsActive = false;
            disposed = true;
        }
    }
    #endregion

    #region MediaPlayerControl
    public void Receive(MediaVLCPlayerRequestMessage message)
    {
        // If another recipient has already answered, returning here avoids a second Reply, which
        // the toolkit's request message does not allow.
        if (message.HasReceivedResponse)
            return;
        message.Reply(MediaVlcPlayer);
    }
    public void Receive(SwitchLibVLCModeMessage message)
    {
        OnSwitchLibVLCSharpModeEvent?.Invoke(this, EventArgs.Empty);
    }
    public async Task<bool> InitializeAsync()
    {
        return await mediaManager.InitializeAsync(CurrSwapChainOptions);
    }
    public void Receive(ReInitializePlayerMessage message)
    {
        // The handler returns at once; re-initialization runs later on the UI thread, and the
        // async void lambda means its failures are not seen by the sender.
        UIDispatcher.TryEnqueue(async void () =>
        {
            await mediaManager.InitializeAsync(CurrSwapChainOptions);
        });
    }
    // The arguments are typed loosely so that the XAML compiler of the Linux build accepts the x:Bind event.
    public void OnSizeChanged(object sender, object args)
    {
        // Throws InvalidCastException if args is not a SizeChangedEventArgs.
        mediaManager.UpdateViewSize(((SizeChangedEventArgs)args).NewSize);
    }
    public void Receive(PlayerSizeResizedMessage message)
    {
        mediaManager.UpdateVLCPlayerCropGeometry();
    }
    public void Receive(SuspendVideoRenderMessage message)
    {
        UIDispatcher.TryEnqueue(() =>
        {
            // A Suspend message of true collapses the video view, and false makes it visible
            // again.
            VideoViewVisibility = message.Suspend ? Visibility.Collapsed : Visibility.Visible;
        });
    }
    public void SendProgressChangedMessage()
    {
        mediaManager.SendProgressUpdate();
    }


    public void StopMediaPlayer()
    {
        mediaManager.Stop();

    }

    public async Task DisposeMediaPlayerAsync()
    {
        await mediaManager.DisposeMediaPlayerAsync();
    }
    public void UnloadMediaPlayerEvent()
    {

    }
    public void SendMediaPlayerChangedMessage(IMediaPlayer mediaPlayer)
    {
        WeakReferenceMessenger.Default.Send(new VLCMediaPlayerChangedMessage(mediaPlayer));
    }
    #endregion
}
