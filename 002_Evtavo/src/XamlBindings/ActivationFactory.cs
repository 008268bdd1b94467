/*
 * Mirrors a native function table whose single extra slot follows the IInspectable entries, and
 * exposes that slot as a callable stdcall function pointer.
 */
using System;
using System.Runtime.InteropServices;
using WinRT;

namespace XamlBindings
{
    [Guid("00000035-0000-0000-C000-000000000046")]
    internal struct ActivationFactory
    {
        /// <summary>
        /// Same value as the Guid attribute, built from its numeric parts.
        /// </summary>
        internal static readonly Guid Iid = new (0x00000035, 0, 0, 0xC0, 0, 0, 0, 0, 0, 0, 0x46);
        public unsafe delegate* unmanaged[Stdcall]<nint, nint*, int> GetNativeFunction()
        {
            return (delegate* unmanaged[Stdcall]<nint, nint*, int>)nativeFunction;
        }
        public IInspectable.Vftbl Vtbl;
        /// <summary>
        /// Declared after Vtbl so this slot comes directly after the IInspectable entries in the
        /// struct's sequential layout.
        /// </summary>
        private unsafe void* nativeFunction;
    }
}
