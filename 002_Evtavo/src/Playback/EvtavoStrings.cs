/*
 * One shared instance exposes fixed English texts as read-only instance properties, so callers
 * reach them through Current; the track classes build their detail lines from these pieces.
 */
namespace Evtavo.Playback.Data;

/// <summary>
/// The texts that the track classes show and compare.
/// </summary>
public sealed class EvtavoStrings
{
    public static EvtavoStrings Current { get; } = new();

    public string SUB_SRT => "SRT";
    public string SUB_SUB => "SUB";
    public string SUB_ASS => "ASS";
    public string SUB_VTT => "VTT";
    public string SUB_TTML => "TTML";
    public string SUB_DVB => "DVB";
    public string SUB_PGS => "PGS";
    public string Init_AUTO => "AUTO";
    public string Init_UNKNOWN => "UNKNOWN";
    public string Init_EXTERNAL => "EXTERNAL";
    public string Init_EMBEDDED => "EMBEDDED";
    /// <summary>
    /// Joins the parts of a detail line, so an audio track with no language gives "Encoding: aac,
    /// 2ch, 48000Hz".
    /// </summary>
    public string Comma => ", ";
    public string Truncat => "...";
    public string MediaSubtitleTrack_Language => "Language: ";
    public string MediaSubtitleTrack_Type => "Type: ";
    public string MediaSubtitleTrack_Encoding => "Encoding: ";
    public string MediaSubtitleTrack_File => "File: ";
    public string MediaSubtitleTrack_EmbeddedTrack => "Embedded track";
    public string MediaSubtitleTrack_DefaultTrack => "Default track";
}
