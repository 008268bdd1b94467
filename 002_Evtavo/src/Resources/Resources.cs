namespace Resources;

/// <summary>
/// Hidden strings that the code reads as properties. As with StringPool, their text is not part of
/// the project, so each is empty. Partial, so that each part adds the members its files read.
/// </summary>
internal static partial class Resources
{
    public static string s100shZ => "";
    public static string sBKrw3 => "";
    public static string sTAncA => "";
    public static string sjQUuR => "";
    public static string smMA31 => "";
    public static string svUDR5 => "";
}
