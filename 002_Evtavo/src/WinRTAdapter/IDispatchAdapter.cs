namespace WinRTAdapter
{
    /// <summary>
    /// The default interface of DispatchAdapter. The code does not show its Guid, so none is set.
    /// </summary>
    [global::WinRT.WindowsRuntimeType("WinRTAdapter")]
    internal interface IDispatchAdapter
    {
    }
}
