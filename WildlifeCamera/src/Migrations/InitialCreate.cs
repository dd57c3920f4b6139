/*
 * Builds the SQLite schema for cameras and their data, and removes it again. Up makes DbDevice the
 * root. A settings row and storage rows hang from each device. The photo, video, recording, time,
 * system and device-info rows hang from a settings row, and file records hang from a storage row.
 * Unique indexes on the SettingsId and DeviceId keys make the settings links one-to-one, while the
 * storage and file links stay one-to-many. Down drops the tables in an order that leaves no
 * foreign key pointing at a table already gone.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace WildlifeCamera.Migrations
{
    /// <summary>
    /// Creates the first database: every table and index of the model as it stood before
    /// AppRelease, which adds DbDevice.DisconnectHintShown.
    /// </summary>
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Tables are created parents first so that each foreign key names a table that already
        /// exists when it is declared: DbDevice first, then DbSettings and DbStorage, which
        /// reference it, then the tables that reference those. All indexes are created after the
        /// last table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DbDevice is the root table. DeviceMac is stored as raw bytes and made unique by
            // IX_DbDevice_DeviceMac below, so two rows cannot share one MAC value. Because the
            // column is nullable, SQLite still lets several rows hold NULL there.
            migrationBuilder.CreateTable(
                name: "DbDevice",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DeviceGuid = table.Column<string>(nullable: true),
                    DeviceMac = table.Column<byte[]>(nullable: true),
                    Password = table.Column<string>(nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbDevice", x => x.Id);
                });

            // DbSettings holds nothing but its link to a device. Each settings group is a separate
            // table that points back at this row through its own SettingsId.
            migrationBuilder.CreateTable(
                name: "DbSettings",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DeviceId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbSettings", x => x.Id);
                    // Cascade: deleting a device row deletes its settings row, and through the
                    // settings foreign keys every photo, video, recording, time, system and
                    // device-info row of that settings row.
                    table.ForeignKey(
                        name: "FK_DbSettings_DbDevice_DeviceId",
                        column: x => x.DeviceId,
                        principalTable: "DbDevice",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbStorage describes one memory card of a device, with counts and sizes as plain
            // integers. CardId is unique across all devices through IX_DbStorage_CardId. DeviceId
            // has only a plain index, so one device can own several storage rows.
            migrationBuilder.CreateTable(
                name: "DbStorage",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Available = table.Column<int>(nullable: false),
                    Capacity = table.Column<int>(nullable: false),
                    CardId = table.Column<string>(nullable: true),
                    CountPhotos = table.Column<int>(nullable: false),
                    CountVideos = table.Column<int>(nullable: false),
                    DeviceId = table.Column<int>(nullable: false),
                    SizePhotos = table.Column<int>(nullable: false),
                    SizeVideos = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbStorage", x => x.Id);
                    // Cascade: deleting a device deletes its storage rows, and through
                    // FK_DbFileInfos_DbStorage_StorageId the file records listed under those rows.
                    table.ForeignKey(
                        name: "FK_DbStorage_DbDevice_DeviceId",
                        column: x => x.DeviceId,
                        principalTable: "DbDevice",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbDeviceInfos hangs off the settings row rather than off the device directly. The
            // unique index on SettingsId allows at most one info row per settings row, and so per
            // device.
            migrationBuilder.CreateTable(
                name: "DbDeviceInfos",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Image = table.Column<string>(nullable: true),
                    Name = table.Column<string>(nullable: true),
                    Notes = table.Column<string>(nullable: true),
                    SettingsId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbDeviceInfos", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbDeviceInfos_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbFileInfos has two parents. StorageId is required, so every file record belongs to
            // a storage row. DbDeviceId is a nullable int and may be left empty.
            migrationBuilder.CreateTable(
                name: "DbFileInfos",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DbDeviceId = table.Column<int?>(nullable: true),
                    FileId = table.Column<int>(nullable: false),
                    Name = table.Column<string>(nullable: true),
                    Size = table.Column<int>(nullable: false),
                    StorageId = table.Column<int>(nullable: false),
                    Thumbnail = table.Column<string>(nullable: true),
                    TimeStamp = table.Column<DateTime>(nullable: false),
                    Type = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbFileInfos", x => x.Id);
                    // Restrict rather than Cascade: this link does not remove file records
                    // together with their device. A record that still names a device here makes
                    // the database reject that device's deletion unless the record is removed
                    // first by some other path.
                    table.ForeignKey(
                        name: "FK_DbFileInfos_DbDevice_DbDeviceId",
                        column: x => x.DbDeviceId,
                        principalTable: "DbDevice",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade: deleting a storage row deletes every file record whose StorageId
                    // points at it.
                    table.ForeignKey(
                        name: "FK_DbFileInfos_DbStorage_StorageId",
                        column: x => x.StorageId,
                        principalTable: "DbStorage",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbPhoto is one settings group. Count, Size and the interval pair live here, and
            // IX_DbPhoto_SettingsId below allows only one such row per settings row.
            migrationBuilder.CreateTable(
                name: "DbPhoto",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Count = table.Column<int>(nullable: false),
                    IntervalEnabled = table.Column<bool>(nullable: false),
                    IntervalLength = table.Column<TimeSpan>(nullable: false),
                    SettingsId = table.Column<int>(nullable: false),
                    Size = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbPhoto", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbPhoto_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbRecording keeps the trigger mode as an integer and Delay as a TimeSpan. Like the
            // other settings groups, it has one row per settings row.
            migrationBuilder.CreateTable(
                name: "DbRecording",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Delay = table.Column<TimeSpan>(nullable: false),
                    Mode = table.Column<int>(nullable: false),
                    SettingsId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbRecording", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbRecording_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbSystem pairs several values with an enable flag, AutoOff with AutoOffEnabled and
            // LightingTime with LightingTimeEnabled. The numbers are stored even when their flag
            // is off.
            migrationBuilder.CreateTable(
                name: "DbSystem",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    AutoOff = table.Column<int>(nullable: false),
                    AutoOffEnabled = table.Column<bool>(nullable: false),
                    BeepSound = table.Column<bool>(nullable: false),
                    IrLight = table.Column<int>(nullable: false),
                    Language = table.Column<int>(nullable: false),
                    LightingTime = table.Column<int>(nullable: false),
                    LightingTimeEnabled = table.Column<bool>(nullable: false),
                    SettingsId = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbSystem", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbSystem_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbTime stores two time windows as Start1/Stop1 and Start2/Stop2 next to the Enabled
            // and StampEnabled flags. No constraint orders a start before its stop.
            migrationBuilder.CreateTable(
                name: "DbTime",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Enabled = table.Column<bool>(nullable: false),
                    Format = table.Column<int>(nullable: false),
                    SettingsId = table.Column<int>(nullable: false),
                    StampEnabled = table.Column<bool>(nullable: false),
                    Start1 = table.Column<TimeSpan>(nullable: false),
                    Start2 = table.Column<TimeSpan>(nullable: false),
                    Stop1 = table.Column<TimeSpan>(nullable: false),
                    Stop2 = table.Column<TimeSpan>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbTime", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbTime_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // DbVideo is the video settings group: Length, Size and RecordSound, with one row per
            // settings row.
            migrationBuilder.CreateTable(
                name: "DbVideo",
                columns: table => new
                {
                    Id = table.Column<int>(nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Length = table.Column<int>(nullable: false),
                    RecordSound = table.Column<bool>(nullable: false),
                    SettingsId = table.Column<int>(nullable: false),
                    Size = table.Column<int>(nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_DbVideo", x => x.Id);
                    table.ForeignKey(
                        name: "FK_DbVideo_DbSettings_SettingsId",
                        column: x => x.SettingsId,
                        principalTable: "DbSettings",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Unique index: inserting a second device with the same non-null MAC fails rather than
            // creating a duplicate device.
            migrationBuilder.CreateIndex(
                name: "IX_DbDevice_DeviceMac",
                table: "DbDevice",
                column: "DeviceMac",
                unique: true);

            // Each unique index on a SettingsId below turns a settings link into one-to-one, so a
            // second group row for the same settings row is rejected.
            migrationBuilder.CreateIndex(
                name: "IX_DbDeviceInfos_SettingsId",
                table: "DbDeviceInfos",
                column: "SettingsId",
                unique: true);

            // Not unique: many file records may name the same device, including many with
            // DbDeviceId NULL.
            migrationBuilder.CreateIndex(
                name: "IX_DbFileInfos_DbDeviceId",
                table: "DbFileInfos",
                column: "DbDeviceId");

            // Not unique: one storage row lists many file records. The index speeds up loading and
            // cascading those records.
            migrationBuilder.CreateIndex(
                name: "IX_DbFileInfos_StorageId",
                table: "DbFileInfos",
                column: "StorageId");

            migrationBuilder.CreateIndex(
                name: "IX_DbPhoto_SettingsId",
                table: "DbPhoto",
                column: "SettingsId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DbRecording_SettingsId",
                table: "DbRecording",
                column: "SettingsId",
                unique: true);

            // Makes device to settings one-to-one: a second settings row for the same device is
            // rejected.
            migrationBuilder.CreateIndex(
                name: "IX_DbSettings_DeviceId",
                table: "DbSettings",
                column: "DeviceId",
                unique: true);

            // CardId is nullable, so in SQLite several storage rows without a card id can coexist
            // despite this unique index.
            migrationBuilder.CreateIndex(
                name: "IX_DbStorage_CardId",
                table: "DbStorage",
                column: "CardId",
                unique: true);

            // Plain index: a device may have several storage rows.
            migrationBuilder.CreateIndex(
                name: "IX_DbStorage_DeviceId",
                table: "DbStorage",
                column: "DeviceId");

            migrationBuilder.CreateIndex(
                name: "IX_DbSystem_SettingsId",
                table: "DbSystem",
                column: "SettingsId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DbTime_SettingsId",
                table: "DbTime",
                column: "SettingsId",
                unique: true);

            migrationBuilder.CreateIndex(
                name: "IX_DbVideo_SettingsId",
                table: "DbVideo",
                column: "SettingsId",
                unique: true);
        }

        /// <summary>
        /// Undoes Up completely. Dropping a table also drops its indexes, and all rows in these
        /// tables are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Children first, so no foreign key points at a dropped table.
            migrationBuilder.DropTable(
                name: "DbVideo");

            migrationBuilder.DropTable(
                name: "DbTime");

            migrationBuilder.DropTable(
                name: "DbSystem");

            migrationBuilder.DropTable(
                name: "DbRecording");

            migrationBuilder.DropTable(
                name: "DbPhoto");

            // DbFileInfos goes before DbStorage and DbDevice, both of which it references.
            migrationBuilder.DropTable(
                name: "DbFileInfos");

            migrationBuilder.DropTable(
                name: "DbDeviceInfos");

            migrationBuilder.DropTable(
                name: "DbStorage");

            // DbSettings goes only after all its settings groups and DbDeviceInfos have been
            // dropped.
            migrationBuilder.DropTable(
                name: "DbSettings");

            // DbDevice goes last because DbSettings, DbStorage and DbFileInfos all reference it.
            migrationBuilder.DropTable(
                name: "DbDevice");
        }
    }
}
