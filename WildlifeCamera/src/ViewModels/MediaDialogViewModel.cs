using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WildlifeCamera.Helper;
using WildlifeCamera.Interfaces.Native;
using WildlifeCamera.Models;
using WildlifeCamera.Models.Database;
using WildlifeCamera.Resources.Localization;
using Xamarin.Forms;

namespace WildlifeCamera.ViewModels
{
    /// <summary>
    /// Progress dialogs of the media page: downloads files from the camera into the gallery, or
    /// deletes them on the camera and in the database. Each file waits until the camera is idle.
    /// </summary>
    public class MediaDialogViewModel : BaseViewModel
    {
        #region *** Fields ***

        private double _downloadingSingleValue;
        private double _downloadingTotalValue;
        private double _deletingTotalValue;
        private string _filesSelectedCount;

        #endregion

        #region *** Events ***

        public event EventHandler OnCloseDialog;
        public event EventHandler OnShowPermissionInfo;

        #endregion

        #region *** Properties ***

        public List<DownloadItem> DownloadFileList { get; set; }

        /// <summary>
        /// Local ids (DbFileInfo.Id) of the files to delete.
        /// </summary>
        public List<int> DeleteFileList { get; set; }

        /// <summary>
        /// Set by the dialog while it is shown.
        /// </summary>
        public bool IsDialogVisible { get; set; }

        /// <summary>
        /// Progress of the current file, 0 to 1.
        /// </summary>
        public double DownloadingSingleValue
        {
            get => _downloadingSingleValue;
            set => SetProperty(ref _downloadingSingleValue, value);
        }

        /// <summary>
        /// Progress of all files, 0 to 1.
        /// </summary>
        public double DownloadingTotalValue
        {
            get => _downloadingTotalValue;
            set => SetProperty(ref _downloadingTotalValue, value);
        }

        public double DeletingTotalValue
        {
            get => _deletingTotalValue;
            set => SetProperty(ref _deletingTotalValue, value);
        }

        /// <summary>
        /// The progress line, formatted with ProgressDialog_DownloadCount or
        /// ProgressDialog_DeleteCount.
        /// </summary>
        public string FilesSelectedCount
        {
            get => _filesSelectedCount;
            set => SetProperty(ref _filesSelectedCount, value);
        }

        public ICommand DownloadCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand DisappearingCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand BackButtonCommand { get; }

        #endregion

        #region *** Constructors ***

        public MediaDialogViewModel()
        {
            DownloadCommand = new ThrottledCommandAsync(DownloadAsync);
            DeleteCommand = new ThrottledCommandAsync(DeleteAsync);
            DisappearingCommand = new Command(CancelJobs);
            CancelCommand = new ThrottledCommand(() =>
            {
                CancelJobs();
                CloseDialog();
            });
            BackButtonCommand = CancelCommand;
        }

        #endregion

        #region *** Private and Protected Methods ***

        /// <summary>
        /// Photos go to the gallery's pictures, videos to its movies (converted there to MP4).
        /// Without the storage permission only its explanation is shown.
        /// </summary>
        private async Task DownloadAsync()
        {
            try
            {
                var fileSystem = DependencyService.Get<IFileSystem>();
                if (!await fileSystem.IsStoragePermissionAllowedAsync())
                {
                    RaiseOnMainThread(() => OnShowPermissionInfo?.Invoke(this, EventArgs.Empty));
                    return;
                }

                for (int i = 0; i < DownloadFileList.Count; i++)
                {
                    var item = DownloadFileList[i];
                    int index = i;
                    ShowDownloadProgress(index, 0, item.FileName);

                    await WaitWhileBusyAsync(NewJobToken(BusyTimeoutInMs));
                    var stream = await RestHelper.Instance.GetFileAsync(item.FileId, NewJobToken());

                    // The file system reports the written part of the file size, which the real
                    // length can exceed.
                    SaveStatus status = written => ShowDownloadProgress(index, Math.Min(written, 1), item.FileName);
                    if (item.FileType == (int)DbFileType.Photo)
                        await fileSystem.SavePhotoToGalleryAsync(stream, item.FileName, item.FileSize, status);
                    else
                        await fileSystem.SaveVideoToGalleryAsync(stream, item.FileName, item.FileSize, status);
                }

                CloseDialog();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        private void ShowDownloadProgress(int index, double fileProgress, string fileName)
        {
            DownloadingSingleValue = fileProgress;
            DownloadingTotalValue = (index + fileProgress) / DownloadFileList.Count;
            FilesSelectedCount = string.Format(AppResources.ProgressDialog_DownloadCount, $"{index + 1}/{DownloadFileList.Count}", (int)(DownloadingTotalValue * 100), fileName);
        }

        /// <summary>
        /// Files deleted on the camera also leave the database, and their ids are sent to the media
        /// page as message GlobalFlag.DeletedFileIdsList, also when a later file fails.
        /// </summary>
        private async Task DeleteAsync()
        {
            var deletedFiles = new List<DbFileInfo>();
            try
            {
                using (var db = new DatabaseConnector())
                {
                    try
                    {
                        for (int i = 0; i < DeleteFileList.Count; i++)
                        {
                            var fileInfo = await db.GetFileInfoByIdAsync(DeleteFileList[i]);
                            await WaitWhileBusyAsync(NewJobToken(BusyTimeoutInMs));
                            await RestHelper.Instance.DeleteFilesAsync(new List<int> { fileInfo.FileId }, NewJobToken());

                            deletedFiles.Add(fileInfo);
                            DeletingTotalValue = (double)deletedFiles.Count / DeleteFileList.Count;
                            FilesSelectedCount = string.Format(AppResources.ProgressDialog_DeleteCount, deletedFiles.Count, DeleteFileList.Count);
                        }
                    }
                    finally
                    {
                        if (deletedFiles.Count > 0)
                        {
                            await db.DeleteFileInfosAsync(deletedFiles);
                            MessagingCenter.Send<object, List<int>>(this, GlobalFlag.DeletedFileIdsList, deletedFiles.Select(f => f.Id).ToList());
                        }
                    }
                }

                CloseDialog();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// The page closes all popups, so only a dialog still shown asks for it.
        /// </summary>
        private void CloseDialog()
        {
            if (IsDialogVisible)
                RaiseOnMainThread(() => OnCloseDialog?.Invoke(this, EventArgs.Empty));
        }

        #endregion
    }
}
