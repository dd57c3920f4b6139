/*
 * Loads a storage's file list from the camera, replaces that storage's file infos in the database
 * with it, and splits the stored result into photo and video lists of selectable items. ShowFiles
 * copies those two lists into four bound collections: flat items for the list view and rows of
 * three for the grid. ShowFiles runs again whenever the delete dialog reports deleted ids through
 * MessagingCenter. Selection state lives on the items themselves, and each IsSelected change
 * recomputes HasSelectedItemsInList. The download and delete commands snapshot the selected items
 * and hand them to dialogs through events: camera file ids for download, local database ids for
 * delete.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Models;
using WildlifeCamera.Models.Database;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Photos and videos of one storage, as a grid of rows of three or as a list. The file list is
    /// read from the camera and kept in the database, whose ids the thumbnails use.
    /// </summary>
    public class MediaViewModel : BaseViewModel
    {
        #region *** Constants ***

        /// <summary>
        /// Grid row height while the screen width is unknown.
        /// </summary>
        private const int DefaultGridRowHeight = 120;

        #endregion

        #region *** Fields ***

        /// <summary>
        /// These start empty, so the selection commands and ShowFiles work before the first load
        /// and after a failed one. LoadFilesAsync replaces both lists, and RemoveDeletedFiles edits
        /// them in place.
        /// </summary>
        private List<SelectableFileInfo> _photos = new List<SelectableFileInfo>();
        private List<SelectableFileInfo> _videos = new List<SelectableFileInfo>();
        private bool _hasSelectedItemsInList;
        private bool _isGridView = true;
        /// <summary>
        /// True from construction until LoadFilesAsync finishes, whether or not the load succeeded.
        /// </summary>
        private bool _isListLoading = true;
        private bool? _isPhotosListEmpty;
        private bool? _isVideosListEmpty;

        #endregion

        #region *** Events ***

        public event EventHandler OnNavigateBack;
        public event EventHandler OnOpenMediaSelectDialog;
        public event EventHandler OnCloseMediaSelectDialog;
        public event EventHandler<SelectedMediasEventArgs> OnOpenDownloadFilesDialog;
        public event EventHandler<SelectedMediasEventArgs> OnOpenDeleteFilesDialog;

        #endregion

        #region *** Properties ***

        /// <summary>
        /// Id of the DbStorage whose files are shown.
        /// </summary>
        public int StorageId { get; set; }

        public bool HasSelectedItemsInList
        {
            get => _hasSelectedItemsInList;
            set => SetProperty(ref _hasSelectedItemsInList, value);
        }

        public bool IsGridView
        {
            get => _isGridView;
            set
            {
                // SetProperty reports whether the value changed. Only then is IsListView, which
                // has no field of its own, announced as changed too.
                if (SetProperty(ref _isGridView, value))
                    OnPropertyChanged(nameof(IsListView));
            }
        }

        public bool IsListView => !IsGridView;

        public bool IsListLoading
        {
            get => _isListLoading;
            set => SetProperty(ref _isListLoading, value);
        }

        /// <summary>
        /// Null while loading, so neither the list nor the "no photos" text shows.
        /// </summary>
        public bool? IsPhotosListEmpty
        {
            get => _isPhotosListEmpty;
            set => SetProperty(ref _isPhotosListEmpty, value);
        }

        public bool? IsVideosListEmpty
        {
            get => _isVideosListEmpty;
            set => SetProperty(ref _isVideosListEmpty, value);
        }

        /// <summary>
        /// Grid rows for the grid view and flat items for the list view; ShowFiles clears and
        /// refills all four from _photos and _videos.
        /// </summary>
        public RangeObservableCollection<SelectableFileInfoMultiple> PhotosCollectionMultiple { get; } = new RangeObservableCollection<SelectableFileInfoMultiple>();
        public RangeObservableCollection<SelectableFileInfoMultiple> VideosCollectionMultiple { get; } = new RangeObservableCollection<SelectableFileInfoMultiple>();
        public RangeObservableCollection<SelectableFileInfo> PhotosCollectionSingle { get; } = new RangeObservableCollection<SelectableFileInfo>();
        public RangeObservableCollection<SelectableFileInfo> VideosCollectionSingle { get; } = new RangeObservableCollection<SelectableFileInfo>();

        /// <summary>
        /// Three square thumbnails fill a grid row.
        /// </summary>
        public int GridRowHeight => App.ScreenWidth > 0 ? App.ScreenWidth / 3 : DefaultGridRowHeight;

        public ICommand CreateCommand { get; }
        public ICommand AppearingCommand { get; }
        public ICommand DisappearingCommand { get; }
        public ICommand BackButtonCommand { get; }
        public ICommand OpenSelectDialogCommand { get; }
        public ICommand SwitchViewCommand { get; }
        public ICommand SelectAllCommand { get; }
        public ICommand SelectAllPhotosCommand { get; }
        public ICommand SelectAllVideosCommand { get; }
        public ICommand DeselectAllCommand { get; }
        public ICommand DownloadSelectedCommand { get; }
        public ICommand DeleteSelectedCommand { get; }

        #endregion

        #region *** Constructors ***

        public MediaViewModel()
        {
            // LoadFilesAsync always ends by showing whatever lists it has and clearing
            // IsListLoading, also after an error.
            CreateCommand = new ThrottledCommandAsync(LoadFilesAsync);
            AppearingCommand = new Command(ResumeJobs);
            DisappearingCommand = new Command(CancelJobs);
            BackButtonCommand = new ThrottledCommand(() =>
            {
                // Jobs are cancelled before the back navigation is raised; this is the same
                // CancelJobs call the Disappearing command makes.
                CancelJobs();
                RaiseOnMainThread(() => OnNavigateBack?.Invoke(this, EventArgs.Empty));
            });
            OpenSelectDialogCommand = new ThrottledCommand(() => RaiseOnMainThread(() => OnOpenMediaSelectDialog?.Invoke(this, EventArgs.Empty)));
            SwitchViewCommand = new ThrottledCommand(() => IsGridView = !IsGridView);
            // Select all and deselect all act on photos and videos together. Each selection
            // command also closes the select dialog through Select.
            SelectAllCommand = new ThrottledCommand(() => Select(_photos.Concat(_videos), true));
            SelectAllPhotosCommand = new ThrottledCommand(() => Select(_photos, true));
            SelectAllVideosCommand = new ThrottledCommand(() => Select(_videos, true));
            DeselectAllCommand = new ThrottledCommand(() => Select(_photos.Concat(_videos), false));
            DownloadSelectedCommand = new ThrottledCommand(() =>
            {
                // The download list carries the camera's FileId, the name, the size and the type
                // as an int, which the download dialog compares with DbFileType.Photo. ToList
                // takes the snapshot before the dialog opens, so later selection changes don't
                // alter it.
                var downloadList = SelectedFiles().Select(f => new DownloadItem(f.Data.FileId, f.Data.Name, f.Data.Size, (int)f.Data.Type)).ToList();
                OpenFilesDialog(() => OnOpenDownloadFilesDialog?.Invoke(this, new SelectedMediasEventArgs(downloadList)));
            });
            DeleteSelectedCommand = new ThrottledCommand(() =>
            {
                // Delete takes the local database Id instead, because the delete dialog looks each
                // file up by that id and reports the same ids back for RemoveDeletedFiles.
                var deleteList = SelectedFiles().Select(f => f.Data.Id).ToList();
                OpenFilesDialog(() => OnOpenDeleteFilesDialog?.Invoke(this, new SelectedMediasEventArgs(deleteList)));
            });

            // The delete dialog sends with sender type object and a List<int> argument.
            // MessagingCenter delivers only when these types match the subscription.
            MessagingCenter.Subscribe<object, List<int>>(this, GlobalFlag.DeletedFileIdsList, (sender, deletedIds) => RemoveDeletedFiles(deletedIds));
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// The file infos of a storage are kept for one folder scan: the stored ones are replaced by
        /// the camera's list.
        /// </summary>
        private async Task LoadFilesAsync()
        {
            try
            {
                // The camera's list is fetched before the database is touched, so a failed request
                // leaves the stored file infos as they were.
                var restFiles = await RestHelper.Instance.GetFilesDetailsAsync(NewJobToken());

                List<DbFileInfo> files;
                using (var db = new DatabaseConnector())
                {
                    // Old rows of this storage are deleted before the new ones are added; other
                    // storages' file infos stay.
                    await db.DeleteFileInfosAsync(await db.GetFilesInfosByStorageIdAsync(StorageId));

                    var newFiles = restFiles.Select(RestDbConverter.ConvertRestFileInfoToDbFileInfo).ToList();
                    // The converted infos get the storage id here, so the read-back below finds
                    // them.
                    newFiles.ForEach(f => f.StorageId = StorageId);
                    await db.AddFileInfosAsync(newFiles);

                    // The files are read back from the database rather than reusing newFiles, so
                    // the items carry what the database stored for them.
                    files = await db.GetFilesInfosByStorageIdAsync(StorageId);
                }

                // Files of any other type, if present, go into neither list.
                _photos = files.Where(f => f.Type == DbFileType.Photo).Select(NewSelectableFileInfo).ToList();
                _videos = files.Where(f => f.Type == DbFileType.Video).Select(NewSelectableFileInfo).ToList();
            }
            catch (Exception ex)
            {
                // After an error the previous lists stay, empty on a first load, and are still
                // shown below.
                RaiseError(ex);
            }

            // This runs after the catch too, so a failed load ends with the empty texts and
            // IsListLoading false rather than a loading page.
            ShowFiles();
            IsListLoading = false;
        }

        /// <summary>
        /// The delete dialog sends the local ids of the deleted files as message
        /// GlobalFlag.DeletedFileIdsList; they leave the lists.
        /// </summary>
        private void RemoveDeletedFiles(List<int> deletedIds)
        {
            // Files are matched on the local Id, as the delete dialog sends it; ids found in
            // neither list are ignored.
            _photos.RemoveAll(f => deletedIds.Contains(f.Data.Id));
            _videos.RemoveAll(f => deletedIds.Contains(f.Data.Id));
            ShowFiles();
        }

        /// <summary>
        /// The same item instances fill the grid rows and the list, so a selection shows in both.
        /// </summary>
        private void ShowFiles()
        {
            // The rows are rebuilt from scratch, so later items move up to fill a gap. Example:
            // deleting the second of four photos turns rows (1, 2, 3), (4) into (1, 3, 4).
            Fill(PhotosCollectionSingle, _photos);
            Fill(PhotosCollectionMultiple, ToRows(_photos));
            Fill(VideosCollectionSingle, _videos);
            Fill(VideosCollectionMultiple, ToRows(_videos));

            // The first call turns the empty flags from null into true or false.
            IsPhotosListEmpty = _photos.Count == 0;
            IsVideosListEmpty = _videos.Count == 0;
            // This is recomputed because the removed items may have been the only selected ones.
            UpdateHasSelectedItems();
        }

        private static void Fill<T>(RangeObservableCollection<T> collection, IEnumerable<T> items)
        {
            // Clear followed by AddRange replaces the contents while keeping the collection
            // instance the view is bound to.
            collection.Clear();
            collection.AddRange(items);
        }

        /// <summary>
        /// Rows of three; the free places of the last row stay null, which the cells leave empty.
        /// </summary>
        private static IEnumerable<SelectableFileInfoMultiple> ToRows(List<SelectableFileInfo> items)
        {
            // Example: 7 items give i = 0, 3 and 6, and so rows (0, 1, 2), (3, 4, 5) and (6, null,
            // null). An empty list gives no rows.
            for (int i = 0; i < items.Count; i += 3)
                yield return new SelectableFileInfoMultiple(items[i], i + 1 < items.Count ? items[i + 1] : null, i + 2 < items.Count ? items[i + 2] : null);
        }

        private SelectableFileInfo NewSelectableFileInfo(DbFileInfo fileInfo)
        {
            var item = new SelectableFileInfo { Data = fileInfo };
            // Taps, the check box and the select dialog all change IsSelected.
            item.PropertyChanged += SelectableFileInfoPropertyChanged;
            return item;
        }

        private void SelectableFileInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SelectableFileInfo.IsSelected))
                UpdateHasSelectedItems();
        }

        private void UpdateHasSelectedItems()
        {
            // Any stops at the first selected item; with no files at all the result is false.
            HasSelectedItemsInList = SelectedFiles().Any();
        }

        private IEnumerable<SelectableFileInfo> SelectedFiles()
        {
            // This is lazy and evaluated anew at each call. Photos come before videos, so both
            // dialog lists hold photos first.
            return _photos.Concat(_videos).Where(f => f.IsSelected);
        }

        private void Select(IEnumerable<SelectableFileInfo> items, bool isSelected)
        {
            // Items whose IsSelected changes notify SelectableFileInfoPropertyChanged, so
            // HasSelectedItemsInList follows without a separate call here.
            foreach (var item in items)
                item.IsSelected = isSelected;

            // Every selection command ends here, so the select dialog closes once the choice is
            // applied.
            RaiseOnMainThread(() => OnCloseMediaSelectDialog?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>
        /// The select dialog closes first, then the download or delete dialog opens.
        /// </summary>
        private void OpenFilesDialog(Action openDialog)
        {
            RaiseOnMainThread(() => OnCloseMediaSelectDialog?.Invoke(this, EventArgs.Empty));
            RaiseOnMainThread(openDialog);
        }

        #endregion
    }
}
