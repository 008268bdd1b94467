/*
 * Holds media playback settings as plain properties and, in ToNativeStruct, copies them into a
 * NativeMediaRecord. Booleans become 1 or 0, strings become UTF-8 buffers in COM task memory, and
 * numbers and the window handle are copied as they are. The record lives on the stack, and its
 * address goes to PlayerNative.A, whose result is returned. Every string buffer is freed in a
 * finally block, so the pointers in the record are valid only while that call runs. IsLive starts
 * as true, and every other field starts at its type default.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Callbacks;

internal sealed class NativeMediaOptions
{
    /// <summary>
    /// Each backing field is read and written only through its property, and nothing here checks
    /// ranges, so values such as negative sizes or rotations reach the record unchanged.
    /// </summary>
    private int _width;
    private int _height;
    private int _rotation;
    private bool _isFullscreen;
    private bool _isMuted;
    private string _title;
    private uint _bufferSize;
    private bool _isLooping;
    private string _audioCodec;
    private bool _isSubtitleEnabled;
    private string _subtitleLanguage;
    private string _url;
    private bool _isHardwareDecoding;
    private bool _isSeekable;
    private long _durationTicks;
    private uint _timeoutMs;
    private string _userAgent;
    private string _referer;
    private string _cookies;
    private string _headers;
    private nint _windowHandle;

    public int Width
    {
        get => _width;
        set => _width = value;
    }

    public int Height
    {
        get => _height;
        set => _height = value;
    }

    public int Rotation
    {
        get => _rotation;
        set => _rotation = value;
    }

    public bool IsFullscreen
    {
        get => _isFullscreen;
        set => _isFullscreen = value;
    }

    public bool IsMuted
    {
        get => _isMuted;
        set => _isMuted = value;
    }

    public string Title
    {
        get => _title;
        set => _title = value;
    }

    public uint BufferSize
    {
        get => _bufferSize;
        set => _bufferSize = value;
    }

    public bool IsLooping
    {
        get => _isLooping;
        set => _isLooping = value;
    }

    public string AudioCodec
    {
        get => _audioCodec;
        set => _audioCodec = value;
    }

    public bool IsSubtitleEnabled
    {
        get => _isSubtitleEnabled;
        set => _isSubtitleEnabled = value;
    }

    public string SubtitleLanguage
    {
        get => _subtitleLanguage;
        set => _subtitleLanguage = value;
    }

    public string Url
    {
        get => _url;
        set => _url = value;
    }

    public bool IsHardwareDecoding
    {
        get => _isHardwareDecoding;
        set => _isHardwareDecoding = value;
    }

    public bool IsSeekable
    {
        get => _isSeekable;
        set => _isSeekable = value;
    }

    /// <summary>
    /// Its backing field is declared at the end of the class with an initializer of true, unlike
    /// the other flags.
    /// </summary>
    public bool IsLive
    {
        get => _isLive;
        set => _isLive = value;
    }

    public long DurationTicks
    {
        get => _durationTicks;
        set => _durationTicks = value;
    }

    public uint TimeoutMs
    {
        get => _timeoutMs;
        set => _timeoutMs = value;
    }

    public string UserAgent
    {
        get => _userAgent;
        set => _userAgent = value;
    }

    public string Referer
    {
        get => _referer;
        set => _referer = value;
    }

    public string Cookies
    {
        get => _cookies;
        set => _cookies = value;
    }

    public string Headers
    {
        get => _headers;
        set => _headers = value;
    }

    public nint WindowHandle
    {
        get => _windowHandle;
        set => _windowHandle = value;
    }

    /// <summary>
    /// 将托管配置转换为 NativeMediaRecord 结构体并交给原生层。
    /// 字符串字段调用 CoTaskMemAlloc 分配并填充 UTF-8 内容，调用结束后释放。
    /// </summary>
    internal unsafe nint ToNativeStruct()
    {
        // Pointers start at zero so that, if an allocation throws part-way, the finally block
        // frees only the buffers already made and skips the rest.
        nint titlePtr = IntPtr.Zero;
        nint audioCodecPtr = IntPtr.Zero;
        nint subtitleLanguagePtr = IntPtr.Zero;
        nint urlPtr = IntPtr.Zero;
        nint userAgentPtr = IntPtr.Zero;
        nint refererPtr = IntPtr.Zero;
        nint cookiesPtr = IntPtr.Zero;
        nint headersPtr = IntPtr.Zero;
        try
        {
            titlePtr            = AllocString(Title);
            audioCodecPtr       = AllocString(AudioCodec);
            subtitleLanguagePtr = AllocString(SubtitleLanguage);
            urlPtr              = AllocString(Url);
            userAgentPtr        = AllocString(UserAgent);
            refererPtr          = AllocString(Referer);
            cookiesPtr          = AllocString(Cookies);
            headersPtr          = AllocString(Headers);

            // The record is a local, so taking its address below needs no pinning, but that
            // address is good only until this method returns.
            var record = new NativeMediaRecord
            {
                sE = 1u,
                se = Width,
                sF = Height,
                sf = Rotation,
                sG = IsFullscreen ? 1 : 0,
                sg = IsMuted ? 1 : 0,
                sH = titlePtr,
                sh = BufferSize,
                sI = IsLooping ? 1 : 0,
                si = audioCodecPtr,
                sJ = IsSubtitleEnabled ? 1 : 0,
                sj = subtitleLanguagePtr,
                sK = urlPtr,
                sk = IsHardwareDecoding ? 1 : 0,
                sL = IsSeekable ? 1 : 0,
                sl = IsLive ? 1 : 0,
                sM = DurationTicks,
                sm = TimeoutMs,
                sN = userAgentPtr,
                sn = refererPtr,
                sO = cookiesPtr,
                so = headersPtr,
                sP = WindowHandle,
            };

            // The result is returned before the finally block runs, so the string buffers stay
            // alive for the whole call.
            return PlayerNative.A(&record);
        }
        finally
        {
            FreeString(titlePtr);
            FreeString(audioCodecPtr);
            FreeString(subtitleLanguagePtr);
            FreeString(urlPtr);
            FreeString(userAgentPtr);
            FreeString(refererPtr);
            FreeString(cookiesPtr);
            FreeString(headersPtr);
        }
    }

    /// <summary>
    /// A null string gives a zero pointer rather than a buffer.
    /// </summary>
    private static nint AllocString(string s) =>
        s != null ? Marshal.StringToCoTaskMemUTF8(s) : IntPtr.Zero;

    private static void FreeString(nint ptr)
    {
        // Zero pointers, whether from null strings or from allocations that never ran, are
        // skipped.
        if (ptr != IntPtr.Zero)
            Marshal.FreeCoTaskMem(ptr);
    }

    private bool _isLive = true;
}
