using LibVLCSharp.Shared;
using System;
using System.Collections.Generic;
using Evtavo.Playback;
using Evtavo.Contracts.Services;
using Evtavo.Helpers;

namespace Evtavo.Services
{
    /// <summary>
    /// created manually to implement media player vlc
    /// </summary>
    public sealed class MediaLibVlcService : IDisposable
	{
        #region Media player related
		public LibVLC LibVlc { get; private set; }
        public MediaVLCPlayer MediaVlcPlayer { get; private set; }
        #endregion

        public MediaLibVlcService() { }

        #region INIT MEDIA PLAYER
        private LibVLC InitNewLibVLC(string[] swapChainOptions)
        {
            List<string> options = new(swapChainOptions.Length + 5);
            options.AddRange(swapChainOptions);
            // The native libraries are loaded before the first LibVLC is made.
            LibVLCSharp.Shared.Core.Initialize();
            // The first argument turns off LibVLC's debug-level logging.
            var libVlc = new LibVLC(false, options.ToArray());
            InitLibVLC(libVlc);
            return libVlc;
        }
        public MediaVLCPlayer CreateNewMediaVLCPlayer(string[] swapChainOptions)
        {
            var libVlc = InitNewLibVLC(swapChainOptions);
            MediaVlcPlayer = new MediaVLCPlayer(libVlc)
            {
                // The hardware decoding switch of the settings page.
                IsEnableHardwareDecoding = App.GetService<ILocalSettingsService>().EnableHardwareDecoding
            };
            LibVlc = libVlc;
            return MediaVlcPlayer;
        }

        void InitLibVLC(LibVLC libVlc)
        {
            // Detaching before attaching keeps exactly one handler on this instance, even if setup
            // runs twice.
            libVlc.Log -= LibVLC_Log;
            libVlc.Log += LibVLC_Log;
        }

        #endregion

        #region Logs
        private void LibVLC_Log(object? sender, LogEventArgs e)
        {
            // A line reads like "input.c: 120=> message".
            NtHelper.Log($"{e.SourceFile}: {e.SourceLine}=> {e.FormattedLog}");

        }
        #endregion
        public void Dispose()
        {
            // Both properties stay null until a player is created, so each step checks for null.
            // The player is closed before the LibVLC it came from.
            MediaVlcPlayer?.Close();

            // disposed in this sequence VOut crash, they need to be disposed in reverse order in which is created, not sure about LibVLC,
            LibVlc?.CloseLogFile();
            // The handler is detached before disposal, so this instance sends nothing more to the
            // app log.
            if (LibVlc != null)
                LibVlc.Log -= LibVLC_Log;
            LibVlc?.Dispose();
        }
    }
}
