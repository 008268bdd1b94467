namespace Evtavo.Views;

/// <summary>
/// Asset paths of the sign-in page. The code does not show the logo's path, so it is empty.
/// </summary>
internal static class R
{
    internal static class UI
    {
        public const string nixfilm_transparent = "";
    }
}
