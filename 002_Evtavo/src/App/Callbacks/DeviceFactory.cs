/*
 * Builds a Direct3D 11 device with BGRA support by trying three tiers in turn: hardware adapters
 * with video support, the same adapters without it, then the WARP software driver. Within a
 * hardware tier, the non-software adapter with the most dedicated video memory is tried first,
 * then every adapter in enumeration order. When no tier yields a device, CreateDevice throws
 * InvalidOperationException.
 */
using System;
using SharpDX.DXGI;
using DeviceCreationFlags = SharpDX.Direct3D11.DeviceCreationFlags;
using Device = SharpDX.Direct3D11.Device;
using DriverType = SharpDX.Direct3D.DriverType;

namespace App.Callbacks;

internal static class DeviceFactory
{
    private const string AppVendor = "Windows.Mobile";

    public static Device CreateDevice()
    {
        const DeviceCreationFlags flags =
            DeviceCreationFlags.VideoSupport |
            DeviceCreationFlags.BgraSupport;
        
        using var factory = new Factory2(false);

        // The ?? chain stops at the first non-null device; the second tier clears only the
        // VideoSupport bit, so every tier still asks for BGRA support.
        var device =
            TryCreateFromAdapters(factory, flags) ??
            TryCreateFromAdapters(factory, flags & ~DeviceCreationFlags.VideoSupport) ??
            TryCreateWarp(DeviceCreationFlags.BgraSupport);

        if (device is null)
            throw new InvalidOperationException(Resources.StringPool.RH());

        return device;
    }

    private static Device TryCreateFromAdapters(Factory2 factory, DeviceCreationFlags flags)
    {
        var adapters = factory.Adapters1;
        try
        {
            // 优先选择专用显存最大的显卡
            Adapter1 best = null;
            // Starting below zero lets an adapter that reports 0 bytes of dedicated memory still
            // be chosen.
            long bestVram = -1;
            foreach (var candidate in adapters)
            {
                var desc = candidate.Description1;
                // 跳过软件适配器（Microsoft Basic Render Driver / WARP）
                if ((desc.Flags & AdapterFlags.Software) != 0)
                    continue;
                var vram = (long)desc.DedicatedVideoMemory;
                if (vram > bestVram)
                {
                    bestVram = vram;
                    best = candidate;
                }
            }

            // 先尝试最优适配器
            if (best is not null)
            {
                try { return new Device(best, flags); }
                catch (SharpDX.SharpDXException) { }
            }

            // fallback：按枚举顺序逐一尝试
            foreach (var adapter in adapters)
            {
                // This pass tries every adapter, including the best one already tried and software
                // ones; each failure is swallowed so the next adapter gets a turn.
                try { return new Device(adapter, flags); }
                catch (SharpDX.SharpDXException) { }
            }
            return null;
        }
        finally
        {
            // Runs whether or not a device was made, disposing every enumerated adapter object.
            foreach (var adapter in adapters)
                adapter.Dispose();
        }
    }

    private static Device TryCreateWarp(DeviceCreationFlags flags)
    {
        try { return new Device(DriverType.Warp, flags); }
        catch (SharpDX.SharpDXException) { return null; }
    }
}
