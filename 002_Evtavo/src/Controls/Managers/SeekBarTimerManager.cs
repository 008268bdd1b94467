using Evtavo.Configuration;
using System;
using Microsoft.UI.Dispatching;
using CommunityToolkit.WinUI;
namespace Evtavo.Controls.Managers
{
    /// <summary>
    /// SeekBar 타이머 관리 클래스
    /// 버퍼링 타이머, 원래 위치 업데이트 타이머, Seek 타이머를 효율적으로 관리
    /// </summary>
    public class SeekBarTimerManager : IDisposable
    {
        #region Private Fields

        private readonly DispatcherQueue? _dispatcherQueue;
        private readonly DispatcherQueueTimer _bufferingTimer;
        private readonly DispatcherQueueTimer _seekTimer;
        private readonly DispatcherQueueTimer _originalPositionTimer;
        private readonly DispatcherQueueTimer _previewTooltipTimer;

        private TimeSpan _originalPosition;
        private bool _disposed = false;

        #endregion
        
        #region Events

        /// <summary>
        /// The argument is true when the indicator should show and false when it should hide.
        /// </summary>
        public event EventHandler<bool>? BufferingVisibilityChanged;
        
        #endregion
        
        #region Public Properties

        public TimeSpan OriginalPosition => _originalPosition;
        public event EventHandler? OriginalPositionUpdated;

        #endregion

        #region Constructor
        
        public SeekBarTimerManager()
        {
            // GetForCurrentThread returns null off a thread with a dispatcher, so construct this
            // on the UI thread or the CreateTimer calls below throw.
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
            
            _bufferingTimer = _dispatcherQueue!.CreateTimer();

            _seekTimer = _dispatcherQueue!.CreateTimer(); 
            _originalPositionTimer = _dispatcherQueue!.CreateTimer();
            _previewTooltipTimer = _dispatcherQueue!.CreateTimer();

            _originalPositionTimer.IsRepeating = false;
        }
        
        #endregion
        
        #region Buffering Timer Management
        
        /// <summary>
        /// 버퍼링 표시 타이머 시작 (지연 후 표시)
        /// </summary>
        /// <param name="onBufferingStart">버퍼링 시작 시 실행할 액션</param>
        public void StartBufferingTimer(Action onBufferingStart)
        {
            // Each call restarts the delay, so the indicator appears only if no new call comes
            // within BufferingDisplayDelay. Short stalls never show it.
            _bufferingTimer.Debounce(() =>
            {
                BufferingVisibilityChanged?.Invoke(this, true);
                onBufferingStart?.Invoke();
            }, SeekBarConfiguration.BufferingDisplayDelay, runOnFirstCall: false);
        }

        /// <summary>
        /// 버퍼링 타이머 중지 및 UI 숨김
        /// </summary>
        /// <param name="onBufferingEnd">버퍼링 종료 시 실행할 액션</param>
        public void StopBufferingTimer(Action onBufferingEnd)
        {
            // Enqueued rather than run inline, so the stop and the hide happen on the dispatcher
            // thread even when playback events arrive from another thread. They run later, not
            // before this method returns.
            _dispatcherQueue?.TryEnqueue(() =>
            {
                _bufferingTimer.Stop();
                BufferingVisibilityChanged?.Invoke(this, false);
                onBufferingEnd?.Invoke();
            });
        }

        #endregion

        #region Seek Timer Management

        /// <summary>
        /// Seek 지연 타이머 예약
        /// </summary>
        /// <param name="seekAction">실행할 Seek 액션</param>
        /// <param name="debounce">디바운스 적용 여부</param>
        public void ScheduleSeek(Action seekAction, bool debounce = true)
        {
            if (debounce)
            {
                // Only the last seekAction within SeekDebounceDelay runs. Earlier ones are
                // dropped, not queued.
                _seekTimer.Debounce(seekAction, SeekBarConfiguration.SeekDebounceDelay, runOnFirstCall: false);
            }
            else
            {
                // Cancels any pending debounced seek so it cannot fire after this immediate one
                // and jump back to an older position.
                _seekTimer.Stop();
                seekAction?.Invoke();
            }
        }

        /// <summary>
        /// Seek 타이머 중지
        /// </summary>
        public void StopSeek()
        {
            _seekTimer.Stop();
        }

        /// <summary>
        /// Seek 타이머 실행 중 여부
        /// </summary>
        public bool IsSeekTimerRunning => _seekTimer.IsRunning;

        #endregion

        #region Original Position Timer Management

        /// <summary>
        /// 원래 위치 업데이트 타이머 시작
        /// </summary>
        /// <param name="currentPosition">현재 재생 위치</param>
        public void UpdateOriginalPosition(TimeSpan currentPosition)
        {
            // With runOnFirstCall true, the first call records its position at once. Later calls
            // within OriginalPositionUpdateDelay are absorbed by the debounce. Each lambda
            // captures its own currentPosition.
            _originalPositionTimer.Debounce(() =>
            {
                _originalPosition = currentPosition;
                OriginalPositionUpdated?.Invoke(this, EventArgs.Empty);
            }, SeekBarConfiguration.OriginalPositionUpdateDelay, runOnFirstCall: true);
        }

        #endregion

        #region Preview Tooltip Timer Management

        /// <summary>
        /// 미리보기 툴팁 표시 타이머
        /// </summary>
        /// <param name="showTooltipAction">툴팁 표시 액션</param>
        public void SchedulePreviewTooltip(Action showTooltipAction)
        {
            // Each call restarts the delay, so the tooltip shows only after the pointer stays put
            // for PreviewTooltipDelay.
            _previewTooltipTimer.Debounce(showTooltipAction, SeekBarConfiguration.PreviewTooltipDelay, runOnFirstCall: false);
        }

        /// <summary>
        /// 미리보기 툴팁 타이머 중지
        /// </summary>
        public void StopPreviewTooltip()
        {
            _previewTooltipTimer.Stop();
        }

        #endregion

        #region IDisposable Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second Dispose does nothing. Timers are only stopped, so a later Start or Schedule
            // call can still run them.
            if (!_disposed && disposing)
            {
                _bufferingTimer?.Stop();
                _seekTimer?.Stop();
                _originalPositionTimer?.Stop();
                _previewTooltipTimer?.Stop();
                _disposed = true;
            }
        }

        #endregion
    }
}
