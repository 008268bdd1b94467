using Evtavo.ViewModels;

namespace Evtavo.Controls.Managers;

/// <summary>
/// Aspect-ratio handling of the player controls. The controls create it with their view model;
/// the crop itself is computed by PlayerElementService and applied by PlayerElementMediaManager.
/// </summary>
public class AspectRatioManager
{
    private readonly PlayerControlsViewModel _viewModel;

    public AspectRatioManager(PlayerControlsViewModel viewModel)
    {
        _viewModel = viewModel;
    }
}
