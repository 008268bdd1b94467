/*
 * Ties pointer input on the player controls to two interaction flags on the page's view model.
 * RegisterEventHandlers finds the SeekBar and each Button under the page's _PlayerControls and
 * attaches routed pointer handlers. UnRegisterEventHandlers detaches the same event and handler
 * pairs. Press, hover and release on the seek bar drive SeekBarPointerInteracting, and hover on
 * the buttons drives ControlButtonPointerInteracting. Each call looks the controls up again, so
 * unregistering only reaches controls that are still in the visual tree.
 */
using System.Linq;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.WinUI;
using Evtavo.Controls;
using Evtavo.ViewModels;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Views;

/// <summary>
/// PlayerPage 事件处理器管理类
/// 负责管理控件的Pointer事件处理器的注册和注销
/// </summary>
public class PlayerPageEventHandlers
{
    /// <summary>
    /// The page whose _PlayerControls subtree is searched on every call, and whose controls get
    /// focus after a seek.
    /// </summary>
    private readonly PlayerPage _page;
    private readonly PlayerPageViewModel _viewModel;

    public PlayerPageEventHandlers(PlayerPage playerPage, PlayerPageViewModel viewModel)
    {
        _page = playerPage;
        _viewModel = viewModel;
    }

    /// <summary>
    /// 注册所有控件的事件处理器
    /// </summary>
    public void RegisterEventHandlers()
    {
        RegisterSeekBarEventHandlers();
        RegisterControlButtonEventHandlers();
    }

    /// <summary>
    /// 注销所有控件的事件处理器
    /// </summary>
    public void UnRegisterEventHandlers()
    {
        UnRegisterSeekBarEventHandlers();
        UnRegisterControlButtonEventHandlers();
    }

    private void RegisterSeekBarEventHandlers()
    {
        // The control is looked up here rather than cached. Guard throws when no SeekBar is found,
        // so both registering and unregistering fail if it is absent.
        var seekBar = _page._PlayerControls.FindDescendant<SeekBar>();
        Guard.IsNotNull(seekBar, nameof(seekBar));

        // Passing true makes the handler run even after the control has marked the event handled,
        // so press, release and cancel are still seen when the SeekBar handles them itself.
        seekBar.AddHandler(
            UIElement.PointerPressedEvent,
            new PointerEventHandler(SeekBar_PointerPressed),
            true
        );
        seekBar.AddHandler(
            UIElement.PointerReleasedEvent,
            new PointerEventHandler(SeekBar_PointerReleasedOrCanceled),
            true
        );
        seekBar.AddHandler(
            UIElement.PointerCanceledEvent,
            new PointerEventHandler(SeekBar_PointerReleasedOrCanceled),
            true
        );
        // Entering reuses the press handler, so just hovering over the bar sets the flag. Entered
        // and exited pass false, so they run only for events not already handled.
        seekBar.AddHandler(
            UIElement.PointerEnteredEvent,
            new PointerEventHandler(SeekBar_PointerPressed),
            false
        );
        seekBar.AddHandler(
            UIElement.PointerExitedEvent,
            new PointerEventHandler(SeekBar_PointerExited),
            false
        );
    }

    private void UnRegisterSeekBarEventHandlers()
    {
        var seekBar = _page._PlayerControls.FindDescendant<SeekBar>();
        Guard.IsNotNull(seekBar, nameof(seekBar));

        // Each removal builds a new delegate over the same method and instance as its
        // registration. Keep these event and handler pairs identical to
        // RegisterSeekBarEventHandlers.
        seekBar.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(SeekBar_PointerPressed));
        seekBar.RemoveHandler(
            UIElement.PointerReleasedEvent,
            new PointerEventHandler(SeekBar_PointerReleasedOrCanceled)
        );
        seekBar.RemoveHandler(
            UIElement.PointerCanceledEvent,
            new PointerEventHandler(SeekBar_PointerReleasedOrCanceled)
        );
        seekBar.RemoveHandler(UIElement.PointerEnteredEvent, new PointerEventHandler(SeekBar_PointerPressed));
        seekBar.RemoveHandler(UIElement.PointerExitedEvent, new PointerEventHandler(SeekBar_PointerExited));
    }

    private void RegisterControlButtonEventHandlers()
    {
        // This is a lazy query over the current subtree, and unregistering runs it again. Buttons
        // added or removed between the two calls are therefore not matched.
        var controlButtons = _page._PlayerControls.FindDescendants().OfType<Button>();
        foreach (var button in controlButtons)
        {
            Guard.IsNotNull(button, nameof(button));

            // Press, release and cancel all clear the flag, and only entering sets it.
            // handledEventsToo is true because a Button marks its pointer press and release
            // handled.
            button.AddHandler(
                UIElement.PointerPressedEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled),
                true
            );
            button.AddHandler(
                UIElement.PointerReleasedEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled),
                true
            );
            button.AddHandler(
                UIElement.PointerCanceledEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled),
                true
            );
            button.AddHandler(
                UIElement.PointerEnteredEvent,
                new PointerEventHandler(ControlButton_PointerEntered),
                false
            );
            button.AddHandler(
                UIElement.PointerExitedEvent,
                new PointerEventHandler(ControlButton_PointerExited),
                false
            );
        }
    }

    private void UnRegisterControlButtonEventHandlers()
    {
        var controlButtons = _page._PlayerControls.FindDescendants().OfType<Button>();
        foreach (var button in controlButtons)
        {
            Guard.IsNotNull(button, nameof(button));

            button.RemoveHandler(
                UIElement.PointerPressedEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled)
            );
            button.RemoveHandler(
                UIElement.PointerReleasedEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled)
            );
            button.RemoveHandler(
                UIElement.PointerCanceledEvent,
                new PointerEventHandler(ControlButton_PointerReleasedOrCanceled)
            );
            button.RemoveHandler(
                UIElement.PointerEnteredEvent,
                new PointerEventHandler(ControlButton_PointerEntered)
            );
            button.RemoveHandler(
                UIElement.PointerExitedEvent,
                new PointerEventHandler(ControlButton_PointerExited)
            );
        }
    }

    #region Event Handlers

    private void SeekBar_PointerPressed(object sender, PointerRoutedEventArgs e)
    {
        _viewModel.SeekBarPointerInteracting = true;
    }

    private void SeekBar_PointerReleasedOrCanceled(object sender, PointerRoutedEventArgs e)
    {
        _viewModel.SeekBarPointerInteracting = false;
        // After release or cancel, _PlayerControls is asked to focus its primary button with
        // FocusState.Pointer.
        _page._PlayerControls.FocusPrimaryButton(FocusState.Pointer);
    }

    private void SeekBar_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        // Leaving the bar clears the flag but does not move focus.
        _viewModel.SeekBarPointerInteracting = false;
    }

    private void ControlButton_PointerReleasedOrCanceled(object sender, PointerRoutedEventArgs e)
    {
        // This handler is also wired to PointerPressed, so pressing a button clears the flag that
        // hovering set.
        _viewModel.ControlButtonPointerInteracting = false;
    }

    private void ControlButton_PointerEntered(object sender, PointerRoutedEventArgs e)
    {
        _viewModel.ControlButtonPointerInteracting = true;
    }

    private void ControlButton_PointerExited(object sender, PointerRoutedEventArgs e)
    {
        _viewModel.ControlButtonPointerInteracting = false;
    }

    #endregion
}
