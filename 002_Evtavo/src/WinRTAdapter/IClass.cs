/*
 * Internal WinRT interface with a fixed GUID that declares one 32-bit integer property. The Class
 * wrapper reads and writes that property through the ABI helpers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using WinRT;
using WinRT.Interop;

namespace WinRTAdapter
{
    [global::WinRT.WindowsRuntimeType("WinRTAdapter")]
    [global::System.Runtime.InteropServices.GuidAttribute("C405C6E9-9952-5C3B-A6EA-326EE2E61CED")]
    internal interface IClass
    {
        public global::System.Int32 MyProperty { get; set; }


    }
}
#pragma warning restore
