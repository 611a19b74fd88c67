/*
 * Creates a LocationRoles join table that links locations to roles. Both columns are required
 * foreign keys. RoleID references AppRoles.Id in the UIS schema, and LocationID references
 * Locations.LocationID.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class ins_demand1 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "LocationRoles",
                columns: table => new
                {
                    LocationID = table.Column<int>(nullable: false, comment: "ثبت کد مركز درخواستكننده نیازمندی مورد نظر"),
                    RoleID = table.Column<long>(nullable: false, comment: "کد نقش")
                },
                constraints: table =>
                {
                    // The composite key lets each location-role pair appear only once, so
                    // inserting a duplicate pair fails.
                    table.PrimaryKey("PK_LocationRoles", x => new { x.LocationID, x.RoleID });
                    // Restrict blocks deleting an AppRoles row while any LocationRoles row still
                    // references it.
                    table.ForeignKey(
                        name: "FK_LocationRoles_AppRoles_RoleID",
                        column: x => x.RoleID,
                        principalSchema: "UIS",
                        principalTable: "AppRoles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // With no principalSchema given, Locations is resolved in the default schema,
                    // and Restrict likewise blocks deleting a referenced location.
                    table.ForeignKey(
                        name: "FK_LocationRoles_Locations_LocationID",
                        column: x => x.LocationID,
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: ReferentialAction.Restrict);
                });
        }
    }
}
