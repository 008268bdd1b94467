/*
 * Drives the episode strip on the video detail page by paging through episodes, selecting list
 * items on click, closing the dialog and handling cover image load events. Paging moves the
 * episode index by one page size, reloads a window of two pages starting at that index, scrolls
 * the episode viewer to that index's offset and then refreshes the navigation state. Each item
 * command first makes sure the clicked item is selected, and the play command then awaits
 * LoadVideoDetailAsync.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using CommunityToolkit.Diagnostics;
using CommunityToolkit.Mvvm.Input;
using Evtavo.Helpers;
using static Evtavo.Helpers.EmbyRecord;
using static Evtavo.Helpers.NtHelperRecord;
using Evtavo.Services;
using static Evtavo.Services.WebViewService;
using Evtavo.ViewModels;
using IoPath = System.IO;
using Microsoft.UI;
using Microsoft.UI.Composition.SystemBackdrops;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.Windows.AppNotifications;
using Newtonsoft.Json.Linq;
using Sentry;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Pickers;
using static Evtavo.Helpers.NtHelperRecord.GetDriveAllTokens_RES;
using Uri = System.Uri;
using WinUIEx;

namespace Evtavo.Views;

public sealed partial class FnosVideoDetailPage : Page
{
   private void OnPreviousPageClick(object sender, RoutedEventArgs e)
   {
      // The start index is read before reloading so the code can tell afterwards whether the
      // loaded window moved backward.
      int previousStartIndex = GetEpisodeStartIndex();
      // This clamps at zero: with index 10 and page size 20, the result 10 - 20 is at most zero,
      // so the index becomes 0.
      if (GetEpisodeIndex() - GetEpisodePageSize() <= 0)
      {
         SetEpisodeIndex(0);
      }
      else
      {
         SetEpisodeIndex(GetEpisodeIndex() - GetEpisodePageSize());
      }
      LoadEpisodes(GetEpisodeIndex(), 2 * GetEpisodePageSize());
      int episodeIndex = GetEpisodeIndex();
      // When the window now starts earlier, items were added above the view. The code jumps to the
      // old start's offset without animation to keep the view in place, then queues an animated
      // scroll to the new index for after layout.
      if (GetEpisodeStartIndex() < previousStartIndex)
      {
         episodeListBox.UpdateLayout();
         double previousOffset = GetEpisodeOffset(previousStartIndex);
         episodeScrollViewer.ChangeView(previousOffset, null, null, true);
         UIDispatcher.TryEnqueue(() => episodeScrollViewer.ChangeView(GetEpisodeOffset(episodeIndex), null, null));
      }
      else
      {
         double targetOffset = GetEpisodeOffset(episodeIndex);
         episodeScrollViewer.ChangeView(targetOffset, null, null);
      }
      UpdateEpisodeNavigationState();
   }

   private void OnNextPageClick(object sender, RoutedEventArgs e)
   {
      // This keeps the two-page window within the count: with count 100, page size 20 and index
      // 70, 70 + 40 is at least 100, so the index becomes 80.
      if (GetEpisodeIndex() + GetEpisodePageSize() * 2 >= GetEpisodeCount())
      {
         SetEpisodeIndex(GetEpisodeCount() - GetEpisodePageSize());
      }
      else
      {
         SetEpisodeIndex(GetEpisodeIndex() + GetEpisodePageSize());
      }
      LoadEpisodes(GetEpisodeIndex(), 2 * GetEpisodePageSize());
      double targetOffset = GetEpisodeOffset(GetEpisodeIndex());
      episodeScrollViewer.ChangeView(targetOffset, null, null);
      UpdateEpisodeNavigationState();
   }

   private void OnDialogCloseClick(object sender, RoutedEventArgs e)
   {
      contentDialog.Hide();
   }

   [RelayCommand]
   private void EpisodeListBoxRightClick(ListBoxItem clickedListBoxItem)
   {
      if (!clickedListBoxItem.IsSelected)
      {
         clickedListBoxItem.IsSelected = true;
      }
   }

   [RelayCommand]
   private void EpisodeListBoxLeftClick(ListBoxItem clickedListBoxItem)
   {
      if (!clickedListBoxItem.IsSelected)
      {
         clickedListBoxItem.IsSelected = true;
      }
   }

   [RelayCommand]
   private async Task EpisodeListBoxPlayButtonClick(ListBoxItem clickedListBoxItem)
   {
      if (!clickedListBoxItem.IsSelected)
      {
         clickedListBoxItem.IsSelected = true;
      }
      // Selection is set before the await, so the item is already selected when loading begins.
      await LoadVideoDetailAsync();
   }

   private bool IsCurrentPage()
   {
      // This is false when the window content is not a ShellPage or the shell's current page is
      // another instance.
      if ((App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this)
      {
         return true;
      }

      return false;
   }

   public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
   {
      if (sender is Image image)
      {
         // A failed image gets a fallback source taken from the string pool.
         image.Source = new BitmapImage(new Uri(global::Resources.StringPool.ND()));
      }
   }

   public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
   {
      // This always acts on posterImage, whichever sender raised the event.
      posterImage.Tag = true;
      posterImage.Source = null;
   }
}
