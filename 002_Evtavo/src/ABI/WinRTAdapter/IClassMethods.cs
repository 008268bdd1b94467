namespace ABI.WinRTAdapter
{
    /// <summary>
    /// Calls IClass on the native object through its vtable: slots 6 and 7 are the MyProperty
    /// getter and setter, after IInspectable.
    /// </summary>
    internal static class IClassMethods
    {
        public static unsafe int get_MyProperty(global::WinRT.IObjectReference _obj)
        {
            var thisPtr = _obj.ThisPtr;
            int __retval = default;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<nint, int*, int>**)thisPtr)[6](thisPtr, &__retval));
            return __retval;
        }

        public static unsafe void set_MyProperty(global::WinRT.IObjectReference _obj, int value)
        {
            var thisPtr = _obj.ThisPtr;
            global::WinRT.ExceptionHelpers.ThrowExceptionForHR((*(delegate* unmanaged[Stdcall]<nint, int, int>**)thisPtr)[7](thisPtr, value));
        }
    }
}
