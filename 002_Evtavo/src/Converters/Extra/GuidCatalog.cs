namespace Evtavo.Converters.Extra;

/// <summary>
/// Interface ids that the WinRT marshalling code asks for, read from the interfaces' Guid
/// attributes.
/// </summary>
internal static class GuidCatalog
{
    /// <summary>
    /// The default interface of RuntimeBridge.RuntimeClass.
    /// </summary>
    public static string GetRuntimeClassIid() => typeof(global::RuntimeBridge.IRuntimeClass).GUID.ToString();
}
