using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace Evtavo.Controls;

/// <summary>
/// The list of audio tracks (the hand-written part of Controls/AudioTrackPicker.cs, whose
/// generated part the XAML compiler now writes).
/// </summary>
public sealed partial class AudioTrackPicker : UserControl
{
    /// <summary>
    /// 获取音轨选择器的 ViewModel
    /// </summary>
    internal Evtavo.ViewModels.AudioTrackViewModel ViewModel => (Evtavo.ViewModels.AudioTrackViewModel)DataContext;

    public AudioTrackPicker()
    {
        DataContext = App.GetService<Evtavo.ViewModels.AudioTrackViewModel>();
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
        if (audioTrackList == null || !IsLoaded || audioTrackList.Items.Count == 0)
        {
            return;
        }
        int selectedIndex = audioTrackList.SelectedIndex;
        if (selectedIndex >= 0 && selectedIndex < audioTrackList.Items.Count)
        {
            audioTrackList.ScrollIntoView(audioTrackList.Items[selectedIndex], ScrollIntoViewAlignment.Leading);
        }
    }
}
