namespace Evtavo.ViewModels;

/// <summary>
/// 竖版海报 Section 宽度统一协调器。
/// 所有竖版 Section（剧集、收藏、合集等）共享同一个统一宽度，
/// 当 Section 被限制时，其他 Section 自动跟随收缩，确保视觉一致性。
/// </summary>
public static class VerticalPosterWidthCoordinator
{
    /// <summary>注册一个竖版 Section，使其参与宽度统一</summary>
    public static void Register(IVerticalPosterSection section)
    {
        // Registering the same section twice is ignored, so the section is visited once per apply
        // pass.
        if (!_sections.Contains(section))
        {
            _sections.Add(section);
        }
    }

    /// <summary>注销一个竖版 Section</summary>
    public static void Unregister(IVerticalPosterSection section)
    {
        _sections.Remove(section);
    }

    /// <summary>清除所有已注册的 Section</summary>
    public static void Clear()
    {
        _sections.Clear();
        // double.MaxValue means no unified width has been decided yet; CurrentUnifiedWidth reports
        // it as 0.
        _unifiedWidth = double.MaxValue;
    }

    /// <summary>
    /// 报告某 Section 的最大宽度限制。
    /// 当某个 Section 因高度不足被限制时，调用此方法报告该限制宽度，
    /// 协调器会重新计算统一宽度（取所有报告的最小值）并触发全局重步局。
    /// </summary>
    /// <param name="section">发起报告的 Section</param>
    /// <param name="calculatedWidth">该 Section 计算出的受限宽度</param>
    public static void ReportCalculatedWidth(IVerticalPosterSection section, double calculatedWidth)
    {
        // 正在同步步局过程中，忽略所有报告，防止循环
        if (_isSynchronizing)
        {
            // ApplyUnifiedWidth can lead a section to report again; dropping reports during the
            // apply pass keeps the minimum it is applying from changing.
            return;
        }

        // 只记录，不触发步局——由外部在所有 Section 都报告完后统一步局
        section.LastCalculatedWidth = calculatedWidth;
    }

    /// <summary>
    /// 触发全局宽度步局。
    /// 应在所有 Section 的 UpdateCardWidth 执行完毕后调用，
    /// 汇总各 Section 报告的宽度，找出最小值并统一所有 Section。
    /// </summary>
    public static void RecalculateAndApply()
    {
        if (_isSynchronizing)
        {
            return;
        }

        if (_sections.Count == 0)
        {
            return;
        }

        // 从已报告的 Section 中找出最小的宽度作为统一宽度
        double minWidth = double.MaxValue;
        foreach (var sec in _sections)
        {
            // Zero or negative widths count as not reported and are skipped, so a section that has
            // not measured yet cannot shrink the others to nothing.
            if (sec.LastCalculatedWidth > 0 && sec.LastCalculatedWidth < minWidth)
            {
                minWidth = sec.LastCalculatedWidth;
            }
        }

        // Nothing positive was reported, so the previous unified width and all section layouts are
        // left as they are.
        if (minWidth >= double.MaxValue)
        {
            return; // 没有任何 Section 报告过宽度
        }

        _unifiedWidth = minWidth;
        // The flag is set before the loop, so a nested RecalculateAndApply or report made by a
        // section returns at once instead of recursing.
        _isSynchronizing = true;

        try
        {
            foreach (var sec in _sections)
            {
                sec.ApplyUnifiedWidth(minWidth);
            }
        }
        finally
        {
            // Cleared in finally, so an exception from one section does not leave the coordinator
            // ignoring every later report.
            _isSynchronizing = false;
        }
    }

    /// <summary>获取当前统一宽度（如果尚未确定则返回 0）</summary>
    public static double CurrentUnifiedWidth => _unifiedWidth < double.MaxValue ? _unifiedWidth : 0;

    private static readonly System.Collections.Generic.List<IVerticalPosterSection> _sections = new();
    private static double _unifiedWidth = double.MaxValue;
    private static bool _isSynchronizing = false;
}
