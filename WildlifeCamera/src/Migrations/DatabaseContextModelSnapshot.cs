/*
 * Describes the database schema as Entity Framework Core migrations last recorded it, so the next
 * migration can be computed as the difference between this model and the one the current
 * DatabaseContext builds. BuildModel runs in two passes. The first pass declares the columns,
 * primary key, indexes and table name of each of the ten entities. The second pass adds the
 * relationships. A device owns one settings row, and that row owns one row each of device infos,
 * photo, recording, system, time and video settings. A device also owns many storages, each with
 * many file infos, and cascade deletes run down these links.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using WildlifeCamera.Helper;

namespace WildlifeCamera.Migrations
{
    /// <summary>
    /// The attribute binds this snapshot to DatabaseContext, so migration commands for that context
    /// compare against this model and not one belonging to another context.
    /// </summary>
    [DbContext(typeof(DatabaseContext))]
    internal class DatabaseContextModelSnapshot : ModelSnapshot
    {
        /// <summary>
        /// Fills the given builder with the recorded model; entities are referred to by type-name
        /// strings, so renaming a CLR class does not change what this snapshot says exists.
        /// </summary>
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
            // Model-level annotation only; it declares no table or column.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.3-rtm-10026");

            // Each Id is an int marked ValueGeneratedOnAdd, so the database assigns it on insert
            // and a new entity can be saved with Id left at zero.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDevice", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("DeviceGuid");

                    b.Property<byte[]>("DeviceMac");

                    b.Property<bool>("DisconnectHintShown");

                    b.Property<string>("Password");

                    b.HasKey("Id");

                    // The unique index means no two device rows may store the same MAC byte array;
                    // inserting a duplicate fails in the database when saving.
                    b.HasIndex("DeviceMac")
                        .IsUnique();

                    b.ToTable("DbDevice");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDeviceInfos", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Image");

                    b.Property<string>("Name");

                    b.Property<string>("Notes");

                    b.Property<int>("SettingsId");

                    b.HasKey("Id");

                    // Making SettingsId unique is what turns this into a one-to-one link: at most
                    // one device-infos row can point at a given settings row.
                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbDeviceInfos");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbFileInfo", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    // Nullable foreign key for the optional link to DbDevice configured in the
                    // second pass; a file info row may have no device.
                    b.Property<int?>("DbDeviceId");

                    b.Property<int>("FileId");

                    b.Property<string>("Name");

                    b.Property<int>("Size");

                    b.Property<int>("StorageId");

                    b.Property<string>("Thumbnail");

                    b.Property<DateTime>("TimeStamp");

                    b.Property<int>("Type");

                    b.HasKey("Id");

                    // Both file-info indexes are non-unique because one device or one storage can
                    // have many file rows.
                    b.HasIndex("DbDeviceId");

                    b.HasIndex("StorageId");

                    b.ToTable("DbFileInfos");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbPhoto", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Count");

                    b.Property<bool>("IntervalEnabled");

                    // Stored as a TimeSpan column, as are Delay in DbRecording and the Start and
                    // Stop times in DbTime.
                    b.Property<TimeSpan>("IntervalLength");

                    b.Property<int>("SettingsId");

                    b.Property<int>("Size");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbPhoto");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbRecording", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<TimeSpan>("Delay");

                    b.Property<int>("Mode");

                    b.Property<int>("SettingsId");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbRecording");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSettings", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DeviceId");

                    b.HasKey("Id");

                    // Unique, so each device has at most one settings row; DbStorage's DeviceId
                    // index below is not unique, which allows several storages per device.
                    b.HasIndex("DeviceId")
                        .IsUnique();

                    b.ToTable("DbSettings");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbStorage", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Available");

                    b.Property<int>("Capacity");

                    b.Property<string>("CardId");

                    b.Property<int>("CountPhotos");

                    b.Property<int>("CountVideos");

                    b.Property<int>("DeviceId");

                    b.Property<int>("SizePhotos");

                    b.Property<int>("SizeVideos");

                    b.HasKey("Id");

                    // Non-unique index backing the one-to-many link from DbDevice to its Storages.
                    b.HasIndex("DeviceId");

                    b.ToTable("DbStorage");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Advertising");

                    b.Property<int>("AutoOff");

                    b.Property<bool>("AutoOffEnabled");

                    b.Property<bool>("BeepSound");

                    b.Property<int>("DeepSleepLevel");

                    b.Property<bool>("DeepSleepLevelEnabled");

                    b.Property<int>("IrLight");

                    b.Property<int>("Language");

                    b.Property<int>("LightingTime");

                    b.Property<bool>("LightingTimeEnabled");

                    b.Property<int>("SettingsId");

                    b.Property<int>("SleepNormalFast");

                    b.Property<int>("SleepNormalSlow");

                    b.Property<int>("SleepNormalThreshold");

                    b.HasKey("Id");

                    // The same unique SettingsId pattern appears in DbPhoto, DbRecording, DbTime
                    // and DbVideo, keeping each of them one-to-one with DbSettings.
                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbSystem");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbTime", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<bool>("Enabled");

                    b.Property<int>("Format");

                    b.Property<int>("SettingsId");

                    b.Property<bool>("StampEnabled");

                    b.Property<TimeSpan>("Start1");

                    b.Property<TimeSpan>("Start2");

                    b.Property<TimeSpan>("Stop1");

                    b.Property<TimeSpan>("Stop2");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbTime");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbVideo", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Length");

                    b.Property<bool>("RecordSound");

                    b.Property<int>("SettingsId");

                    b.Property<int>("Size");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbVideo");
                });

            // Second pass: entities already declared are looked up again by name to add
            // relationships, because every entity's columns have to be defined before a foreign
            // key can refer to them.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDeviceInfos", b =>
                {
                    // For a one-to-one link EF cannot infer which side is the dependent, so
                    // HasForeignKey names DbDeviceInfos and its SettingsId column explicitly;
                    // deleting a settings row also deletes its device-infos row.
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("DeviceInfos")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbDeviceInfos", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbFileInfo", b =>
                {
                    // No navigation is named on the file-info side, only FileInfos on DbDevice,
                    // and no OnDelete is given, unlike the other relationships here, which all
                    // cascade.
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice")
                        .WithMany("FileInfos")
                        .HasForeignKey("DbDeviceId");

                    // Required link: deleting a storage deletes all of its file infos through the
                    // cascade.
                    b.HasOne("WildlifeCamera.Models.Database.DbStorage", "Storage")
                        .WithMany("FileInfos")
                        .HasForeignKey("StorageId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbPhoto", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Photo")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbPhoto", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbRecording", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Recording")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbRecording", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSettings", b =>
                {
                    // Root of the settings tree: deleting a device deletes its settings, and that
                    // delete cascades on to the device-infos, photo, recording, system, time and
                    // video rows that point at those settings.
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice", "Device")
                        .WithOne("Settings")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbSettings", "DeviceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbStorage", b =>
                {
                    // One-to-many with cascade, so deleting a device removes its storages and,
                    // through the rule above, their file infos as well.
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice", "Device")
                        .WithMany("Storages")
                        .HasForeignKey("DeviceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSystem", b =>
                {
                    // System settings follow the same required one-to-one cascade pattern as photo
                    // and recording.
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("System")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbSystem", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbTime", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Time")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbTime", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbVideo", b =>
                {
                    // Last dependent of DbSettings; as with the others, its unique SettingsId
                    // index and this cascade together mean a video row exists only while its
                    // settings row does.
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Video")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbVideo", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });
        }
    }
}
