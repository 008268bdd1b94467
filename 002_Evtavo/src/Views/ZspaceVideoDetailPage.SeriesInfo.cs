/*
 * Builds a series' season list together with one episode list per season by fetching the seasons
 * first and then each season's episodes from ZspaceNetDisk, one request after another. The two
 * returned lists line up by index: the episode list at position n belongs to the season at
 * position n. To keep that true, a season whose episode lookup fails or whose name repeats is also
 * removed from the season list. A null seasons lookup, or a failed lookup for a lone season, makes
 * the whole result (null, null).
 */
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NetDiskHelper;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using Microsoft.UI.Xaml.Controls;

namespace Evtavo.Views;

/// <summary>
/// 极空间视频详情页
/// </summary>
public sealed partial class ZspaceVideoDetailPage : Page
{
    /// <summary>
    /// 获取极空间剧集的季信息和每一季的剧集列表
    /// </summary>
    /// <param name="credentials">极空间Cookies信息</param>
    /// <param name="itemId">剧集的ID</param>
    /// <returns></returns>
    [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111:显式动态代码类别引用中可能存在的类型引用不兼容 XAML", Justification = "<挂起>")]
    [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("AOT", "IL3050:Calling members annotated with 'RequiresDynamicCodeAttribute' may break functionality when AOT compiling.", Justification = "<挂起>")]
    public static async Task<(EmbyTVSeriesSeasonInfo? info, IList<EmbyTVSeriesEpisodeInfo>? infoEps)> GetZspaceTvSeriesRelatedInfo(GetDriveAllTokens_RES.Zspace_credentials credentials, string itemId)
    {
        EmbyTVSeriesSeasonInfo? seasonsList = await ZspaceNetDisk.GetTVSeriesSeasonsInfo(credentials, itemId);
        if (seasonsList == null)
        {
            LogService.Log($"VideoDetailPage.GetTVShowInfo.ZspaceNetDisk.GetTVSeriesSeasonsInfo得到是空的 " +
                $"credentials:{credentials}, " +
                $"itemId:{itemId}");
            return (null, null);
        }

        IList<EmbyTVSeriesEpisodeInfo> episodesList = new List<EmbyTVSeriesEpisodeInfo>();
        // A lone season keeps every returned episode without filtering, and a failed lookup here
        // fails the whole call. Zero seasons fall through to the else branch and return empty
        // lists.
        if (seasonsList.Items.Count == 1)
        {
            string? seasonId = seasonsList.Items[0].SeasonId ?? seasonsList.Items[0].Id;
            EmbyTVSeriesEpisodeInfo? te = await ZspaceNetDisk.GetTVSeriesEpisodesInfo(credentials, seasonsList.Items[0].SeriesId ?? string.Empty, seasonId);
            if (te == null)
            {
                LogService.Log($"VideoDetailPage.GetTVShowInfo.ZspaceNetDisk.GetTVSeriesSeasonsInfo得到是空的(特别版时) " +
                    $"credentials:{credentials}, " +
                    $"tvSeasonsList:{seasonsList}");
                return (null, null);
            }

            // 如果之前有剔除了季里面的特别版，就遍历elem里的剧集，没有的话做一个假的返回
            EmbyTVSeriesEpisodeInfo r = new()
            {
                Items = [],
            };

            foreach (Evtavo.Helpers.EmbyRecord.Item? item in te.Items)
            {
                r.Items.Add(item);
            }
            // TotalRecordCount is recomputed from the copied items instead of being taken from the
            // response.
            r.TotalRecordCount = r.Items.Count;
            episodesList.Add(r);
        }
        else
        {
            // These are the season names seen so far. A later season with a name already seen is
            // dropped, so the first occurrence wins.
            HashSet<string> seasonNames = [];
            List<EmbyRecord.Item> needRemoveItem = [];
            foreach (Evtavo.Helpers.EmbyRecord.Item? item in seasonsList.Items)
            {
                // 拿季的ID进来搜索
                string? seasonId = item.SeasonId ?? item.Id;

                EmbyTVSeriesEpisodeInfo? te = await ZspaceNetDisk.GetTVSeriesEpisodesInfo(credentials, item.SeriesId ?? string.Empty, seasonId);
                // A failed episode lookup is logged and the season is set aside for removal with no
                // episode list added, so the two lists still line up by index.
                if (te == null)
                {
                    LogService.Log($"VideoDetailPage.GetTVShowInfo.ZspaceNetDisk.GetTVSeriesSeasonsInfo得到是空的(特别版时) " +
                        $"credentials:{credentials}, " +
                        $"item.SeriesId:{item.SeriesId}, " +
                        $"seasonId:{item.SeasonId}");
                    needRemoveItem.Add(item);
                }
                else
                {
                    // 判断是季还是具体的剧
                    if (seasonNames.Contains(item.Name))
                    {
                        needRemoveItem.Add(item);
                    }
                    else
                    {
                        seasonNames.Add(item.Name);

                        // 如果之前有剔除了季里面的特别版，就遍历elem里的剧集，没有的话做一个假的返回
                        EmbyTVSeriesEpisodeInfo r = new()
                        {
                            Items = [],
                        };

                        foreach (Evtavo.Helpers.EmbyRecord.Item? elem in te.Items)
                        {
                            // Keeps only episodes whose ParentIndexNumber equals this season's
                            // IndexNumber. For example, season IndexNumber 2 keeps episodes with
                            // ParentIndexNumber 2 and discards episodes of season 1 in the same
                            // response.
                            if (elem.ParentIndexNumber == item.IndexNumber)
                            {
                                r.Items.Add(elem);
                            }
                        }
                        r.TotalRecordCount = r.Items.Count;
                        episodesList.Add(r);
                    }
                }
            }
            // Removal waits until after the loop because changing seasonsList.Items while the
            // foreach enumerates it would throw.
            foreach (Evtavo.Helpers.EmbyRecord.Item? removeItem in needRemoveItem)
            {
                _ = seasonsList.Items.Remove(removeItem);
                // The count drops once per removed season. For example, a count of 3 with one
                // repeated name ends at 2, matching the two episode lists.
                --seasonsList.TotalRecordCount;
            }
            seasonNames = null!;
            needRemoveItem = null!;
        }

        // When every season was removed, both returned lists are empty but not null.
        return (seasonsList, episodesList);
    }
}
