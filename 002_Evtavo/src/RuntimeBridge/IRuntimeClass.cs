/*
 * Internal WinRT interface with a fixed GUID that exposes one readable and writable 32-bit integer
 * property.
 */
using System;
using WinRT;

namespace RuntimeBridge
{
    [global::WinRT.WindowsRuntimeType("RuntimeBridge")]
    [global::System.Runtime.InteropServices.GuidAttribute("8A6DDE24-5114-52D1-BC3E-56ADAC64EC5A")]
    internal interface IRuntimeClass
    {
        global::System.Int32 MyProperty { get; set; }
    }
}
