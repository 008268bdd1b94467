/*
 * Keeps the recent-playlist section's ImagesDisplay in step with its Images list, capped at
 * _RecentItemOnlyShowNum, and asks the section to recompute card width from the page's ActualWidth
 * whenever the shown list changes. The four SyncRecentImages methods share one approach: the first
 * mismatched index gets one insert, and otherwise missing items are appended up to the cap.
 * TryRefreshPage reruns item sizing unless the page is unloaded, and it clears isSizeChangePending
 * on every path. Two static builders return StackPanels holding a GridView and a title, bound by
 * path to a section view model; the media builder also binds visibility to the item count.
 */
using System.ComponentModel;
using Resources;

using Evtavo.Contracts.Services;
using Evtavo.Services;
using Evtavo.ViewModels;

using Microsoft.UI.Composition;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;

using CommunityToolkit.Mvvm.ComponentModel;
using QRCoder;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Windows.UI;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Input;
using Evtavo.Models;
using Windows.System;
using Microsoft.UI.Text;
using Evtavo.Contracts.ViewModels;
using Windows.ApplicationModel.DataTransfer;
using System.Linq;


namespace Evtavo.Views;

public sealed partial class HomePage : Page, INotifyPropertyChanged
{
    private void RefreshRecentCardWidth()
    {
        // With no recent section there is nothing to size, so the call is skipped.
        if (ViewModel.RecentPlayListSectionViewModel == null) return;

        ViewModel.RecentPlayListSectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
    }
    /// <summary>
    /// Inserts section.Images[i] at i in ImagesDisplay. An older copy of the item further down is
    /// removed, and the list is trimmed back to _RecentItemOnlyShowNum.
    /// </summary>
    private void InsertRecentImage(RecentPlayListSectionViewModel section, int i)
    {
        // IndexOf gives -1 when the item is absent. Only a copy at a later index is removed, so
        // the removal cannot shift position i. Example: ImagesDisplay [A,B,C] with Images[0]=C
        // gives oldIndex 2, so removal yields [A,B] and the insert yields [C,A,B].
        int oldIndex = section.ImagesDisplay.IndexOf(section.Images[i]);
        if (oldIndex > i)
        {
            section.ImagesDisplay.RemoveAt(oldIndex);
        }
        section.ImagesDisplay.Insert(i, section.Images[i]);
        // Trimming from the end drops the oldest shown items. With a cap of 3, inserting into a
        // full list of 3 removes the fourth entry.
        while (section.ImagesDisplay.Count > _RecentItemOnlyShowNum)
        {
            section.ImagesDisplay.RemoveAt(section.ImagesDisplay.Count - 1);
        }
    }

    /// <summary>
    /// Makes at most one correction per call: a single insert at the first mismatch, or else a tail
    /// fill. It then refreshes card width only if something changed.
    /// </summary>
    private void SyncRecentImagesFirst()
    {
        if (ViewModel.RecentPlayListSectionViewModel == null) return;

        bool changed = false;
        // Only the shared prefix of both lists can be compared index by index.
        int count = Math.Min(ViewModel.RecentPlayListSectionViewModel.Images.Count, ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count);

        for (int i = 0; i < count; i++)
        {
            if (ViewModel.RecentPlayListSectionViewModel.ImagesDisplay[i] != ViewModel.RecentPlayListSectionViewModel.Images[i])
            {
                // Insert, not replace: with Images [C,A,B] and ImagesDisplay [A,B], index 0
                // differs and C is inserted, giving [C,A,B]. An older copy of the item further
                // down is removed, and the list is trimmed back to _RecentItemOnlyShowNum.
                InsertRecentImage(ViewModel.RecentPlayListSectionViewModel, i);
                changed = true;
                // Stopping after one insert matters because every later index has shifted, and the
                // next call compares again.
                break;
            }
        }

        // Filling runs only when the shared prefix already matches. Example: Images has 5 items,
        // ImagesDisplay has 2 and the cap is 4, so Images[2] and Images[3] are appended and the
        // count becomes 4.
        if (!changed && ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count < _RecentItemOnlyShowNum)
        {
            int start = ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count;
            for (int i = start; i < ViewModel.RecentPlayListSectionViewModel.Images.Count && i < _RecentItemOnlyShowNum; i++)
            {
                ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Add(ViewModel.RecentPlayListSectionViewModel.Images[i]);
                changed = true;
            }
        }

        // Card width depends on how many items are shown, so it is recomputed only after an insert
        // or append.
        if (changed)
        {
            ViewModel.RecentPlayListSectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
        }
    }
    /// <summary>
    /// Follows the same steps and results as SyncRecentImagesFirst.
    /// </summary>
    private void SyncRecentImagesSecond()
    {
        if (ViewModel.RecentPlayListSectionViewModel == null) return;

        bool changed = false;
        int count = Math.Min(ViewModel.RecentPlayListSectionViewModel.Images.Count, ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count);

        for (int i = 0; i < count; i++)
        {
            if (ViewModel.RecentPlayListSectionViewModel.ImagesDisplay[i] != ViewModel.RecentPlayListSectionViewModel.Images[i])
            {
                InsertRecentImage(ViewModel.RecentPlayListSectionViewModel, i);
                changed = true;
                break;
            }
        }

        if (!changed && ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count < _RecentItemOnlyShowNum)
        {
            int start = ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count;
            for (int i = start; i < ViewModel.RecentPlayListSectionViewModel.Images.Count && i < _RecentItemOnlyShowNum; i++)
            {
                ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Add(ViewModel.RecentPlayListSectionViewModel.Images[i]);
                changed = true;
            }
        }

        if (changed)
        {
            ViewModel.RecentPlayListSectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
        }
    }
    /// <summary>
    /// Follows the same steps and results as SyncRecentImagesFirst.
    /// </summary>
    private void SyncRecentImagesThird()
    {
        if (ViewModel.RecentPlayListSectionViewModel == null) return;

        bool changed = false;
        int count = Math.Min(ViewModel.RecentPlayListSectionViewModel.Images.Count, ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count);

        for (int i = 0; i < count; i++)
        {
            if (ViewModel.RecentPlayListSectionViewModel.ImagesDisplay[i] != ViewModel.RecentPlayListSectionViewModel.Images[i])
            {
                InsertRecentImage(ViewModel.RecentPlayListSectionViewModel, i);
                changed = true;
                break;
            }
        }

        if (!changed && ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count < _RecentItemOnlyShowNum)
        {
            int start = ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Count;
            for (int i = start; i < ViewModel.RecentPlayListSectionViewModel.Images.Count && i < _RecentItemOnlyShowNum; i++)
            {
                ViewModel.RecentPlayListSectionViewModel.ImagesDisplay.Add(ViewModel.RecentPlayListSectionViewModel.Images[i]);
                changed = true;
            }
        }

        if (changed)
        {
            ViewModel.RecentPlayListSectionViewModel.ForceRefreshCardWidth(this.ActualWidth);
        }
    }
    /// <summary>
    /// Follows the same steps as SyncRecentImagesFirst, reading the section once into a local.
    /// </summary>
    private void SyncRecentImagesFourth()
    {
        var section = ViewModel.RecentPlayListSectionViewModel;
        if (section == null) return;

        bool changed = false;
        int count = Math.Min(section.Images.Count, section.ImagesDisplay.Count);

        for (int i = 0; i < count; i++)
        {
            if (section.ImagesDisplay[i] != section.Images[i])
            {
                InsertRecentImage(section, i);
                changed = true;
                break;
            }
        }

        if (!changed && section.ImagesDisplay.Count < _RecentItemOnlyShowNum)
        {
            int start = section.ImagesDisplay.Count;
            for (int i = start; i < section.Images.Count && i < _RecentItemOnlyShowNum; i++)
            {
                section.ImagesDisplay.Add(section.Images[i]);
                changed = true;
            }
        }

        if (changed)
        {
            section.ForceRefreshCardWidth(this.ActualWidth);
        }
    }
    /// <summary>
    /// Runs a pending size update. A NullReferenceException raised during sizing is logged rather
    /// than thrown to the caller.
    /// </summary>
    private void TryRefreshPage()
    {
        try
        {
            // Once the page is unloaded, no sizing is attempted, though the finally block still
            // clears the pending flag.
            if (_bIsPageUnloaded)
            {
                return;
            }

            UpdateItemSizes();

            return;
        }
        catch (NullReferenceException ex)
        {
            // Only the exception message is written to the log.
            LogService.Log("[BaoMiHua.HomePage.OnNavigatedTo] " + ex.Message);
        }
        finally
        {
            // This runs on the unloaded early return, on success and after a caught exception, so
            // the pending flag never stays set.
            isSizeChangePending = false;
        }
    }

    /// <summary>
    /// The bindings have no Source, so they resolve against the DataContext the panel receives,
    /// expected to expose ImagesDisplay and Title.
    /// </summary>
    private static StackPanel CreateZspaceItemListSection()
    {
        var itemsGrid = new GridView();
        itemsGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath(nameof(ZspaceItemListSectionViewModel.ImagesDisplay)) });

        var titleText = new TextBlock();
        titleText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath(nameof(ZspaceItemListSectionViewModel.Title)) });

        var stackPanel = new StackPanel();
        stackPanel.Children.Add(itemsGrid);
        stackPanel.Children.Add(titleText);
        return stackPanel;
    }

    /// <summary>
    /// The converter passed in turns the item count into the panel's Visibility.
    /// </summary>
    private static StackPanel CreateZspaceMediaListSection(IValueConverter countToVisibilityConverter)
    {
        var itemsGrid = new GridView();
        itemsGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath(nameof(ZspaceMediaListSectionViewModel.ImagesDisplay)) });

        var titleText = new TextBlock();
        titleText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath(nameof(ZspaceMediaListSectionViewModel.Title)) });

        var stackPanel = new StackPanel();
        // Binding to ImagesDisplay.Count lets the whole section, title included, follow the number
        // of displayed items.
        stackPanel.SetBinding(UIElement.VisibilityProperty, new Binding
        {
            Path = new PropertyPath(nameof(ZspaceMediaListSectionViewModel.ImagesDisplay) + ".Count"),
            Converter = countToVisibilityConverter
        });
        // A StackPanel stacks vertically by default, so the grid renders above the title.
        stackPanel.Children.Add(itemsGrid);
        stackPanel.Children.Add(titleText);
        return stackPanel;
    }
}
