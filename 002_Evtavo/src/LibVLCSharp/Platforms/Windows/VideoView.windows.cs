using LibVLCSharp.Platforms.Windows;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System;
using LibVLCSharp.Platforms.Windows;
using LibVLCSharp.Shared;
using LibVLCSharp.Shared.Structures;
using WinRT;
using System.Numerics;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Controls;
using WinUIEx;
using Microsoft.UI;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Windowing;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace LibVLCSharp.Platforms.Windows
{
    /// <summary>
    /// Video view on Windows
    /// </summary>
    public class _VideoView : _VideoView<InitializedEventArgs>
    {
        /// <summary>
        /// Concrete implementation of the video view initialized event args
        /// </summary>
        protected override InitializedEventArgs CreateInitializedEventArgs()
        {
            // The surface's swap chain options travel with the event, so handlers can pass them on
            // when they create the LibVLC engine for this view.
            return new InitializedEventArgs(SwapChainOptions);
        }
    }

    /// <summary>
    /// Video view on Windows
    /// </summary>
    public abstract class _VideoView<TInitializedEventArgs> : _VideoViewBase where TInitializedEventArgs : EventArgs
    {
        /// <summary>
        /// Event raised when the underlying MediaPlayer view and the VLC instance have been initialized
        /// subscribe to this event when you need to trigger actions that rely on the MediaPlayer view
        /// </summary>
        public event EventHandler<TInitializedEventArgs>? Initialized;

        /// <summary>
        /// Abstract factory to create the correct InitializedEventArgs for the implementation of VideoView
        /// </summary>
        protected abstract TInitializedEventArgs CreateInitializedEventArgs();

        /// <inheritdoc/>
        protected override void OnInitialized()
        {
            // The args are built on each call, and only when someone subscribes. With no
            // subscribers the factory is never called and nothing is raised.
            Initialized?.Invoke(this, CreateInitializedEventArgs());
        }
    }
}
