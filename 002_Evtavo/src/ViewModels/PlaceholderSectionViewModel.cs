namespace Evtavo.ViewModels;

/// <summary>
/// Keeps a server section's place on the home page while its content loads; the loader replaces
/// it in SectionPanelList, or removes it when the section can't be loaded.
/// </summary>
public partial class PlaceholderSectionViewModel : HomeSectionViewModel
{
    public PlaceholderSectionViewModel() : base(0)
    {
    }
}
