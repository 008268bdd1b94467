namespace Evtavo.Models;

/// <summary>The page state that a played item carries back to the page it was opened from (JSON in PlayRelatedInfo.PageParameter).</summary>
public class MediaPageParameter
{
    public object? ShareDataPackage { get; set; }

    public object? ParentViewModel { get; set; }
}
