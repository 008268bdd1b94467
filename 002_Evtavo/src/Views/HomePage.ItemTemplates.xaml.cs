using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;

namespace Evtavo.Views;

public sealed partial class HomePage
{
    #region 项模板
    /// <summary>
    /// Every template is parsed standalone, so the root must declare the default XAML namespace and
    /// map the controls prefix to Evtavo.Controls; without both, the tile elements cannot be
    /// resolved.
    /// </summary>
    private const string TemplateHeader =
        "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" " +
        "xmlns:controls=\"using:Evtavo.Controls\">";

    private const string TemplateFooter = "</DataTemplate>";

    /// <summary>
    /// Each template is parsed once on first use and cached for the page's lifetime; the ??= lazy
    /// fill is not thread-safe, so it relies on access from the UI thread.
    /// </summary>
    private static DataTemplate? _filmItemTemplate;

    private static DataTemplate? _zspaceItemTemplate;

    private static DataTemplate? _zspaceMediaItemTemplate;

    private static DataTemplate? _fnosItemTemplate;

    private static DataTemplate? _otherVideosItemTemplate;

    /// <summary>
    /// 影片项模板
    /// </summary>
    public static DataTemplate FilmItemTemplate => _filmItemTemplate ??= LoadTemplate(
        "<controls:FilmGridViewItem ImageName=\"{Binding ImageName}\" ImageScore=\"{Binding ImageScore}\" ImageReleaseTime=\"{Binding ImageReleaseTime}\"/>");

    /// <summary>
    /// Zspace项模板
    /// </summary>
    public static DataTemplate ZspaceItemTemplate => _zspaceItemTemplate ??= LoadTemplate(
        "<controls:FilmGridViewItem ImageName=\"{Binding ImageName}\" ImageScore=\"{Binding ZspaceScore}\" ImageReleaseTime=\"{Binding ZspaceSubtitle}\"/>");

    /// <summary>
    /// Zspace媒体项模板
    /// </summary>
    public static DataTemplate ZspaceMediaItemTemplate => _zspaceMediaItemTemplate ??= LoadTemplate(
        "<controls:MediaGridViewItem ImageName=\"{Binding ImageName}\"/>");

    /// <summary>
    /// Fnos项模板
    /// </summary>
    public static DataTemplate FnosItemTemplate => _fnosItemTemplate ??= LoadTemplate(
        "<controls:FilmGridViewItem ImageName=\"{Binding ImageName}\" ImageScore=\"{Binding FnosScore}\" ImageReleaseTime=\"{Binding FnosSubtitle}\"/>");

    /// <summary>
    /// 其它视频项模板
    /// </summary>
    public static DataTemplate OtherVideosItemTemplate => _otherVideosItemTemplate ??= LoadTemplate(
        "<controls:OthersGridViewItem ImageName=\"{Binding ImageName}\" VideoTimeSpan=\"{Binding VideoTimeSpan}\" VideoSize=\"{Binding VideoSize}\" VideoResolution=\"{Binding VideoResolution}\"/>");

    /// <summary>
    /// 加载项模板
    /// </summary>
    /// <param name="content">模板内容</param>
    /// <returns>数据模板</returns>
    private static DataTemplate LoadTemplate(string content)
    {
        // XamlReader.Load parses the string at runtime, so a malformed binding or unknown
        // attribute in any template throws here on first access of that property, not at build
        // time.
        return (DataTemplate)XamlReader.Load(TemplateHeader + content + TemplateFooter);
    }
    #endregion
}
