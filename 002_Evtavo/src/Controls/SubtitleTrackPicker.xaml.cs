using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Controls;

/// <summary>
/// The list of subtitle tracks, the sibling of AudioTrackPicker.
/// </summary>
public sealed partial class SubtitleTrackPicker : UserControl
{
    /// <summary>
    /// 获取字幕选择器的 ViewModel
    /// </summary>
    internal Evtavo.ViewModels.SubtitleTrackViewModel ViewModel => (Evtavo.ViewModels.SubtitleTrackViewModel)DataContext;

    public SubtitleTrackPicker()
    {
        DataContext = App.GetService<Evtavo.ViewModels.SubtitleTrackViewModel>();
        InitializeComponent();
    }

    /// <summary>
    /// 阻止 ListView 获取焦点
    /// </summary>
    private void OnListViewGettingFocus(UIElement c, GettingFocusEventArgs d)
    {
        d.Cancel = true;
    }

    /// <summary>
    /// 将 ListView 滚动到当前选中项的位置
    /// </summary>
    public void ScrollToSelectedItem()
    {
        if (subtitleTrackList == null || !IsLoaded || subtitleTrackList.Items.Count == 0)
        {
            return;
        }
        int selectedIndex = subtitleTrackList.SelectedIndex;
        if (selectedIndex >= 0 && selectedIndex < subtitleTrackList.Items.Count)
        {
            subtitleTrackList.ScrollIntoView(subtitleTrackList.Items[selectedIndex], ScrollIntoViewAlignment.Leading);
        }
    }
}
