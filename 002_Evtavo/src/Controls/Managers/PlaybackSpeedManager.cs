/*
 * Keeps the playback speed menu in line with the view model. It formats speeds for display, writes
 * slider values into the view model's PlaybackSpeed, and checks the radio item that matches a
 * speed. A speed on a 25% step is matched against menu item tags; any other speed, or one with no
 * matching item, checks the custom-speed item instead.
 */
using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Evtavo.ViewModels;
using Evtavo.Services;
using Resources;

namespace Evtavo.Controls.Managers
{
    /// <summary>
    /// 播放速度管理器
    /// </summary>
    public class PlaybackSpeedManager
    {
        private readonly PlayerControlsViewModel _viewModel;
        private readonly Microsoft.UI.Xaml.Controls.UserControl _parentControl;

        /// <summary>
        /// 初始化播放速度管理器
        /// </summary>
        public PlaybackSpeedManager(PlayerControlsViewModel viewModel, Microsoft.UI.Xaml.Controls.UserControl parentControl)
        {
            _viewModel = viewModel;
            _parentControl = parentControl;
        }

        /// <summary>
        /// 获取播放速度字符串
        /// </summary>
        public string GetPlaybackSpeedString(double playbackSpeed)
        {
            // No format provider is passed, so the number is formatted with the current culture
            // before the pooled suffix is appended.
            return playbackSpeed.ToString(StringPool.tM()) + StringPool.PD();
        }

        /// <summary>
        /// 处理自定义播放速度滑块值变化
        /// </summary>
        public void HandleCustomSpeedSliderChanged(double newValue)
        {
            // The view model is updated first, so the menu reflects a value already applied.
            _viewModel.PlaybackSpeed = newValue;

            // 检查是否需要勾选预设菜单
            SelectAlternatePlaybackSpeedItem(newValue);
        }

        /// <summary>
        /// 选择备用播放速度菜单项
        /// </summary>
        public void SelectAlternatePlaybackSpeedItem(double playbackSpeed)
        {
            // 如果是25%的倍数，尝试在子菜单中找到精确匹配
            if ((int)(playbackSpeed * 100) % 25 == 0)
            {
                // For example, 1.25 gives (int)125, and 125 % 25 is 0, so an item tagged 1.25 is
                // sought within 0.0001; 1.3 gives 130 % 25 = 5 and goes straight to the custom
                // item. The cast truncates, so 0.999 becomes 99 and also skips the search.
                var menuItem = GetPlaybackSpeedSubItem()?.Items?.FirstOrDefault(item =>
                    item.Tag is double tag &&
                    Math.Abs(tag - playbackSpeed) < 0.0001);

                // A matching item that is not a RadioMenuFlyoutItem falls through to the custom
                // item.
                if (menuItem is RadioMenuFlyoutItem subItem)
                {
                    subItem.IsChecked = true;
                    return;
                }
            }

            // 如果不是25%的倍数或者没找到精确匹配，选择"使用上次设置"
            var customItem = GetLastCustomSpeedItem();
            // If neither item is found, nothing is checked.
            if (customItem != null)
            {
                customItem.IsChecked = true;
            }
        }

        /// <summary>
        /// 获取播放速度子菜单
        /// </summary>
        private MenuFlyoutSubItem? GetPlaybackSpeedSubItem()
        {
            return null;
        }

        /// <summary>
        /// 获取使用上次自定义速度的按钮
        /// </summary>
        private RadioMenuFlyoutItem? GetLastCustomSpeedItem()
        {
            return null;
        }

    }
}
