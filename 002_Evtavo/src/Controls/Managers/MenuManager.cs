/*
 * Shows flyouts defined in a parent user control's resources. Each flyout is looked up by key on
 * first use and cached, so later calls reuse that instance. A key with no Flyout resource shows
 * nothing and is not cached, so it is looked up again on the next call. GetFlyoutContent reads
 * only the cache, so it returns null for a flyout that has not been shown yet.
 */
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace Evtavo.Controls.Managers
{
    /// <summary>
    /// Flyout菜单管理器
    /// </summary>
    public class MenuManager
    {
        private readonly Microsoft.UI.Xaml.Controls.UserControl _parentControl;

        /// <summary>
        /// Flyout资源缓存
        /// </summary>
        private readonly Dictionary<string, Flyout> _flyoutCache = new Dictionary<string, Flyout>();

        /// <summary>
        /// 初始化Flyout管理器
        /// </summary>
        public MenuManager(Microsoft.UI.Xaml.Controls.UserControl parentControl)
        {
            _parentControl = parentControl;
        }

        /// <summary>
        /// 显示指定的Flyout
        /// </summary>
        public void ShowFlyout(string flyoutKey, FrameworkElement targetElement)
        {
            if (_flyoutCache.TryGetValue(flyoutKey, out var flyout))
            {
                // A cached flyout is shown without looking at the resources again.
                flyout.ShowAt(targetElement);
            }
            else
            {
                var createdFlyout = GetFlyoutFromResources(flyoutKey);
                if (createdFlyout != null)
                {
                    // Cached only once found, so a missing key never fills the cache.
                    _flyoutCache[flyoutKey] = createdFlyout;
                    createdFlyout.ShowAt(targetElement);
                }
            }
        }

        /// <summary>
        /// 获取指定Flyout的内容
        /// </summary>
        public T? GetFlyoutContent<T>(string flyoutKey) where T : class
        {
            if (_flyoutCache.TryGetValue(flyoutKey, out var flyout))
            {
                return flyout.Content as T;
            }
            return null;
        }

        /// <summary>
        /// 从父控件资源中获取Flyout
        /// </summary>
        private Flyout? GetFlyoutFromResources(string flyoutKey)
        {
            // A resource that exists but is not a Flyout is treated like a missing one.
            if (_parentControl.Resources[flyoutKey] is Flyout flyout)
            {
                return flyout;
            }

            return null;
        }

        /// <summary>
        /// 清除Flyout缓存
        /// </summary>
        public void ClearCache()
        {
            _flyoutCache.Clear(); // 只清除缓存的引用，Flyout资源保留在父控件的Resources中
        }

    }
}
