/*
 * Wraps one cover image for the UI. The image is either a bundled file read through Windows
 * storage, or a network URI that falls back to a bundled default file chosen by source type. The
 * static methods query a bundled folder for jpg, png and jpeg files and turn each file into the
 * subclass that matches the source type. For URI-based images, GetImageThumbnailAsync asks the app
 * image cache for a local copy and passes late downloads back on the UI thread through a callback.
 * When no URI is known yet, it waits once for the change notice that the ImageUri setter raises,
 * then fetches the new image.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Services;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using static Evtavo.Helpers.NtHelperRecord;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.FileProperties;
using Windows.Storage.Search;

namespace Evtavo.Helpers
{
    /// <summary>
    /// The key state is the ImageUri and IsNoNeedCache pair. IsNoNeedCache true means ImageUri is
    /// shown as it is, without the cache, and the ImageUri setter keeps the flag equal to whether
    /// the new URI is null.
    /// </summary>
    public class ImageFileInfo : ObservableRecipient
    {
        /// <summary>
        /// Assigned only by the StorageFile constructor, so it stays null for instances built from
        /// a URI.
        /// </summary>
        private readonly ImageProperties properties;

        public ImageFileInfo(ImageProperties properties, StorageFile imageFile, string fileName)
        {
            // Must be assigned before ImageName, because the empty-name fallback reads
            // ImageProperties.Title, which returns this field.
            this.properties = properties;
            ImageFile = imageFile;
            // For a file with DisplayName "poster" the name is "poster"; a null or empty name
            // falls back to the Title metadata of the image.
            this.ImageName = string.IsNullOrEmpty(fileName)
                ? ImageProperties.Title
                : fileName;
        }

        public ImageProperties ImageProperties => properties;
        public StorageFile ImageFile { get; }
        public Image ImageObj { get; set; }

        /// <summary>
        /// 获取 ImageSource
        /// </summary>
        public async Task<BitmapImage> GetImageSourceAsync()
        {
            // The using disposes the read stream when the method returns, after SetSource has been
            // handed the stream.
            using var stream = await ImageFile.OpenReadAsync();
            var image = new BitmapImage();
            image.SetSource(stream);
            return image;
        }


        /// <summary>
        /// Starts as EmFileTypeNull and nothing in this class changes it; GetImageThumbnailAsync
        /// maps it to a cache type on every call.
        /// </summary>
        protected ImageFileSrcType imageFileType = ImageFileSrcType.EmFileTypeNull;   //图片来源

        private string? imageName;                    //图片名字
        private Uri? imageUri;                        //网络图片绝对URI

        /// <summary>
        /// Set only by the URI constructor, so it is null for instances built from a StorageFile;
        /// it is the last-resort UriSource when ImageUri is null.
        /// </summary>
        private readonly Uri imageUriDefault;         //网络图片绝对URI, 默认为文件路径Uri(默认图片)

        /// <summary>
        /// Holds the pending one-shot ImageUri listener so that a later thumbnail request can
        /// detach it before adding a new one.
        /// </summary>
        private PropertyChangedEventHandler? imageUriChangedHandler;

        /// <summary>
        /// True means ImageUri is used directly and the cache is skipped; together with a callback
        /// it also makes GetImageThumbnailAsync wait for a later URI.
        /// </summary>
        private bool isNoNeedCache;                   //图片是否已经有缓存了，不用缓存来用
        private string? imageTmdbId;                  //图片的ID

        private string? originCountryForSearch;         //短剧区域
        private BitmapImage? _videoTypeLogoImageForSearch;  //电视剧平台、电影观看平台的标识
        private List<string>? _highlightKeywordsForSearch; //高亮关键词列表

        private Base_File_Info base_File_Info;  //我的图片，使用的信息包装赋值

        private ulong updateTime;  //最近播放的图片是通过获取数据库的图片和文件数量来控制是否要进行重新加载的

        private string? imageScore; //我的图片，图片评分

        private string? imageReleaseTime;

        /// <summary>
        /// Forwarded to the image cache service with every fetch of ImageUri.
        /// </summary>
        private IReadOnlyDictionary<string, string>? extraHeaders;

        public ImageFileInfo(string imageName, Uri? imageUri, string imageTmdbId, ImageFileSrcType imgType, Base_File_Info base_File_Info, ulong updateTime = 0)
        {
            this.ImageName = imageName;

            //获取图片中的本地文件，用于在没有图的情况下，加载默认图片
            string baseDirectory = AppContext.BaseDirectory; // 获取应用程序的基本目录
            string localFilePath;//存放图片文件的位置

            // Several server types share the item default file. Types with no case here get the
            // home default instead of throwing, unlike the static loaders below.
            switch (imgType)
            {
                case ImageFileSrcType.EmRecentPlay:
                    localFilePath = StaticString.recentPlayDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmEmby:
                    localFilePath = StaticString.ItemDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmJellyfin:
                    localFilePath = StaticString.ItemDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmFnos:
                    localFilePath = StaticString.ItemDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmZspace:
                    localFilePath = StaticString.ItemDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmFilm:
                    localFilePath = StaticString.homeDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmTVSeries:
                    localFilePath = StaticString.homeDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmOthers:
                    localFilePath = StaticString.searchDefaultImageLocalFile;
                    break;
                case ImageFileSrcType.EmCategory:
                    localFilePath = StaticString.categoryDefaultImageLocalFile;
                    break;
                default:
                    localFilePath = StaticString.homeDefaultImageLocalFile;
                    break;
            }


            // The default is an absolute file URI under the application base directory, so it can
            // serve as a BitmapImage UriSource without the cache.
            this.imageUriDefault = new Uri(Path.Combine(baseDirectory, localFilePath));
            // Example: with imageUri null and EmEmby, both imageUri and imageUriDefault point at
            // the item default file, and isNoNeedCache becomes true on the next line.
            this.imageUri = imageUri ?? this.imageUriDefault;

            // A supplied URI starts with isNoNeedCache false, which sends thumbnail requests
            // through the cache.
            this.isNoNeedCache = imageUri == null ? true : false;
            this.imageTmdbId = imageTmdbId;

            this.base_File_Info = base_File_Info;

            this.updateTime = updateTime;
        }

        /// <summary>
        /// 从本文件夹获取图片
        /// </summary>
        public static async Task<List<ImageFileInfo>> GetItemsAsync(ImageFileSrcType imgType)
        {
            // Shallow depth limits the query to files directly inside the chosen folder, not its
            // subfolders.
            QueryOptions queryOptions = new QueryOptions
            {
                FolderDepth = FolderDepth.Shallow
            };
            queryOptions.FileTypeFilter.Add(StaticString.imageFile_jpg);
            queryOptions.FileTypeFilter.Add(StaticString.imageFile_png);
            queryOptions.FileTypeFilter.Add(StaticString.imageFile_jpeg);

            // Get the images folder.
            StorageFolder installationFolder = Windows.ApplicationModel.Package.Current.InstalledLocation;

            string folderName;
            // Only recent-play, film, TV series, others and category have bundled folders; any
            // other type throws here, before any folder is opened.
            switch (imgType)
            {
                case ImageFileSrcType.EmRecentPlay:
                    folderName = StaticString.resourceFile_RecentPlayDefaultImages;
                    break;
                case ImageFileSrcType.EmFilm:
                    folderName = StaticString.resourceFile_DefaultImages;
                    break;
                case ImageFileSrcType.EmTVSeries:
                    folderName = StaticString.resourceFile_DefaultImages;
                    break;
                case ImageFileSrcType.EmOthers:
                    folderName = StaticString.resourceFile_SearchineDefaultImages;
                    break;
                case ImageFileSrcType.EmCategory:
                    folderName = StaticString.resourceFile_CategoryDefaultImages;
                    break;
                default:
                    throw new SwitchExpressionException(imgType);
            }

            StorageFolder imagesFolder = await installationFolder.GetFolderAsync(folderName);

            // Create query and retrieve files
            var queryResult = imagesFolder.CreateFileQueryWithOptions(queryOptions);

            // Get the images for these items.
            var images = new List<ImageFileInfo>();

            // Iterate over the results     
            IReadOnlyList<StorageFile> imageFileList = await queryResult.GetFilesAsync();

            // Files are converted one at a time, so the list keeps the query's order.
            foreach (var image in imageFileList)
            {
                // Files whose storage provider id differs from the expected system drive name are
                // skipped without an error.
                if (image.Provider.Id == StaticString.systemDriveName)
                {
                    ImageFileInfo im = await LoadImageInfo(image, imgType);
                    images.Add(im);
                }
            }

            return images;
        }

        /// <summary>
        /// 从本地文件夹加载默认的图片
        /// </summary>
        /// <param name="imgType">类型</param>
        public static async void LoadImagesFromLocalFile(ImageFileSrcType imgType, ObservableCollection<ImageFileInfo> Images)
        {
            // Being async void, the caller cannot await this or catch its exceptions, and the
            // items are added after the query completes. The continuation resumes on the captured
            // context, so a call from the UI thread changes the collection there.
            var images = await GetItemsAsync(imgType);
            foreach (var image in images)
            {
                Images.Add(image);
            }
        }

        /// <summary>
        /// Reads the image metadata first, because the StorageFile constructor can fall back to its
        /// Title. It accepts the same five types as GetItemsAsync and throws for the rest.
        /// </summary>
        public static async Task<ImageFileInfo> LoadImageInfo(StorageFile file, ImageFileSrcType imgType)
        {
            ImageProperties imageProperties = await file.Properties.GetImagePropertiesAsync();

            ImageFileInfo imageInfo;

            switch (imgType)
            {
                case ImageFileSrcType.EmRecentPlay:
                    imageInfo = new RecentPlayImageFileInfo(imageProperties, file, file.DisplayName);
                    break;
                case ImageFileSrcType.EmFilm:
                    imageInfo = new FilmImageFileInfo(imageProperties, file, file.DisplayName);
                    break;
                case ImageFileSrcType.EmTVSeries:
                    imageInfo = new TVSeriesImageFileInfo(imageProperties, file, file.DisplayName);
                    break;
                case ImageFileSrcType.EmOthers:
                    imageInfo = new OtherVideosFileInfo(imageProperties, file, file.DisplayName);
                    break;
                case ImageFileSrcType.EmCategory:
                    imageInfo = new CategoryFileInfo(imageProperties, file, file.DisplayName);
                    break;
                default:
                    throw new SwitchExpressionException(imgType);
            }

            return imageInfo;
        }

    #region   对封装数据的访问
        public string? ImageName
        {
            get => imageName;
            set
            {
                imageName = value;
            }
        }

        public Uri? ImageUri
        {
            get => imageUri;
            set
            {
                // Uri equality compares values, so assigning an equal URI neither resets
                // IsNoNeedCache nor raises a notice that a pending listener could react to.
                if (imageUri == value)
                {
                    return;
                }
                imageUri = value;
                // Example: setting null marks the image as uncached, and GetImageThumbnailAsync
                // then shows imageUriDefault.
                IsNoNeedCache = value == null;

                var dispatcherQueue = ((Window)App.MainWindow)?.DispatcherQueue;

                // With no main window dispatcher, or when already on the UI thread, the notice is
                // raised synchronously on the current thread.
                if (dispatcherQueue == null || dispatcherQueue.HasThreadAccess)
                {
                    OnPropertyChanged(StaticString.ImageUri);
                    return;
                }

                // 2. 不在主线程，投递到 UI 线程，只通知，不回写
                dispatcherQueue.TryEnqueue(() =>
                {
                    // The queued notice runs later on the UI thread, so listeners read ImageUri at
                    // that time, which may already hold a newer value.
                    OnPropertyChanged(StaticString.ImageUri);
                });
            }
        }
        public bool IsNoNeedCache
        {
            get => isNoNeedCache;
            set => isNoNeedCache = value;
        }

        public string? ImageTmdbId
        {
            get => imageTmdbId;
            set
            {
                imageTmdbId = value;
            }
        }


        public string? OriginCountryForSearch
        {
            get => originCountryForSearch;
            set
            {
                originCountryForSearch = value;
            }
        }
        /// <summary>
        /// 电视剧平台标识，或者电影观看平台标识
        /// </summary>
        public BitmapImage? VideoTypeLogoImageForSearch
        {
            get => _videoTypeLogoImageForSearch;
            set
            {
                _videoTypeLogoImageForSearch = value;
            }
        }

        public List<string>? HighlightKeywordsForSearch
        {
            get => _highlightKeywordsForSearch;
            set
            {
                _highlightKeywordsForSearch = value;
            }
        }

        public Base_File_Info Base_File_Info
        {
            get => base_File_Info;
            set
            {
                base_File_Info = value;
            }
        }

        public ulong UpdateTime
        {
            get => updateTime;
            set
            {
                updateTime = value;
            }
        }

        public string? ImageScore
        {
            get => imageScore;
            set
            {
                imageScore = value;
            }
        }
        public string? ImageReleaseTime
        {
            get => imageReleaseTime;
            set
            {
                imageReleaseTime = value;
            }
        }


        public IReadOnlyDictionary<string, string>? ExtraHeaders
        {
            get => extraHeaders;
            set
            {
                extraHeaders = value;
            }
        }

    #endregion


        public async Task<BitmapImage> GetImageThumbnailAsync(Action<BitmapImage>? onDownloadCompleted = null)
        {
            BitmapImage retImage;

            // Chooses the cache category from imageFileType so that cached files are grouped by
            // source.
            var x = ImageCacheService.ImageFileTypeToImageCacheType(imageFileType);

            // The cache path is taken only for a known URI that is not flagged as uncached; every
            // other case reaches the else branch or the final fallback.
            if (IsNoNeedCache == false && ImageUri != null)
            {
                // The download callback is built only when the caller supplied
                // onDownloadCompleted, and it turns the finished local path into a BitmapImage for
                // that caller.
                string? cachedPath = await App.AppImageCacheService.GetImageFileAsync(ImageUri.AbsoluteUri,
                                                                    ExtraHeaders,
                                                                    x,
                                                                    success: true,
                                                                    failure: false,
                                                                    OnDownloadCompleted_: onDownloadCompleted == null ? null : new Action<string>((imagePath) =>
                                                                    {
                                                                        // Shutdown is checked before queuing and again
                                                                        // inside the UI callback, because shutdown can start
                                                                        // between the two.
                                                                        if (App.IsShuttingDown)
                                                                            return;

                                                                        var dispatcherQueue = ((Window)App.MainWindow)?.DispatcherQueue;
                                                                        if (dispatcherQueue == null)
                                                                            return;

                                                                        dispatcherQueue.TryEnqueue(() =>
                                                                        {
                                                                            if (App.IsShuttingDown)
                                                                                return;

                                                                            try
                                                                            {
                                                                                // BitmapImage is created inside the UI-thread
                                                                                // callback, and a bad path is only logged, so a
                                                                                // failed download never throws into the cache
                                                                                // service.
                                                                                onDownloadCompleted.Invoke(new BitmapImage(new Uri(imagePath)));
                                                                            }
                                                                            catch (Exception ex)
                                                                            {
                                                                                LogService.Log("Failed to show downloaded image: " + ex.Message + ", path: " + imagePath);
                                                                            }
                                                                        });
                                                                    })
                                                                    );
                // A null path falls through to the final return, which shows the remote ImageUri
                // until the download callback delivers the cached copy.
                if (cachedPath != null)
                {
                    retImage = new BitmapImage() { UriSource = new Uri(cachedPath) };
                    return retImage;
                }
            }
            else
            {
                // 没有使用缓存,有可能 ImageUri 从有网走到没网，这就需要实时更新 ImageUri, 进而更新 VideoCoverImage
                if (IsNoNeedCache && onDownloadCompleted != null)
                {
                    // Only one pending listener is kept per instance, so repeated requests do not
                    // stack handlers that would each fetch when ImageUri changes.
                    if (imageUriChangedHandler != null)
                    {
                        PropertyChanged -= imageUriChangedHandler;
                        imageUriChangedHandler = null;
                    }

                    // The handler is declared as null first so that the lambda can refer to itself
                    // when it unsubscribes.
                    PropertyChangedEventHandler? handler = null;

                    // 注册一次性处理程序
                    handler = async (sender, e) =>
                    {
                        // Other property notices are ignored and the handler stays attached until
                        // an ImageUri notice arrives.
                        if (e.PropertyName == StaticString.ImageUri)
                        {
                            // Unsubscribing first makes the handler one-shot even if ImageUri
                            // changes again while the fetch below is awaited.
                            PropertyChanged -= handler;     // 取消订阅
                            imageUriChangedHandler = null;  // 清理引用


                            Uri? uri = ImageUri;
                            // A change to null leaves nothing to fetch; the handler is already
                            // detached, so a later thumbnail request must register again.
                            if (uri == null)
                            {
                                return;
                            }
                            // This is the same cache lookup as the main path, but for the URI that
                            // arrived after the request, and its download callback again delivers
                            // on the UI thread.
                            string? result = await App.AppImageCacheService.GetImageFileAsync(uri.AbsoluteUri,
                                                                                ExtraHeaders,
                                                                                x,
                                                                                success: true,
                                                                                failure: false,
                                                                                OnDownloadCompleted_: (rn) =>
                                                                                {
                                                                                    if (App.IsShuttingDown)
                                                                                        return;

                                                                                    var dispatcherQueue = ((Window)App.MainWindow)?.DispatcherQueue;
                                                                                    if (dispatcherQueue == null)
                                                                                        return;

                                                                                    dispatcherQueue.TryEnqueue(() =>
                                                                                    {
                                                                                        if (App.IsShuttingDown)
                                                                                            return;

                                                                                        try
                                                                                        {
                                                                                            onDownloadCompleted.Invoke(new BitmapImage(new Uri(rn)));
                                                                                        }
                                                                                        catch (Exception ex)
                                                                                        {
                                                                                            LogService.Log("Failed to show cached image: " + ex.Message);
                                                                                        }
                                                                                    });
                                                                                }
                                                                                );

                            // The dispatcher is fetched again after the await, because the window
                            // may be gone or shutdown may have begun by then.
                            var dispatcherQueue1 = ((Window)App.MainWindow)?.DispatcherQueue;
                            if (dispatcherQueue1 == null || App.IsShuttingDown)
                                return;

                            // A path that is already cached is shown at once; an uncached one is
                            // delivered later through the download callback above.
                            if (result != null)
                            {
                                dispatcherQueue1.TryEnqueue(() =>
                                {
                                    if (App.IsShuttingDown)
                                        return;

                                    try
                                    {
                                        onDownloadCompleted.Invoke(new BitmapImage(new Uri(result)));
                                    }
                                    catch (Exception ex)
                                    {
                                        LogService.Log("Failed to show updated image: " + ex.Message);
                                    }
                                });
                            }
                        }
                    };

                    // 将处理程序附加到属性更改事件
                    PropertyChanged += handler;
                    // The handler is stored so that the next call can detach it.
                    imageUriChangedHandler = handler;
                }
            }
            // The fallback order is ImageUri, then imageUriDefault. Example: an instance built
            // with a null URI returns its bundled default file here, while a pending listener
            // waits for a real URI.
            return retImage = new BitmapImage() { UriSource = ImageUri != null ? ImageUri : imageUriDefault };
        }



        // 这些东西可以外部访问
        public event PropertyChangedEventHandler? PropertyChanged;          // 类的所有者执行PropertyChanged+=。我们的OnPropertyChanged方法调用所有者的方法(如果已注册)，指示属性发生了更改
        /// <summary>
        /// The event declared here and the inherited one are both raised, so listeners on either
        /// side see each change, including the one-shot ImageUri listener above.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new(propertyName));
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Uses object.Equals, which also handles nulls. Example: setting "a" over "a" returns
        /// false and raises nothing; setting "b" stores it, raises a notice for the calling
        /// property and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

    } // End of ImageFileInfo Class
} // End of namespace
