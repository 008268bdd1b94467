/*
 * Declares the delegates, enums and structs that carry player input and window data in a fixed
 * memory layout. The structs use sequential or explicit layout with 8-byte packing, so field order
 * and offsets are pinned. An ArgumentBlock holds flags, an EntryKind category and a ValueUnion
 * whose members all start at offset zero. One block can therefore carry a number, a pointer,
 * bounds, a header, a descriptor or a payload, and the reader must use the member that the writer
 * filled.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Callbacks;

/// <summary>
/// The block is passed by readonly reference, so the handler reads the caller's copy without
/// duplicating it and cannot modify it.
/// </summary>
internal delegate void InputEventHandler(in ArgumentBlock ev);

internal delegate string NameProvider();

/// <summary>
/// Values fall in blocks by hundreds: 0 to 6, 100 to 104, 200 to 202, 300 to 302, 400 and 401, 500
/// and 501, 600 and 601.
/// </summary>
internal enum CodeKind
{
	Code0 = 0,
	Code1 = 1,
	Code2 = 2,
	Code3 = 3,
	Code4 = 4,
	Code5 = 5,
	Code6 = 6,
	Code100 = 100,
	Code101 = 101,
	Code102 = 102,
	Code103 = 103,
	Code104 = 104,
	Code200 = 200,
	Code201 = 201,
	Code202 = 202,
	Code300 = 300,
	Code301 = 301,
	Code302 = 302,
	Code400 = 400,
	Code401 = 401,
	Code500 = 500,
	Code501 = 501,
	Code600 = 600,
	Code601 = 601
}

internal enum SlotKind
{
	Slot0,
	Slot1,
	Slot2,
	Slot3,
	Slot4,
	Slot5,
}

internal enum EntryKind
{
	Entry0,
	Entry1,
	Entry2,
	Entry3,
	Entry4,
	Entry5,
	Entry6,
	Entry7,
	Entry8,
	Entry9,
	Entry10,
	Entry11,
	Entry12,
	Entry13,
	Entry14,
	Entry15,
	Entry16,
	Entry17
}

internal enum ModeKind
{
	Mode0 = 0,
	Mode1 = 1,
	Mode2 = 2
}

/// <summary>
/// HandleA to HandleC are pointer-sized, so the size and the offsets of the later fields differ
/// between 32-bit and 64-bit processes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct WindowMessageData
{
	public uint Flags;

	public int Size;

	public InfoBlock Category;

	public nint HandleA;

	public nint HandleB;

	public nint HandleC;

	public int Left;

	public int Top;

	public float Scale;

	public int Right;

	public int Bottom;
}

[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct Bounds
{
	public double MinX;

	public double MinY;

	public double MaxX;

	public double MaxY;

	public long Tag;
}

[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct PayloadData
{
	public StepKind Kind;

	public int Extra;

	public nint Pointer;
}

/// <summary>
/// Every field overlays offset zero, so a write to one member overwrites the bytes the others read.
/// The union is at least 40 bytes, because Bounds holds four doubles and a long.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 8)]
internal struct ValueUnion
{
	[FieldOffset(0)] public ObjectHandle ObjectRef;

	[FieldOffset(0)] public double Number;

	[FieldOffset(0)] public Bounds Bounds;

	/// <summary>
	/// FloatX, FloatY and FloatZ all overlay the same four bytes, so a write through any one of
	/// them is visible through the other two.
	/// </summary>
	[FieldOffset(0)] public float FloatX;

	[FieldOffset(0)] public float FloatY;

	[FieldOffset(0)] public Header Header;

	/// <summary>
	/// Overlays Header exactly, so both names read the same bytes; Pointer and PointerCopy share
	/// their bytes in the same way.
	/// </summary>
	[FieldOffset(0)] public Header HeaderCopy;

	[FieldOffset(0)] public nint Pointer;

	[FieldOffset(0)] public Descriptor DescriptorValue;

	[FieldOffset(0)] public float FloatZ;

	[FieldOffset(0)] public int IntValue;

	[FieldOffset(0)] public nint PointerCopy;

	[FieldOffset(0)] public PayloadData Payload;
}

[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct Header
{
	public int Count;

	public InfoBlock Info;
}

[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct Descriptor
{
	public int Width;

	public int Height;

	public int Depth;

	public ModeKind Mode;
}

[StructLayout(LayoutKind.Sequential, Pack = 8)]
internal struct ArgumentBlock
{
	public uint Flags;

	public EntryKind Category;

	/// <summary>
	/// Read only the member that matches what the producer wrote, because every other member
	/// reinterprets the same bytes.
	/// </summary>
	public ValueUnion Value;
}
