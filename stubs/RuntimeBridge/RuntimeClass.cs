// Stand-in for the native WinRT component RuntimeBridge.RuntimeClass, whose binary is not in the
// project. Only its projection (RuntimeBridge/*, ABI/RuntimeBridge/eg.cs) is; this gives that
// projection the class it marshals. As a managed class, a native pointer to it is the pointer of
// its managed wrapper.
namespace RuntimeBridge
{
    public sealed class RuntimeClass
    {
        public static object FromAbi(nint thisPtr)
        {
            return thisPtr == 0 ? null : global::WinRT.ComWrappersSupport.FindObject<RuntimeClass>(thisPtr);
        }
    }
}
