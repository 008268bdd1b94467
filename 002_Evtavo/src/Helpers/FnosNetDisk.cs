/*
 * Declares FnosNetDisk, a NetDiskBase variant nested in NetDiskHelper. It defines four image width
 * limits and reports every playback as not Strm playback. It also returns its display name and its
 * data-report platform label from StringPool.
 */
using Evtavo.Services;
using Evtavo.ViewModels;
using System.Net.Http;
using System.Net.WebSockets;
using System.Numerics;
using StringPool = Resources.StringPool;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
    #region 飞牛

    /// <summary>
    /// 飞牛 网盘
    /// </summary>
    public partial class FnosNetDisk : NetDiskBase
    {
        public const uint ImageCrewMaxWidth = 185;
        public const uint ImageCategoryMaxWidth = 342;
        public const uint ImageCoverMaxWidth = 342;
        public const uint ImageEpisodeMaxWidth = 1280;

        public override bool IsStrmPlayback(PlayRelatedInfo playRelatedInfo)
        {
            // Returns false for any playRelatedInfo without looking at it.
            return false;
        }

        #region 基础

        public override string GetNetDiskShowName()
        {
            return StringPool.aJv();
        }
        public override string GetVideoOriginalPlatformForDataReport()
        {
            return StringPool.SW();
        }
        #endregion
    }

    #endregion
}
