/*
 * Creates two timers on one dispatcher queue and exposes them through properties, so callers set
 * intervals and ticks and start them. StopAllTimers and Dispose stop both timers together. Dispose
 * only stops them, and only its first call has any effect.
 */
using System;
using Microsoft.UI.Dispatching;

namespace Evtavo.Views;

/// <summary>
/// PlayerPage 定时器管理类
/// 负责集中管理所有DispatcherQueueTimer
/// </summary>
public class PlayerPageTimerManager : IDisposable
{
    private readonly DispatcherQueueTimer _delayFlyoutOpenTimer;
    private readonly DispatcherQueueTimer _delayHideAudioTrackSubtitlePickerTimer;
    /// <summary>
    /// Set by the first Dispose, so later calls skip stopping the timers.
    /// </summary>
    private bool _disposed;

    public PlayerPageTimerManager(DispatcherQueue dispatcherQueue)
    {
        _delayFlyoutOpenTimer = dispatcherQueue.CreateTimer();
        _delayHideAudioTrackSubtitlePickerTimer = dispatcherQueue.CreateTimer();
    }

    /// <summary>
    /// 延迟飞出打开定时器
    /// </summary>
    public DispatcherQueueTimer DelayFlyoutOpenTimer => _delayFlyoutOpenTimer;

    /// <summary>
    /// 延迟隐藏音轨和字幕菜单定时器
    /// </summary>
    public DispatcherQueueTimer DelayHideAudioTrackSubtitlePickerTimer => _delayHideAudioTrackSubtitlePickerTimer;

    /// <summary>
    /// 停止所有定时器
    /// </summary>
    public void StopAllTimers()
    {
        _delayFlyoutOpenTimer?.Stop();
        _delayHideAudioTrackSubtitlePickerTimer?.Stop();
    }

    public void Dispose()
    {
        if (!_disposed)
        {
            StopAllTimers();
            _disposed = true;
        }
    }
}
