/*
 * Prepares playback of an FNOS library item. It validates the item's related info, asks
 * GetPlayUrlAsync for a stream URL plus subtitle URLs, and turns the result into a MediaViewModel
 * that carries VLC host and header options. Every early exit logs, reports a play-fail event with
 * the media and drive type, and returns false with a null view model. On success it writes the
 * session id, media source id and file id back into the passed PlayRelatedInfo and appends
 * downloaded subtitles to it, so the caller's object changes as a side effect.
 */
using Evtavo.Helpers;
using Evtavo.Converters.Extra;
using Evtavo.Services;
using Evtavo.ViewModels;

using System.Net;
using System.Security.Cryptography;
using XamlBindings;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    public partial class FnosNetDisk : NetDiskBase
    {
        /// <summary>
        ///     播放相关业务逻辑
        ///     1.调用三方获取播放链接
        ///     2.下载外部字幕并添加到播放信息
        ///     3.构建带请求头的播放视图模型
        /// </summary>
        public static async Task<(bool PlayReady, string errMsg, MediaViewModel PlayInfo)> FnosPlay(
            PlayRelatedInfo PlayRelatedInfo)
        {
            // FnosRelatedInfo supplies both the item and the credential that every later step
            // uses, so nothing can go on without it.
            if (PlayRelatedInfo.FnosRelatedInfo == null)
            {
                string errMsg = "请求FNOS播放文件相关信息不齐全,FnosRelatedInfo空";
                LogService.Log(errMsg);

                DataReportHelper.SendPlayFailEvent((int)PlayRelatedInfo.MediaType, PlayRelatedInfo.Base_File_Info.drive_path_info.drive_type,IsAggregation.No, errMsg);
                
                return (false, string.Empty, null);
            }

            // MediaSources is read further down when choosing the file id, so a null list is
            // stopped here instead of failing there.
            if (PlayRelatedInfo.FnosRelatedInfo.Item.MediaSources == null)
            {
                string errMsg = "请求Fnos播放文件相关信息不齐全,MediaSources空";
                LogService.Log(errMsg);

                DataReportHelper.SendPlayFailEvent((int)PlayRelatedInfo.MediaType, PlayRelatedInfo.Base_File_Info.drive_path_info.drive_type,IsAggregation.No, errMsg);

                return (false, string.Empty, null);
            }

            //播放链接、播放会话ID、媒体ID（通常一样）
            (string? playUrl, string playSessionId, string mediaSourceId,
                    List<(string ext_name, string lang_code, string subtitle_url)> sub_url_info, string getPlayUrlErrMsg) =
                await GetPlayUrlAsync(PlayRelatedInfo.FnosRelatedInfo.Item, PlayRelatedInfo.FnosRelatedInfo.Credential);

            // Only this exit passes the lookup's own message back to the caller; the other exits
            // return an empty message.
            if (string.IsNullOrEmpty(playUrl))
            {
                LogService.Log("FNOS获取播放链接为空 " + getPlayUrlErrMsg);

                DataReportHelper.SendPlayFailEvent((int)PlayRelatedInfo.MediaType, PlayRelatedInfo.Base_File_Info.drive_path_info.drive_type,IsAggregation.No, getPlayUrlErrMsg);

                return (false, getPlayUrlErrMsg, null);
            }
            
            // The parsed Uri is needed below for its Host and for proxy wrapping, so a relative or
            // malformed URL stops playback.
            if (!Uri.TryCreate(playUrl, UriKind.Absolute, out Uri? playUri))
            {
                string errMsg = "构建出的播放链接异常:" + playUrl;
                LogService.Log(errMsg);

                DataReportHelper.SendPlayFailEvent((int)PlayRelatedInfo.MediaType, PlayRelatedInfo.Base_File_Info.drive_path_info.drive_type,IsAggregation.No, errMsg);

                return (false, string.Empty, null);
            }

            PlayRelatedInfo.FnosRelatedInfo.PlaySessionId = playSessionId;
            PlayRelatedInfo.FnosRelatedInfo.MediaSourceId = mediaSourceId;
            
            // The first media source's ItemId wins; when it is null or the list is empty, the
            // item's own Id is used.
            if (PlayRelatedInfo.FnosRelatedInfo?.Item.MediaSources.Count > 0)
            {
                PlayRelatedInfo.Base_File_Info.id =
                    PlayRelatedInfo.FnosRelatedInfo.Item.MediaSources[0].ItemId ??
                    PlayRelatedInfo.FnosRelatedInfo.Item.Id;
            }
            else
            {
                PlayRelatedInfo.Base_File_Info.id = PlayRelatedInfo.FnosRelatedInfo.Item.Id;
            }

            // Subtitle problems never abort playback: a bad URL or a download that returns an
            // empty path is logged and only that entry is skipped.
            foreach (var subtitle in sub_url_info)
            {
                if (!Uri.TryCreate(subtitle.subtitle_url, UriKind.Absolute, out var subtitleUri))
                {
                    LogService.Log($"FNOS字幕链接异常：{subtitle.ext_name} {subtitle.lang_code} {subtitle.subtitle_url}");
                    continue;
                }

                var subtitleLocalPath =
                    await DownloadCachedFileAsync(subtitle.lang_code, subtitle.subtitle_url,
                        PlayRelatedInfo
                            .FnosRelatedInfo
                            .Credential);
                if (string.IsNullOrEmpty(subtitleLocalPath))
                    LogService.Log($"FNOS下载字幕失败-放弃字幕下载：{subtitle.ext_name} {subtitle.lang_code} {subtitle.subtitle_url}");
                else
                {
                    // Each added subtitle keeps its remote Uri alongside the local cached path.
                    PlayRelatedInfo.ExternalSubtitles.Add(
                        new PlayRelatedInfo.ExternalSubtitle(subtitle.ext_name, subtitleUri, subtitleLocalPath));
                    LogService.Log(
                        $"{PlayRelatedInfo.PlayerTitle}添加外部字幕信息，字幕类型：{subtitle.lang_code}，字幕链接：{subtitle.subtitle_url}，字幕保存路径：{subtitleLocalPath}");
                    subtitleUri = null;
                }
            }

            //Host若为组网ip，Vlc Stream构建时Host为原IP，非组网需要转为对应的Http代理域名
            string realHost;
            // A host containing the VPN LAN marker gets a fixed host value; any other host takes
            // the provider key, or the default media value when that key is null.
            if (!playUri.Host.Contains("FNOS_VPN_LAN_IP"))
            {
                realHost = NetDiskHelper.FnosNetDisk.ProviderKey ??
                    UiStrings.MediaDefaultValue;
            }
            else
            {
                realHost = "FNOS_VPN_HOST";
            }

            // authx puts the FNOS user id between fixed parts, so user id 7 gives
            // nas:7:element_selector.
            Dictionary<string, string> headers = new()
            {
                //若是流媒体，这并非带 token 的播放链接，需要添加token头
                { "Authorization", PlayRelatedInfo.FnosRelatedInfo.Credential.token },
                { "authx", $"nas:{PlayRelatedInfo.FnosRelatedInfo.Credential.fnos_user_id}:element_selector" },
                //Plex加的标志
                { "X-Plex-Client-Identifier", AppInfo.AppName },
                //http host头
                {"Host", realHost ?? UiStrings.MediaDefaultValue}
            };
            // Pairs are joined with ':' and each value is URL-encoded, so colons inside a value
            // cannot be taken for separators; authx becomes authx=nas%3A7%3Aelement_selector.
            var headersString = string.Join(":",
                headers.Select(kv => $"{kv.Key}={WebUtility.UrlEncode(kv.Value)}"));

            // The play URL is wrapped through the FNOS proxy with the credential's TLS
            // verification flag before the view model is built from it.
            MediaViewModel mediaVm = MainWindowManager.CreateMediaViewModel(
                NetDiskHelper.WrapProxyUrl(playUrl, playUri,
                    PlayRelatedInfo.FnosRelatedInfo.Credential.verify_tls_cert, "FNOS_PROXY_NAME"),
                PlayRelatedInfo);
            // The leading colon is VLC's per-media option form, and the host goes out both as its
            // own option and inside the header string.
            mediaVm.SetVlcOptions(new[]
            {
                $":http-host={realHost}",
                $":http-headers={headersString}"}
            );

            return (true, string.Empty, mediaVm);
        }
    }
}
