using Microsoft.UI.Xaml;

namespace Evtavo.ViewModels;

/// <summary>
/// Layout constants of one kind of home section: the grid padding, the margin around each tile,
/// the narrowest tile, the widest tile when only one or two items are shown (0 = no cap) and the
/// number of rows shown.
/// </summary>
public sealed record SectionLayoutConfig(Thickness GridViewPadding, Thickness ItemHorizonMargin, double ItemMinWidth, double ItemMaxWidth, int MaxRows);
