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
using static Evtavo.Helpers.NtHelperRecord.GetPlayUrl_Result_Form;
using static Evtavo.Views.OcrService;
using static Evtavo.Helpers.AppMetadataInfo;
using Uri = System.Uri;
using WinUIEx;

namespace Evtavo.Views;

public sealed partial class FnosVideoDetailPage : Page
{
   private Page rootPage;
   private ScrollViewer rootScrollViewer;
   private ContentDialog contentDialog;
   private Grid rootGrid;
   private StackPanel detailStackPanel;
   private StackPanel seasonStackPanel;
   private TextBlock titleText;
   private TextBlock subtitleText;
   private ScrollViewer actorScrollViewer;
   private ListBox actorListBox;
   private Button actorLeftButton;
   private Button actorRightButton;
   private ScrollViewer episodeScrollViewer;
   private ListBox episodeListBox;
   private Button episodeLeftButton;
   private Button episodeRightButton;
   private Button episodeHeaderButton;
   private Image posterImage;
   private Image backdropImage;
   private Button playButton;
   private Grid detailGrid;
   private Hyperlink seasonHyperlink;
   private TextBlock seasonText;
   private TextBlock yearText;
   private TextBlock ratingText;
   private TextBlock genreText;
   private TextBlock runtimeText;

   private void OnPreviousPageClick(object sender, RoutedEventArgs e)
   {
      // The start index is read before paging so the code can tell whether the loaded window moved
      // back.
      int previousStartIndex = GetEpisodeStartIndex();
      // Clamps at zero. With index 5 and page size 10, 5 - 10 <= 0, so the index becomes 0 and
      // never goes negative.
      if (GetEpisodeIndex() - GetEpisodePageSize() <= 0)
      {
         SetEpisodeIndex(0);
      }
      else
      {
         SetEpisodeIndex(GetEpisodeIndex() - GetEpisodePageSize());
      }
      // Loads two pages from the new index, so the visible page always has the next page loaded
      // after it.
      LoadEpisodes(GetEpisodeIndex(), 2 * GetEpisodePageSize());
      int episodeIndex = GetEpisodeIndex();
      // If the window start moved earlier, items were inserted before the ones on screen and the
      // offsets shifted. The viewer first jumps with no animation to where the old first item now
      // sits, so the view does not visibly leap. Then it animates to the new index on a later
      // dispatcher pass, once layout has settled.
      if (GetEpisodeStartIndex() < previousStartIndex)
      {
         // Layout must be current before GetEpisodeOffset, or it measures the list as it was
         // before LoadEpisodes.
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
      // Runs last, so the buttons reflect the index and window that were just applied.
      UpdateEpisodeNavigationState();
   }

   private void OnNextPageClick(object sender, RoutedEventArgs e)
   {
      // Clamps so the two-page window never runs past the end. With count 50, page size 10 and
      // index 35, 35 + 20 >= 50, so the index becomes 40 and shows the last 10 items.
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
      // The item is passed directly. sender is null and the event args are default.
      await PlayVideoInTar(sender: null, default, clickedListBoxItem);
   }

   private bool IsCurrentPage()
   {
      // The page counts as current only when the shell's navigation state points at this exact
      // instance.
      if ((App.MainWindow.Content as ShellPage)?.ViewModel.CurrNavigatePage == this)
      {
         return true;
      }

      return false;
   }

   #region 获取季集数

   /// <summary>
   /// 获取剧集的季和集信息 <br/>
   /// return:remoteSeasonEmbyTVSeriesInfo, remoteSeasonEpisodeEmbyTVSeriesInfoList
   /// </summary>
   /// <returns></returns>
   public static async Task<(EmbyRecord.EmbyTVSeriesSeasonInfo? remoteSeasonEmbyTVSeriesInfo, IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> remoteSeasonEpisodeEmbyTVSeriesInfoList)> GetFnosTvSeriesRelatedInfo(GetDriveAllTokens_RES.Fnos_credentials credential, string seriesId)
   {
      // A null credential or a blank id returns early, before any network call.
      if (credential == null || string.IsNullOrWhiteSpace(seriesId))
      {
         return (null, new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>());
      }
      EmbyRecord.EmbyTVSeriesSeasonInfo? remoteSeasonEmbyTVSeriesInfo = null;
      IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> remoteSeasonEpisodeEmbyTVSeriesInfoList = new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>();

      // Retries until the call succeeds, so this line waits for as long as the retries go on.
      NtHelperRecord.GetPlayUrl_Result_Form.Data itemEpisodeVideoInfo = (await new NtGetPlayUrlHelper().GetPlayUrl(credential, seriesId).InvokeUntilSuccessAsync().ConfigureAwait(false));

      if ((itemEpisodeVideoInfo.code == "0"))
      {
         string droveName = itemEpisodeVideoInfo.dtagname;
         // Only the first play mode's path is used to find the series folder.
         string path = itemEpisodeVideoInfo.modelist.First().path;
         // The drive name is removed and the path is unescaped. Then the separators are trimmed,
         // so the first segment is the top folder under the drive.
         string partialPath = path.Replace(droveName, string.Empty);
         partialPath = Uri.UnescapeDataString(partialPath).Trim('/');
         IList<string> pathSegments = Uri.UnescapeDataString(partialPath).Split('/');
         int segmentsCount = pathSegments.Count;

         Uri namingTvSeriesApiUri = itemEpisodeVideoInfo.GetNamingTvSeriesApiUri();
         GetTvSeriesNamingInfoHelper getTvSeriesNamingInfoHelper = new GetTvSeriesNamingInfoHelper();
         (bool isReniededSeasonEpisodeNfoInfo, NtHelperRecord.GetTvSeriesNamingInfo_TVShow_Form? nfoXmlRootOut) = getTvSeriesNamingInfoHelper.GetTvSeriesNamingNfo(namingTvSeriesApiUri, pathSegments.First());

         if (nfoXmlRootOut != null)
         {
            EmbyRecord.EmbyTVSeriesSeasonInfo.DetailInfo detailInfo = nfoXmlRootOut.ToEmbyTVSeriesSeasonInfoDetailInfo(null);

            // Reads the last path segment, which the cover file name is built from.
            string currentSeasonCoverImagePath = namingTvSeriesApiUri.GetSegmentUnescapedValue(segmentsCount - 1);
            string seasonCoverImageFileName = MakeCandidate(directoryName: currentSeasonCoverImagePath, fileExtension: Path.GetExtension(currentSeasonCoverImagePath));
            // Only the part after the last '$' is kept as the file name. If there is no '$', the
            // whole name is kept.
            seasonCoverImageFileName = seasonCoverImageFileName.Split('$').Last();

            remoteSeasonEmbyTVSeriesInfo = new EmbyRecord.EmbyTVSeriesSeasonInfo(detailInfo: detailInfo,
               summary: itemEpisodeVideoInfo.name,
               originalFileName: seasonCoverImageFileName);


            GetNamingDirectoryJsonHelper getNamingDirectoryJsonHelper = new GetNamingDirectoryJsonHelper();

            (bool isReniededSeasonEpisodeNamingJsonInfo, GetNamingDirectory_Result_Form? items) = getNamingDirectoryJsonHelper
               .GetTvSeriesNamingDirectoryJson(namingTvSeriesApiUri);

            if (items != null)
            {
               if (items.code == "0")
               {
                  if (items.data != null)
                  {
                     IList<EmbyRecord.EmbyTVSeriesEpisodeInfo> embyTVSeriesEpisodeInfoList = new List<EmbyRecord.EmbyTVSeriesEpisodeInfo>();

                     foreach (GetNamingDirectory_Result_Form.Item item in items.data.list)
                     {
                        var episodeNumberDetail = item.title.ConvertToTVTitleWithEpisodeNumber();
                        // Titles that give no series title are logged and left out of the list.
                        if (string.IsNullOrWhiteSpace(episodeNumberDetail.TVTitle))
                        {
                           UILogger.Info($"该视频被忽略，因为集数信息或剧目信息为空(1)。 ：{item.title}");
                           continue;
                        }
                        // 正常情况，FileName读取到的名称就是其本名
                        bool IsDisplayTitleAsFileBareName = true;
                        string fileBareName = item.title;

                        bool IsDisplayEpisodeNumber = true;
                        EmbyRecord.EmbyTVSeriesEpisodeInfo embyTVSeriesEpisodeInfo = new(seriesId: seriesId,
                             seriesName: detailInfo.Title,
                             seriesPrimaryImageTag: seasonCoverImageFileName,
                             overview: itemEpisodeVideoInfo.name,
                             indexNumber: episodeNumberDetail.EpisodeNumber >= 0 ? episodeNumberDetail.EpisodeNumber : null,
                             name: episodeNumberDetail.EpisodeNumber >= 0 ? (IsDisplayEpisodeNumber ? $"E{episodeNumberDetail.EpisodeNumber}: " + $"{fileBareName} {episodeNumberDetail.InternalCaption}"
                              : $"{fileBareName} {episodeNumberDetail.InternalCaption}") : (IsDisplayTitleAsFileBareName ? fileBareName : string.IsNullOrWhiteSpace(fileBareName) switch { true => itemEpisodeVideoInfo.name, false => fileBareName })
                             , filmNodeName: item.fileName
                             , path: item.path
                             , fileSize: item.size
                             , indexOfAllEpisodeList: -1
                             , indexOfEpisode: episodeNumberDetail.EpisodeNumber
                             );
                        embyTVSeriesEpisodeInfoList.Add(embyTVSeriesEpisodeInfo);

                        // The list is re-sorted by IndexNumber after each addition. The default
                        // comparer puts null indices first.
                        List<EmbyRecord.EmbyTVSeriesEpisodeInfo> sd_embyTVSeriesEpisodeInfoList = embyTVSeriesEpisodeInfoList.OrderBy(i => i.IndexNumber).ToList();

                        remoteSeasonEpisodeEmbyTVSeriesInfoList = sd_embyTVSeriesEpisodeInfoList;
                     }
                  }
               }

            }
         }

      }

      return (remoteSeasonEmbyTVSeriesInfo, remoteSeasonEpisodeEmbyTVSeriesInfoList);
   }
   #endregion 获取季集数



   /// <summary>
   /// 切换季集数
   /// </summary>
   /// <param name="selectedEpisode"></param>
   public async Task SwitchSeasonEpisodeSelectionAsync(int selectedSeason, int selectedEpisode)
   {
      // Does nothing until the episode list has been bound with FnosSeasonEpisodeInfo items.
      if (episodeListBox.ItemsSource is not List<FnosSeasonEpisodeInfo> episodeInfoListData)
      {
         return;
      }
      FnosSeasonEpisodeInfo fnosSeasonEpisodeInfo;
      // A zero season or episode means no choice was made, so the first item in the list is used.
      if (selectedEpisode == 0 || selectedSeason == 0)
      {
         string fnosSeasonEpisodeInfo_episodeFnosID = episodeInfoListData[0].EpisodeFnosID;
         fnosSeasonEpisodeInfo = episodeInfoListData.First(i => i.EpisodeFnosID == fnosSeasonEpisodeInfo_episodeFnosID);
      }
      else
      {
         // First throws if no item matches, so callers must pass a season and episode pair that is
         // present in the bound list.
         fnosSeasonEpisodeInfo = episodeInfoListData.First(i => i.Season == selectedSeason && i.EpisodeNumber == selectedEpisode);
      }

      ViewModel.FnosContextMenu.EpisodeNumber = $"第{fnosSeasonEpisodeInfo.EpisodeNumber}集 ";

      // Selecting the item before scrolling makes ScrollIntoView bring the selected item into
      // view.
      episodeListBox.SelectedItem = fnosSeasonEpisodeInfo;
      episodeListBox.ScrollIntoView(fnosSeasonEpisodeInfo);

      await ViewModel.UpdateSelectionInfo(fnosSeasonEpisodeInfo, VideoPlayBackStateManage.VideoPlayBackRunningInfoIO);
   }

   public void CoverImageFailedRoutedEventHandler(object sender, RoutedEventArgs e)
   {
      if (sender is Image image)
      {
         // A failed cover load falls back to a fixed image from the string pool.
         image.Source = new BitmapImage(new Uri(global::Resources.StringPool.ND()));
      }
   }

   public void CoverImageOpenedRoutedEventHandler(object sender, RoutedEventArgs e)
   {
      // Tag is set to true to record that the poster opened. The source is then cleared.
      posterImage.Tag = true;
      posterImage.Source = null;
   }
}
