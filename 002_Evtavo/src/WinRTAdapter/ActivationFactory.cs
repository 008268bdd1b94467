using System;
using WinRT;
using WinRT.Interop;

namespace WinRTAdapter
{
    /// <summary>
    /// Activates the native runtime class named like T through its activation factory
    /// (IActivationFactory.ActivateInstance, vtable slot 6).
    /// </summary>
    internal static class ActivationFactory<T>
    {
        public static unsafe IObjectReference ActivateInstance<I>()
        {
            IObjectReference factory = global::WinRT.ActivationFactory.Get(typeof(T).FullName);
            nint instance = 0;
            ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<nint, nint*, int>**)factory.ThisPtr)[6](factory.ThisPtr, &instance));
            return ObjectReference<I>.Attach(ref instance, IID.IID_IInspectable);
        }
    }

    internal static class InterfaceIIDs
    {
        public static readonly Guid IInspectable_IID = IID.IID_IInspectable;
    }
}
