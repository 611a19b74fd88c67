using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class HosDisk1 : Migration
    {
#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL here and need no default value.
            migrationBuilder.AddColumn<string>(
                name: "Olan",
                table: "Holons",
                nullable: true);

            // Runs after the column is added, since this row writes a value into "Olan".
            migrationBuilder.InsertData(
                table: "Holons",
                columns: new[] { "Id", "DateCreated", "Description", "DateEnd", "DateUpdated", "Olan", "LastVitalSign",
                    "Name", "PreviousId", "ChangeReason" },
                values: new object[,]
                {
                    { Guid.Parse("92FE78AF-5125-4025-8134-098F68FA5219"), new DateTime(2024, 5, 4, 19, 42, 22, 763, DateTimeKind.Utc).AddTicks(6470),
                        "No root nomad description.", new DateTime(2024, 7, 6, 19, 42, 22, 763, DateTimeKind.Utc).AddTicks(6161),
                        new DateTime(2024, 5, 4, 19, 42, 22, 763, DateTimeKind.Utc).AddTicks(6161), ".Holonic Root", 0.0, ".Holonic Root",
                        Guid.Parse("00000000-0000-0000-0000-000000000000"), "Added root holon." }
                });

            // Inserted after the node because this row carries the node's Id; the avatar Id must
            // already name an existing user.
            migrationBuilder.InsertData(
                table: "UserHolons",
                columns: new[] { "AvatarId", "HolonId" },
                values: new object[,]
                {
                    { Guid.Parse("FBF1219C-E34F-48E4-A46E-BBF9B7ACA446"), Guid.Parse("92FE78AF-5125-4025-8134-098F68FA5219") }
                });
        }
#endif

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down undoes Up in reverse order: the link goes first so no row still names the node
            // when it is deleted.
            migrationBuilder.DeleteData(
                table: "UserHolons",
                keyColumns: new[] { "AvatarId", "HolonId" },
                keyValues: new object[] { Guid.Parse("FBF1219C-E34F-48E4-A46E-BBF9B7ACA446"), Guid.Parse("92FE78AF-5125-4025-8134-098F68FA5219") });


            migrationBuilder.DeleteData(
                table: "Holons",
                keyColumn: "Id",
                keyValue: Guid.Parse("92FE78AF-5125-4025-8134-098F68FA5219"));

            // Dropped last, mirroring Up, where the column was added first.
            migrationBuilder.DropColumn(
                name: "Olan",
                table: "Holons");
        }
    }
}
