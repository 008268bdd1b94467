using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Dispatching;
using Evtavo.ViewModels;
using Evtavo.Enums;
using Evtavo.Messages;
using CommunityToolkit.Mvvm.Messaging;
using Windows.Graphics;
using Windows.System;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Manager for PlayerControls UI state to reduce code-behind complexity
/// </summary>
public class PlayerControlsUIStateManager
{
    private readonly PlayerControlsViewModel _viewModel;
    private readonly UserControl _parentControl;

    public PlayerControlsUIStateManager(PlayerControlsViewModel viewModel, UserControl parentControl)
    {
        _viewModel = viewModel;
        _parentControl = parentControl;
    }

    /// <summary>
    /// Updates the visual state of the player controls
    /// </summary>
    public void UpdateVisualState(string stateName)
    {
        // The final true makes the change animate through any VisualTransition defined for it; an
        // unknown state name is ignored by GoToState, which then returns false.
        VisualStateManager.GoToState(_parentControl, stateName, true);
    }

    /// <summary>
    /// Shows or hides specific control elements
    /// </summary>
    public void SetControlVisibility(string controlName, Visibility visibility)
    {
        // FindName resolves x:Name within this control's namescope, so a missing name or an
        // element of another type leaves the UI untouched.
        var element = _parentControl.FindName(controlName) as FrameworkElement;
        if (element != null)
        {
            element.Visibility = visibility;
        }
    }

    /// <summary>
    /// Focuses the primary action button
    /// </summary>
    public void FocusPrimaryButton()
    {
        var button = _parentControl.FindName("PrimaryActionButton") as Button;
        button?.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// Focuses a specific button with the given focus state
    /// </summary>
    public void FocusButton(string BtnName, FocusState focusReason)
    {
        // Only Button elements can be focused here; a name that resolves to any other control type
        // does nothing.
        var button = _parentControl.FindName(BtnName) as Button;
        button?.Focus(focusReason);
    }
}
