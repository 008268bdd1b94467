/*
 * Object-based delegates plus two plain structs: one holds a native handle, and the other pairs an
 * IUnknown vtable with its this pointer.
 */
using System;

namespace XamlBindings;

internal delegate void ObjectPairAction(object p0, object p1);

internal delegate object StringToObjectFunc(string p0);

internal delegate object ObjectFunc(object p0);

internal struct HandleHolder
{
	public nint Handle;
}

internal struct ComInterfacePointer
{
	public global::WinRT.Interop.IUnknownVftbl VTable;

	public nint ThisPointer;
}
