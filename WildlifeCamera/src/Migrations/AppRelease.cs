/*
 * Adds one column to the device table and records the full database model that results from that
 * change. Up adds a non-nullable flag column to DbDevice, and Down drops it again, so the two must
 * stay mirror images. BuildTargetModel rebuilds every entity, key, index and relationship by
 * string name, so the stored model does not depend on the current entity classes. The DbContext
 * attribute binds the migration to DatabaseContext, and the Migration attribute supplies the id
 * that EF Core uses to order migrations and to record applied ones in its history table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using WildlifeCamera.Helper;

namespace WildlifeCamera.Migrations
{
    [DbContext(typeof(DatabaseContext))]
    [Migration("20190121105824_AppRelease")]
    public class AppRelease : Migration
    {
        /// <summary>
        /// Applying this migration adds the flag as NOT NULL. The default of false fills it in for
        /// device rows that already exist, so the column can be added to a table that has data.
        /// Every stored device therefore starts with the flag unset.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "DisconnectHintShown",
                table: "DbDevice",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// This reverses Up by dropping the column. Any flag values written since Up ran are lost,
        /// and the model in BuildTargetModel no longer matches the database afterwards.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DisconnectHintShown",
                table: "DbDevice");
        }

        /// <summary>
        /// The model is built with string entity names and property types, not with the CLR
        /// classes. It is what EF Core exposes as this migration's target model, so it must
        /// describe the schema exactly as Up leaves it.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            // The annotation records the EF Core tooling that generated this model, not anything
            // in the database schema.
            modelBuilder
                .HasAnnotation("ProductVersion", "2.0.3-rtm-10026");

            // DbDevice gets a generated integer key. DisconnectHintShown here must match the
            // column that Up adds.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDevice", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("DeviceGuid");

                    b.Property<byte[]>("DeviceMac");

                    b.Property<bool>("DisconnectHintShown");

                    b.Property<string>("Password");

                    b.HasKey("Id");

                    // The unique index on DeviceMac means no two device rows may store the same
                    // MAC bytes, so an insert with a duplicate MAC fails at the database.
                    b.HasIndex("DeviceMac")
                        .IsUnique();

                    b.ToTable("DbDevice");
                });

            // DbDeviceInfos holds per-device display data. The unique index on SettingsId below is
            // what makes its link to DbSettings one-to-one, not one-to-many.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDeviceInfos", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<string>("Image");

                    b.Property<string>("Name");

                    b.Property<string>("Notes");

                    b.Property<int>("SettingsId");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbDeviceInfos");
                });

            // DbDeviceId is a nullable int because it backs a relationship with no navigation on
            // this side, configured at 284. A file info can therefore exist without a device, but
            // StorageId is required.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbFileInfo", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int?>("DbDeviceId");

                    b.Property<int>("FileId");

                    b.Property<string>("Name");

                    b.Property<int>("Size");

                    b.Property<int>("StorageId");

                    b.Property<string>("Thumbnail");

                    b.Property<System.DateTime>("TimeStamp");

                    b.Property<int>("Type");

                    b.HasKey("Id");

                    // Both foreign keys get plain, non-unique indexes, so many file infos may
                    // point at the same device or storage.
                    b.HasIndex("DbDeviceId");

                    b.HasIndex("StorageId");

                    b.ToTable("DbFileInfos");
                });

            // DbPhoto, DbRecording, DbSystem, DbTime and DbVideo all use the same pattern: a
            // required SettingsId with a unique index, giving at most one row of each kind per
            // settings row.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbPhoto", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("Count");

                    b.Property<bool>("IntervalEnabled");

                    b.Property<System.TimeSpan>("IntervalLength");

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

                    b.Property<System.TimeSpan>("Delay");

                    b.Property<int>("Mode");

                    b.Property<int>("SettingsId");

                    b.HasKey("Id");

                    b.HasIndex("SettingsId")
                        .IsUnique();

                    b.ToTable("DbRecording");
                });

            // The unique index on DeviceId gives each device at most one DbSettings row. That row
            // is the parent of every per-settings table above.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSettings", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("DeviceId");

                    b.HasKey("Id");

                    b.HasIndex("DeviceId")
                        .IsUnique();

                    b.ToTable("DbSettings");
                });

            // CardId is unique across all storages. DeviceId has a non-unique index, so one device
            // may own several storage rows.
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

                    b.HasIndex("CardId")
                        .IsUnique();

                    b.HasIndex("DeviceId");

                    b.ToTable("DbStorage");
                });

            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSystem", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd();

                    b.Property<int>("AutoOff");

                    b.Property<bool>("AutoOffEnabled");

                    b.Property<bool>("BeepSound");

                    b.Property<int>("IrLight");

                    b.Property<int>("Language");

                    b.Property<int>("LightingTime");

                    b.Property<bool>("LightingTimeEnabled");

                    b.Property<int>("SettingsId");

                    b.HasKey("Id");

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

                    b.Property<System.TimeSpan>("Start1");

                    b.Property<System.TimeSpan>("Start2");

                    b.Property<System.TimeSpan>("Stop1");

                    b.Property<System.TimeSpan>("Stop2");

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

            // The relationship blocks come after all entities are declared, because each one
            // refers to entity types by name. Deleting a DbSettings row cascades to its
            // DbDeviceInfos row.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbDeviceInfos", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("DeviceInfos")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbDeviceInfos", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // A file info has two parents. The device link at 284 is optional and states no
            // OnDelete, while the storage link at 288 cascades. Deleting a device therefore
            // removes its storages through 318, and those deletions remove their file infos. File
            // infos that are tied only to the device by DbDeviceId are not covered by any cascade
            // given here.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbFileInfo", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice")
                        .WithMany("FileInfos")
                        .HasForeignKey("DbDeviceId");

                    b.HasOne("WildlifeCamera.Models.Database.DbStorage", "Storage")
                        .WithMany("FileInfos")
                        .HasForeignKey("StorageId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a DbSettings row also deletes its DbPhoto row.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbPhoto", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Photo")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbPhoto", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // Deleting a DbSettings row also deletes its DbRecording row.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbRecording", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Recording")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbRecording", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // This cascade ties the whole settings tree to the device. Deleting one device removes
            // its DbSettings row, and through 274 and 294–342 it also removes the device infos,
            // photo, recording, system, time and video rows that belong to it.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSettings", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice", "Device")
                        .WithOne("Settings")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbSettings", "DeviceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // This is the one-to-many side: the collection Storages on DbDevice is paired with the
            // Device navigation, and deleting a device deletes its storages.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbStorage", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbDevice", "Device")
                        .WithMany("Storages")
                        .HasForeignKey("DeviceId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // DbSystem is another one-to-one child of DbSettings, and it is deleted with its
            // settings row.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbSystem", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("System")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbSystem", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // DbTime follows the same one-to-one, cascading pattern under DbSettings.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbTime", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Time")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbTime", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });

            // DbVideo is the last settings child. Any new per-settings table would need both a
            // unique SettingsId index and a block like this one to fit the same pattern.
            modelBuilder.Entity("WildlifeCamera.Models.Database.DbVideo", b =>
                {
                    b.HasOne("WildlifeCamera.Models.Database.DbSettings", "Settings")
                        .WithOne("Video")
                        .HasForeignKey("WildlifeCamera.Models.Database.DbVideo", "SettingsId")
                        .OnDelete(DeleteBehavior.Cascade);
                });
        }
    }
}
