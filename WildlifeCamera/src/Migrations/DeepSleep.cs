/*
 * EF Core runs Up when it moves the database forward past this migration and Down when it rolls
 * back. Down restores the unique index on DbStorage and the DbSystem layout that InitialCreate's
 * target model describes.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace WildlifeCamera.Migrations
{
    /// <summary>
    /// Adds the deep-sleep and advertising settings to DbSystem (existing rows get 0 / false) and
    /// drops the unique index on DbStorage.CardId, which the model no longer has.
    /// </summary>
    public partial class DeepSleep : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_DbStorage_CardId",
                table: "DbStorage");

            // A non-null column can be added to a table that already has rows only if a default is
            // given to fill those rows. For that reason each of the six new columns carries one.
            migrationBuilder.AddColumn<int>(
                name: "Advertising",
                table: "DbSystem",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "DeepSleepLevel",
                table: "DbSystem",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<bool>(
                name: "DeepSleepLevelEnabled",
                table: "DbSystem",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<int>(
                name: "SleepNormalFast",
                table: "DbSystem",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "SleepNormalSlow",
                table: "DbSystem",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "SleepNormalThreshold",
                table: "DbSystem",
                nullable: false,
                defaultValue: 0);
        }

        /// <summary>
        /// Dropping the columns discards every deep-sleep and advertising value stored since Up
        /// ran; those values are not kept anywhere.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Advertising",
                table: "DbSystem");

            migrationBuilder.DropColumn(
                name: "DeepSleepLevel",
                table: "DbSystem");

            migrationBuilder.DropColumn(
                name: "DeepSleepLevelEnabled",
                table: "DbSystem");

            migrationBuilder.DropColumn(
                name: "SleepNormalFast",
                table: "DbSystem");

            migrationBuilder.DropColumn(
                name: "SleepNormalSlow",
                table: "DbSystem");

            migrationBuilder.DropColumn(
                name: "SleepNormalThreshold",
                table: "DbSystem");

            // Recreating the unique index fails if two DbStorage rows have come to share a CardId
            // since Up dropped it, and the rollback then throws here.
            migrationBuilder.CreateIndex(
                name: "IX_DbStorage_CardId",
                table: "DbStorage",
                column: "CardId",
                unique: true);
        }
    }
}
