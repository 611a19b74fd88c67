/*
 * Changes the casing of the foreign key columns in four tables from an ID suffix to an Id suffix,
 * and keeps the related constraints and indexes in step. Up drops six foreign keys, renames the
 * columns and two indexes, then recreates the six keys under names that end with the new column
 * names. Down runs the same three phases with the old and new names swapped. The drops must come
 * first in both directions, because each constraint name carries the column name and is rebuilt
 * rather than renamed. EF Core runs Up when the database is updated past this migration and Down
 * when it is rolled back below it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231216154552_reName_id")]
    public partial class reName_id : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every foreign key that references a column renamed below is dropped here. The rename
            // phase then runs on columns with no constraint attached, and the keys can be re-added
            // with matching names. LocationRoles sits in the UIS schema like the user tables,
            // while LocationsDoctors is in HIS.
            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsDoctors_Doctors_DoctorID",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsDoctors_Locations_LocationID",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsProviderUsers_Locations_LocationID",
                schema: "UIS",
                table: "LocationsProviderUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationUsers_AppUsers_UserID",
                schema: "UIS",
                table: "LocationUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationUsers_Locations_LocationID",
                schema: "UIS",
                table: "LocationUsers");

            // Each rename changes only letter case, from ID to Id. The table and schema stay the
            // same, and the data in the column is untouched.
            migrationBuilder.RenameColumn(
                name: "UserID",
                schema: "UIS",
                table: "LocationUsers",
                newName: "UserId");

            migrationBuilder.RenameColumn(
                name: "LocationID",
                schema: "UIS",
                table: "LocationUsers",
                newName: "LocationId");

            // Only the UserID index on LocationUsers and the DoctorID index on LocationsDoctors
            // are renamed. No index on any LocationID column is renamed in this migration, so any
            // such index keeps its name.
            migrationBuilder.RenameIndex(
                name: "IX_LocationUsers_UserID",
                schema: "UIS",
                table: "LocationUsers",
                newName: "IX_LocationUsers_UserId");

            // LocationsProviderUsers gets only its LocationID column renamed, matching the single
            // key dropped for it above.
            migrationBuilder.RenameColumn(
                name: "LocationID",
                schema: "UIS",
                table: "LocationsProviderUsers",
                newName: "LocationId");

            migrationBuilder.RenameColumn(
                name: "DoctorID",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "DoctorId");

            migrationBuilder.RenameColumn(
                name: "LocationID",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "LocationId");

            migrationBuilder.RenameIndex(
                name: "IX_LocationsDoctors_DoctorID",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "IX_LocationsDoctors_DoctorId");

            migrationBuilder.RenameColumn(
                name: "LocationID",
                schema: "UIS",
                table: "LocationRoles",
                newName: "LocationId");

            // Recreation starts only once all renames are done, since each new key names an Id
            // column that exists only from this point. Locations is given without principalSchema,
            // while Doctors and AppUsers name their schemas explicitly.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_Locations_LocationId",
                schema: "UIS",
                table: "LocationRoles",
                column: "LocationId",
                principalTable: "Locations",
                principalColumn: "Id");

            // No onDelete is passed here, so AddForeignKey uses its default,
            // ReferentialAction.NoAction. Down recreates this key with Restrict, so applying Up
            // changes the declared delete action of this key as well as its name.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationsDoctors_Doctors_DoctorId",
                schema: "HIS",
                table: "LocationsDoctors",
                column: "DoctorId",
                principalSchema: "HIS",
                principalTable: "Doctors",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_LocationsDoctors_Locations_LocationId",
                schema: "HIS",
                table: "LocationsDoctors",
                column: "LocationId",
                principalTable: "Locations",
                principalColumn: "Id");

            // Of the six keys recreated in Up, only this one passes Restrict, the same action Down
            // gives it, so deleting a Location that still has rows here is refused.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationsProviderUsers_Locations_LocationId",
                schema: "UIS",
                table: "LocationsProviderUsers",
                column: "LocationId",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Like the Doctors key, this one falls back to NoAction in Up where Down uses
            // Restrict.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationUsers_AppUsers_UserId",
                schema: "UIS",
                table: "LocationUsers",
                column: "UserId",
                principalSchema: "UIS",
                principalTable: "AppUsers",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_LocationUsers_Locations_LocationId",
                schema: "UIS",
                table: "LocationUsers",
                column: "LocationId",
                principalTable: "Locations",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down first drops the keys created by Up by their Id-suffixed names, in the same
            // order. The ID-suffixed constraints no longer exist at this point, because Up removed
            // them.
            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_Locations_LocationId",
                schema: "UIS",
                table: "LocationRoles");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsDoctors_Doctors_DoctorId",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsDoctors_Locations_LocationId",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationsProviderUsers_Locations_LocationId",
                schema: "UIS",
                table: "LocationsProviderUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationUsers_AppUsers_UserId",
                schema: "UIS",
                table: "LocationUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationUsers_Locations_LocationId",
                schema: "UIS",
                table: "LocationUsers");

            // These renames restore the ID suffix on the same six columns and two indexes that Up
            // changed, so a rollback returns those names to their earlier form.
            migrationBuilder.RenameColumn(
                name: "UserId",
                schema: "UIS",
                table: "LocationUsers",
                newName: "UserID");

            migrationBuilder.RenameColumn(
                name: "LocationId",
                schema: "UIS",
                table: "LocationUsers",
                newName: "LocationID");

            migrationBuilder.RenameIndex(
                name: "IX_LocationUsers_UserId",
                schema: "UIS",
                table: "LocationUsers",
                newName: "IX_LocationUsers_UserID");

            migrationBuilder.RenameColumn(
                name: "LocationId",
                schema: "UIS",
                table: "LocationsProviderUsers",
                newName: "LocationID");

            migrationBuilder.RenameColumn(
                name: "DoctorId",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "DoctorID");

            migrationBuilder.RenameColumn(
                name: "LocationId",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "LocationID");

            migrationBuilder.RenameIndex(
                name: "IX_LocationsDoctors_DoctorId",
                schema: "HIS",
                table: "LocationsDoctors",
                newName: "IX_LocationsDoctors_DoctorID");

            migrationBuilder.RenameColumn(
                name: "LocationId",
                schema: "UIS",
                table: "LocationRoles",
                newName: "LocationID");

            // The LocationRoles key is re-added without onDelete, just as in Up. Like the
            // LocationsProviderUsers key, its delete action is the same before and after the
            // migration.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id");

            // The other four keys here are recreated with Restrict, which Up replaces with the
            // NoAction default.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationsDoctors_Doctors_DoctorID",
                schema: "HIS",
                table: "LocationsDoctors",
                column: "DoctorID",
                principalSchema: "HIS",
                principalTable: "Doctors",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_LocationsDoctors_Locations_LocationID",
                schema: "HIS",
                table: "LocationsDoctors",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_LocationsProviderUsers_Locations_LocationID",
                schema: "UIS",
                table: "LocationsProviderUsers",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_LocationUsers_AppUsers_UserID",
                schema: "UIS",
                table: "LocationUsers",
                column: "UserID",
                principalSchema: "UIS",
                principalTable: "AppUsers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // This is the last step of the rollback. Once it runs, LocationUsers again has both of
            // its keys, on UserID and LocationID, each with Restrict.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationUsers_Locations_LocationID",
                schema: "UIS",
                table: "LocationUsers",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
