namespace XamlBindings;

internal static class BaseConstants
{
	/// <summary>
	/// Fixed base value shared through a static import by the binding code.
	/// </summary>
	public const uint BaseCode = 1001U;
}
