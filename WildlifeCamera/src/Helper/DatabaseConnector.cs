using WildlifeCamera.Models.Database;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace WildlifeCamera.Helper
{
    /// <summary>
    /// Each instance owns one DatabaseContext. EF Core contexts do not support overlapping
    /// operations, so each call must be awaited before the next one starts on the same instance.
    /// </summary>
    public class DatabaseConnector : IDisposable
    {
        private bool _disposed;
        private DatabaseContext _db;

        ~DatabaseConnector()
        {
            Dispose(false);
        }

        /// <summary>
        ///     Constructs a new instance of DatabaseConnector
        /// </summary>
        public DatabaseConnector()
        {
            _db = new DatabaseContext();
            // Migrate creates the SQLite file if it is missing and applies any pending migrations.
            // This runs synchronously every time a connector is constructed.
            _db.Database.Migrate();
        }

        public void Dispose()
        {
            Dispose(true);
            // The context is already released, so the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Gets all db devices
        /// </summary>
        /// <returns>A List of DbDevices</returns>
        public async Task<List<DbDevice>> GetDevicesAsync()
        {
            //Phrase one-time query
            WarmUpQueries();

            //Get devices with related data
            List<DbDevice> devices = await _db.DbDevice
                .Include(x => x.Settings)
                .Include(x => x.Settings.DeviceInfos)
                .Include(x => x.Settings.Recording)
                .Include(x => x.Settings.Photo)
                .Include(x => x.Settings.Video)
                .Include(x => x.Settings.Time)
                .Include(x => x.Settings.System)
                .Include(x => x.Storages)
                .OrderBy(x => x.Settings.DeviceInfos.Name)
                .ToListAsync();

            return devices;
        }

        /// <summary>
        ///     Gets a single db device selected by Id
        /// </summary>
        /// <param name="deviceId">A unique Id of the device</param>
        /// <returns>An instance of DbDevice</returns>
        public async Task<DbDevice> GetDeviceByIdAsync(int deviceId)
        {
            //Phrase one-time query
            WarmUpQueries();

            //Get device with related data
            DbDevice device = await _db.DbDevice
                .Include(x => x.Settings)
                .Include(x => x.Settings.DeviceInfos)
                .Include(x => x.Settings.Recording)
                .Include(x => x.Settings.Photo)
                .Include(x => x.Settings.Video)
                .Include(x => x.Settings.Time)
                .Include(x => x.Settings.System)
                .Include(x => x.Storages)
                .Where(x => x.Id == deviceId)
                .FirstAsync();

            // FirstAsync throws InvalidOperationException when no device has this Id. A missing
            // row is an exception, not a null result.
            return device;
        }

        /// <summary>
        ///     Adds a new db device
        /// </summary>
        /// <param name="device">An instance of DbDevice</param>
        /// <returns></returns>
        public async Task AddDeviceAsync(DbDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));

            // The generated Id is assigned only after SaveChangesAsync completes.
            await _db.DbDevice.AddAsync(device);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Updates an existing db device
        /// </summary>
        /// <param name="device">An instance of DbDevice</param>
        /// <returns></returns>
        public async Task UpdateDeviceAsync(DbDevice device)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));

            // Update attaches the whole reachable graph. Entities with a key set are marked
            // Modified, and entities whose generated key is unset are marked Added.
            _db.DbDevice.Update(device);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Deletes a single db device selected by Id
        /// </summary>
        /// <param name="deviceId">A unique Id of the device</param>
        /// <returns></returns>
        public async Task DeleteDeviceByIdAsync(int deviceId)
        {
            //Get device
            DbDevice device = await GetDeviceByIdAsync(deviceId);

            //Remove device
            _db.DbDevice.Remove(device);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Gets a single db setting selected by Id
        /// </summary>
        /// <param name="settingId">A unique Id of the setting</param>
        /// <returns>An instance of DbSettings</returns>
        public async Task<DbSettings> GetSettingsByIdAsync(int settingId)
        {
            //Phrase one-time query
            WarmUpQueries();

            DbSettings settings = await _db.DbSettings
                .Include(x => x.DeviceInfos)
                .Include(x => x.Recording)
                .Include(x => x.Photo)
                .Include(x => x.Video)
                .Include(x => x.Time)
                .Include(x => x.System)
                .Where(x => x.Id == settingId)
                .FirstAsync();

            return settings;
        }

        /// <summary>
        ///     Adds a new db setting
        /// </summary>
        /// <param name="settings">An instance of DbSettings</param>
        /// <returns></returns>
        public async Task AddSettingsAsync(DbSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            await _db.DbSettings.AddAsync(settings);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Updates an existing db setting
        /// </summary>
        /// <param name="settings">An instance of DbSettings</param>
        /// <returns></returns>
        public async Task UpdateSettingsAsync(DbSettings settings)
        {
            if (settings == null) throw new ArgumentNullException(nameof(settings));

            _db.DbSettings.Update(settings);

            await _db.SaveChangesAsync();
        }


        /// <summary>
        ///     Gets a single db storage selected by Id
        /// </summary>
        /// <param name="storageId">A unique Id of the storage</param>
        /// <returns>An instance of DbStorage</returns>
        public async Task<DbStorage> GetStorageByIdAsync(int storageId)
        {
            // No Include is used, so navigation properties stay unloaded unless the context
            // already tracks those entities.
            DbStorage storage = await _db.DbStorage
                .Where(x => x.Id == storageId)
                .FirstAsync();

            return storage;
        }

        /// <summary>
        ///     Adds a new db storage
        /// </summary>
        /// <param name="storage">An instance of DbStorage</param>
        /// <returns></returns>
        public async Task AddStorageAsync(DbStorage storage)
        {
            if (storage == null) throw new ArgumentNullException(nameof(storage));

            await _db.DbStorage.AddAsync(storage);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Updates an existing db storage
        /// </summary>
        /// <param name="storage">An instance of DbStorage</param>
        /// <returns></returns>
        public async Task UpdateStorageAsync(DbStorage storage)
        {
            if (storage == null) throw new ArgumentNullException(nameof(storage));

            _db.DbStorage.Update(storage);

            await _db.SaveChangesAsync();
        }

        public async Task<List<DbFileInfo>> GetFilesInfosByStorageIdAsync(int storageId)
        {
            //FileInfos are only temporary entries
            //and do not require any related Entities

            //They will be removed and added after each folder scan
            //And also deleted and updated at singel file manipulation

            List<DbFileInfo> filesInfos = await _db.DbFileInfos
                .Where(x => x.Storage.Id == storageId)
                .OrderBy(x => x.Name)
                .ToListAsync();

            return filesInfos;
        }

        /// <summary>
        ///     Adds a new db fileInfos
        /// </summary>
        /// <param name="fileInfos">A list of instances of DbFileInfo</param>
        /// <returns></returns>
        public async Task AddFileInfosAsync(List<DbFileInfo> fileInfos)
        {
            if (fileInfos == null) throw new ArgumentNullException(nameof(fileInfos));

            // All entries are written by one SaveChanges call, so either the whole list is stored
            // or none of it is. An empty list writes nothing.
            foreach (DbFileInfo fileInfo in fileInfos)
                _db.DbFileInfos.Add(fileInfo);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Deletes a db fileInfo
        /// </summary>
        /// <param name="fileInfos">A list of instances of DbFileInfo</param>
        /// <returns></returns>
        public async Task DeleteFileInfosAsync(List<DbFileInfo> fileInfos)
        {
            if (fileInfos == null) throw new ArgumentNullException(nameof(fileInfos));

            // Entities that are not tracked are attached by key and marked Deleted, so each one
            // needs a valid Id.
            _db.DbFileInfos.RemoveRange(fileInfos);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Gets a single db file info selected by Id
        /// </summary>
        /// <param name="fileInfoId">A unique Id of the file info</param>
        /// <returns>An instance of DbFileInfo</returns>
        public async Task<DbFileInfo> GetFileInfoByIdAsync(int fileInfoId)
        {
            DbFileInfo file = await _db.DbFileInfos
                .Where(x => x.Id == fileInfoId)
                .FirstAsync();

            return file;
        }

        /// <summary>
        ///     Updates an existing db file info
        /// </summary>
        /// <param name="fileInfo">An instance of DbFileInfo</param>
        /// <returns></returns>
        public async Task UpdateFileInfoAsync(DbFileInfo fileInfo)
        {
            if (fileInfo == null) throw new ArgumentNullException(nameof(fileInfo));

            _db.Update(fileInfo);

            await _db.SaveChangesAsync();
        }

        /// <summary>
        ///     Checks if a given mac adress is already saved in the database
        /// </summary>
        /// <param name="deviceMac">A mac adress</param>
        /// <returns>True or False</returns>
        public bool IsInDatabase(byte[] deviceMac)
        {
            if (deviceMac == null) throw new ArgumentNullException(nameof(deviceMac));
            bool check = false;

            // This blocks the calling thread on the async query. It loads every device with all
            // related data and compares MAC bytes with SequenceEqual, so equal contents match even
            // when the arrays are different instances.
            List<DbDevice> devices = GetDevicesAsync().Result;

            foreach (DbDevice d in devices)
                if (d.DeviceMac.SequenceEqual(deviceMac))
                {
                    check = true;
                    break;
                }

            return check;
        }

        public async Task<bool> IsDatabaseEmptyAsync()
        {
            // This loads every device with all related data just to check whether any exist.
            List<DbDevice> dbDeviceList = await GetDevicesAsync();

            if (dbDeviceList.Count > 0)
                return false;

            return true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // When called from the finalizer (disposing false), the context is not touched because
            // it may already have been finalized. The _disposed flag makes a repeated Dispose do
            // nothing.
            if (!_disposed && disposing && _db != null)
                _db.Dispose();

            _disposed = true;
            // After disposal every data method dereferences a null context.
            _db = null;
        }

        /// <summary>
        ///     Warms up a one-time query to make querys faster
        /// </summary>
        public void WarmUpQueries()
        {
            //Wrapped in try{} as it might throws an exception
            //if the query could not be phrased successfully

            try
            {
                // The Id -9999999 is meant to match no row, so FirstOrDefault returns null and the
                // result is discarded. Running the same Include shape as the device lookups has EF
                // Core translate and cache it, so later queries with that shape skip that work.
                // The Include chain must stay in step with GetDevicesAsync and GetDeviceByIdAsync,
                // or those queries are not the ones warmed.
                _ = _db.DbDevice
                    .Include(x => x.Settings)
                    .Include(x => x.Settings.DeviceInfos)
                    .Include(x => x.Settings.Recording)
                    .Include(x => x.Settings.Photo)
                    .Include(x => x.Settings.Video)
                    .Include(x => x.Settings.Time)
                    .Include(x => x.Settings.System)
                    .Include(x => x.Storages)
                    .Where(x => x.Id == -9999999)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                Debug.WriteLine("WARMUP-QUERIES-EXCEPTION: " + e.Message);
            }
        }
    }
}
