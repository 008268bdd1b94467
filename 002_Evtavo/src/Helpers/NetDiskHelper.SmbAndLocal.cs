/*
 * Opens a video on a network share, finds subtitle files in the video's folder and builds a media
 * view model for playback. CreateMediaViewModelAsync gets the SMB credentials for the drive user
 * and connects to the share. It checks that the file exists, then calls LoadCandidates, which
 * scans the folder and lets MatchSubtitles re-rank the results. Each candidate is copied through
 * CacheSubtitleFileAsync into a local UTF-8 cache and added to the play info. The two small
 * providers return fixed strings for their names.
 */
using static Evtavo.Helpers.NtHelperRecord;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evtavo.Services;
using Evtavo.ViewModels;
using Evtavo.Core.Helpers;
using Evtavo.Converters.Extra;
using App.Callbacks;
using Resources;

namespace Evtavo.Helpers;

public partial class NetDiskHelper
{
	private partial class NetDiskSubtitleProvider : NetDiskHelper.NetDiskBase
	{
		/// <summary>
		/// Returns (success, error text, view model). Every failure returns false with a null view
		/// model, and each failure path logs first.
		/// </summary>
		public override async Task<ValueTuple<bool, string, MediaViewModel>> CreateMediaViewModelAsync(PlayRelatedInfo playRelatedInfo)
		{
			string driveUserId = playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id;
			GetDriveAllTokens_RES.Smb_credentials smbCredentials = await NetDiskHelper.GetSmbCredentialsAsync(driveUserId);
			// If the first lookup finds nothing, the cached credential info is cleared and the
			// lookup for the same user id runs once more. Only a second null ends the method.
			if (smbCredentials == null)
			{
				LogService.Log(StringPool.aME(), StringPool.aDA(), StringPool.Sq(), 2234);
				NetDiskHelper.ClearAllCredentialsInfo();
				smbCredentials = await NetDiskHelper.GetSmbCredentialsAsync(playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
			}
			if (smbCredentials == null)
			{
				string message = string.Concat(StringPool.aMe(), playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id, StringPool.alb());
				LogService.Log(message, StringPool.aDA(), StringPool.Sq(), 2241);
				DataReportHelper.SendPlayFailEvent((int)playRelatedInfo.MediaType, playRelatedInfo.Base_File_Info.drive_path_info.drive_type, StringPool.ajQ(), message);
				return new ValueTuple<bool, string, MediaViewModel>(false, string.Empty, null);
			}

			string sharePath = playRelatedInfo.Base_File_Info.drive_path_info.file_path;
			// Only one leading slash is removed, so the first path segment is the share name. For
			// example, "/Movies/a/b.mkv" gives "Movies/a/b.mkv" and the share "Movies".
			sharePath = sharePath.StartsWith('/') ? sharePath.Substring(1) : sharePath;
			string displayName = await GetNetDiskUserNameAsync(playRelatedInfo.Base_File_Info.drive_path_info.drive_user_id);
			int slashIndex = sharePath.IndexOf('/');
			// A path without a slash is used whole as the share name.
			string shareName = slashIndex != -1 ? sharePath.Substring(0, slashIndex) : sharePath;
			string shareFileName = string.Concat(StringPool.aMF(), smbCredentials.server, StringPool.aKu(), shareName);

			(bool connected, string error) = await NativeWin32APIHelper.NetworkConnection.Connect(shareFileName, smbCredentials.username, smbCredentials.token, displayName);
			if (!connected)
			{
				DataReportHelper.SendPlayFailEvent((int)playRelatedInfo.MediaType, playRelatedInfo.Base_File_Info.drive_path_info.drive_type, StringPool.ajQ(), error);
				LogService.Log($"{StringPool.aMf()}{error}{StringPool.aMG()}{shareFileName}{StringPool.aMg()}{smbCredentials.username}", StringPool.aDA(), StringPool.Sq(), 2260);
				return new ValueTuple<bool, string, MediaViewModel>(false, error, null);
			}

			string localPath = string.Concat(StringPool.aMF(), smbCredentials.server, StringPool.aKu(), sharePath);
			// Slashes become backslashes before File.Exists. "Movies/a/b.mkv" is checked as
			// "Movies\a\b.mkv" under the server prefix.
			localPath = localPath.Replace('/', '\\');
			if (!File.Exists(localPath))
			{
				DataReportHelper.SendPlayFailEvent((int)playRelatedInfo.MediaType, playRelatedInfo.Base_File_Info.drive_path_info.drive_type, StringPool.aMh(), StringPool.aMI());
				LogService.Log(string.Concat(StringPool.aMi(), localPath), StringPool.aDA(), StringPool.Sq(), 2271);
				return new ValueTuple<bool, string, MediaViewModel>(false, StringPool.aMJ(), null);
			}

			List<SubtitleFileEntry> candidates = await LoadCandidates(smbCredentials.server, sharePath, playRelatedInfo);
			// Candidates are added in ascending numeric MatchLevel order, so ExternalSubtitles
			// holds them in that order.
			foreach (SubtitleFileEntry candidate in candidates.OrderBy(entry => (int)entry.MatchLevel))
			{
				// The cache copy is attempted even when FullPath does not parse as a URI below. In
				// that case the subtitle is only logged and not added.
				string cachedPath = await CacheSubtitleFileAsync(candidate.FullPath, candidate.FileName);
				if (!Uri.TryCreate(candidate.FullPath, UriKind.Absolute, out Uri subtitleUri))
				{
					LogService.Log(string.Concat(StringPool.alz(), candidate.FullPath), StringPool.aDA(), StringPool.Sq(), 2283);
				}
				else
				{
					playRelatedInfo.ExternalSubtitles.Add(new PlayRelatedInfo.ExternalSubtitle(candidate.FileName, subtitleUri, cachedPath, candidate.MatchLevel));
					LogService.Log($"{StringPool.aMj()}{playRelatedInfo.PlayerTitle}{StringPool.akL()}{candidate.FileName}{StringPool.akl()}{candidate.MatchLevel}{StringPool.rq()}{candidate.FullPath}{StringPool.akM()}{cachedPath}", StringPool.aDA(), StringPool.Sq(), 2287);
				}
			}

			// The play URL is built from the forward-slash sharePath, fragment-encoded, not from
			// the backslash localPath checked above.
			string playUrl = string.Concat(StringPool.aMK(), smbCredentials.server, StringPool.Qe(), UrlEncoder.EncodeFragment(sharePath));
			LogService.Log($"{StringPool.aMk()}{playRelatedInfo.Base_File_Info.drive_path_info.file_path}{StringPool.aML()}{playUrl}{StringPool.aMg()}{smbCredentials.username}", StringPool.aDA(), StringPool.Sq(), 2298);
			MediaViewModel mediaViewModel = MainWindowManager.CreateMediaViewModel(playUrl, playRelatedInfo);
			return new ValueTuple<bool, string, MediaViewModel>(true, string.Empty, mediaViewModel);
		}

		/// <summary>
		/// Returns the path of a UTF-8 copy of the subtitle, or an empty string when no usable copy
		/// is produced.
		/// </summary>
		private static async Task<string> CacheSubtitleFileAsync(string sourcePath, string fileName)
		{
			string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string cacheDirectory = Path.Combine(localAppData, StringPool.aMl());
			Directory.CreateDirectory(cacheDirectory);
			// The key is the 64-character hex SHA-256 of the source path. The same file name in
			// different folders therefore gets separate cache entries.
			string sourceKey = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(sourcePath)));
			string cachePath = cacheDirectory + sourceKey + fileName;
			string rawCopyPath = cacheDirectory + StringPool.akN() + sourceKey + fileName;
			// An existing cached file is reused only if it is larger than 200 bytes. Smaller ones
			// are rebuilt.
			if (File.Exists(cachePath) && new FileInfo(cachePath).Length > 200L)
			{
				return cachePath;
			}
			try
			{
				byte[] content = File.ReadAllBytes(sourcePath);
				try
				{
					// A failed write is ignored. The File.Exists check below decides whether to
					// convert, and that check can also succeed on a raw copy left by an earlier
					// call.
					await File.WriteAllBytesAsync(rawCopyPath, content, default(CancellationToken));
				}
				catch
				{
				}
				if (File.Exists(rawCopyPath))
				{
					FileCharsetConvertHelper.Convert(rawCopyPath, cachePath, Encoding.UTF8);
					// Output of 200 bytes or less falls through to the failure log and the empty
					// result.
					if (new FileInfo(cachePath).Length > 200L)
					{
						return cachePath;
					}
				}
			}
			catch (Exception ex)
			{
				// Read or conversion errors are logged with the managed thread id, and control
				// then reaches the failure log below.
				LogService.Log($"{StringPool.aMM()}{sourcePath}{StringPool.akO()}{rawCopyPath}{StringPool.ako()}{Thread.CurrentThread.ManagedThreadId}{StringPool.akP()}{ex.Message}", StringPool.akp(), StringPool.Sq(), 2492);
			}
			LogService.Log($"{StringPool.aMM()}{sourcePath}{StringPool.akO()}{rawCopyPath}{StringPool.akQ()}", StringPool.akp(), StringPool.Sq(), 2494);
			return string.Empty;
		}

		/// <summary>
		/// Uses the first credential whose user_id matches. The name falls back from nick_name to
		/// username, to user_id, to the argument. With no match, or null tokens, the pooled default
		/// is returned.
		/// </summary>
		public override async Task<string> GetNetDiskUserNameAsync(string userId)
		{
			string displayName = StringPool.GetString5();
			GetDriveAllTokens_RES tokens = await NetDiskHelper.GetDriveTokensAsync();
			IEnumerable<GetDriveAllTokens_RES.Smb_credentials> smbCredentials = tokens?.data?.smb_credentials;
			// A null response, data or credential list gives an empty loop instead of throwing.
			foreach (GetDriveAllTokens_RES.Smb_credentials credentials in smbCredentials ?? Enumerable.Empty<GetDriveAllTokens_RES.Smb_credentials>())
			{
				if (credentials.user_id == userId)
				{
					displayName = !string.IsNullOrEmpty(credentials?.nick_name) ? credentials.nick_name
						: !string.IsNullOrEmpty(credentials?.username) ? credentials.username
						: !string.IsNullOrEmpty(credentials?.user_id) ? credentials.user_id
						: userId;
					break;
				}
			}
			return displayName;
		}

		private static async Task<List<SubtitleFileEntry>> LoadCandidates(string serverName, string videoPath, PlayRelatedInfo playInfo)
		{
			List<SubtitleFileEntry> subtitles = new List<SubtitleFileEntry>();
			string videoName = Path.GetFileNameWithoutExtension(videoPath);
			int slashIndex = videoPath.LastIndexOf('/');
			// A path with no slash uses the pooled default string as the folder.
			string folder = slashIndex != -1 ? videoPath.Substring(0, slashIndex) : StringPool.GetString5();
			folder = folder.Replace('/', '\\');
			string directory = StringPool.aMF() + serverName + StringPool.aKu() + folder;
			try
			{
				// ToArray runs the whole enumeration inside the try, so a missing or unreadable
				// folder is caught and logged. Ranking then runs on an empty list.
				foreach (string file in Directory.EnumerateFiles(directory).ToArray())
				{
					string fileName = Path.GetFileName(file);
					string extension = Path.GetExtension(file);
					string nameWithoutExtension = Path.GetFileNameWithoutExtension(file);
					// Both the base name and the extension must be non-empty. The extension is
					// lowercased before it is compared with the three allowed values, so a file
					// named only ".srt" has an empty base name and is skipped.
					if (!string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(nameWithoutExtension) && new string[] { StringPool.Ub(), StringPool.UB(), StringPool.UC() }.Contains(extension.ToLower()))
					{
						PlayRelatedInfo.ExternalSubtitle.MatchLevel matchLevel;
						// For the video "Film", "FILM.srt" is ExactName, "Film.en.srt" is
						// PrefixName and "Other.srt" is Other. The comparisons ignore case under
						// the current culture.
						if (nameWithoutExtension.Equals(videoName, StringComparison.CurrentCultureIgnoreCase))
						{
							matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.ExactName;
						}
						else if (nameWithoutExtension.StartsWith(videoName, StringComparison.CurrentCultureIgnoreCase))
						{
							matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.PrefixName;
						}
						else
						{
							matchLevel = PlayRelatedInfo.ExternalSubtitle.MatchLevel.Other;
						}
						subtitles.Add(new SubtitleFileEntry { FileName = fileName, FullPath = file, MatchLevel = matchLevel });
					}
				}
			}
			catch
			{
				LogService.Log(StringPool.aMm() + directory, StringPool.aMN(), StringPool.Sq(), 2367);
			}
			// The ranking step can overwrite the MatchLevel values set above before the list is
			// returned.
			await MatchSubtitles(subtitles, videoPath, playInfo);
			return subtitles;
		}

		/// <summary>A subtitle file beside the video on the share: its name, full path and match level.</summary>
		private class SubtitleFileEntry
		{
			public string FileName;
			public string FullPath;
			public PlayRelatedInfo.ExternalSubtitle.MatchLevel MatchLevel;
		}

		/// <summary>
		/// Passes a name getter, a level getter and a level setter, so the shared server ranking
		/// can change each entry's MatchLevel in place.
		/// </summary>
		private static Task MatchSubtitles(List<SubtitleFileEntry> subtitles, string videoPath, PlayRelatedInfo playInfo)
			=> RankSubtitlesByServerAsync(subtitles, videoPath, playInfo, entry => entry.FileName, entry => entry.MatchLevel, (entry, level) => entry.MatchLevel = level);
	}

	/// <summary>
	/// The user name is always an empty, already-completed task, and the show name is one fixed
	/// pooled string.
	/// </summary>
	private class EmptyNetDiskProvider : NetDiskHelper.NetDiskBase
	{
		public override Task<string> GetNetDiskUserNameAsync(string userId)
		{
			return Task.FromResult(string.Empty);
		}

		public override string GetNetDiskShowName()
		{
			return StringPool.aiU();
		}
	}

	private partial class NetDiskPlayPreparer : NetDiskHelper.NetDiskBase
	{
		/// <summary>
		/// Both overrides return fixed pooled strings and compute nothing.
		/// </summary>
		public override string GetNetDiskShowName()
		{
			return StringPool.aiu();
		}

		public override string GetVideoOriginalPlatformForDataReport()
		{
			return StringPool.aiV();
		}
	}
}
