// Stand-in for the WinUI flavour of LibVLCSharp (its Windows asset group is not served; the app
// references the netstandard2.0 library): the video view base that
// LibVLCSharp/Platforms/Windows/VideoView.windows.cs derives from, and its initialized event
// arguments. The view hosts a SwapChainPanel and reports itself initialized once loaded; the D3D11
// swap chain that the real base hands to LibVLC is not rebuilt (a renderer), so SwapChainOptions
// stays empty and LibVLC draws into the window handle instead.
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace LibVLCSharp.Platforms.Windows
{
    /// <summary>Carries the LibVLC options that bind the view's swap chain.</summary>
    public class InitializedEventArgs : EventArgs
    {
        public InitializedEventArgs(string[] swapChainOptions) => SwapChainOptions = swapChainOptions;

        public string[] SwapChainOptions { get; }
    }

    /// <summary>A control with a SwapChainPanel that reports when it is ready.</summary>
    public abstract class _VideoViewBase : ContentControl
    {
        protected _VideoViewBase()
        {
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            Content = Panel = new SwapChainPanel();
            Loaded += (_, _) => OnInitialized();
        }

        protected SwapChainPanel Panel { get; }

        /// <summary>The LibVLC options of the swap chain; empty in this stand-in.</summary>
        public string[] SwapChainOptions { get; protected set; } = [];

        protected abstract void OnInitialized();
    }
}
