/*
 * Declares a callback that takes a SlotKind value and two strings.
 */
namespace App.Callbacks;

internal delegate void EnumNamePairAction(SlotKind p0, string p1, string p2);
