/*
 * Rolling back this migration removes the InsuranceDemand table in the Dashboard schema and the
 * LocationRoles table, then rebuilds the InsuranceDamand table in the Dashboard schema. The
 * rebuild sets up the table's columns, its primary key, foreign keys to insurers and locations,
 * and an index on each foreign key column. All steps run in the order written on one
 * MigrationBuilder.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class ins_demand1 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// The two drops come first, so the rollback ends with InsuranceDamand as the table that
        /// remains. LocationRoles is given no schema, so it is dropped from the default schema.
        /// </summary>
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.DropTable(
                name: "LocationRoles");

            // The identity "1, 1" makes InsuranceDamandId start at 1 and rise by 1. CreatedDate's
            // default formats GetDate() with style 120 into a VARCHAR(20) and converts it back,
            // which drops fractional seconds, so 10:15:30.457 is stored as 10:15:30.000.
            // RecordStatus defaults to 1 (true). Time is a rowversion that SQL Server changes on
            // every write, and EF checks it for concurrency.
            migrationBuilder.CreateTable(
                name: "InsuranceDamand",
                schema: "Dashboard",
                columns: table => new
                {
                    InsuranceDamandId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    InsurerId = table.Column<int>(type: "int", nullable: false),
                    LocationID = table.Column<int>(type: "int", nullable: false),
                    CartId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    InsuranceType = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Description = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    CreatedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    CreatedDate = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    ActualYear = table.Column<int>(type: "int", nullable: false),
                    RecordStatus = table.Column<bool>(type: "bit", nullable: false, defaultValueSql: "1"),
                    PromotionalDamageFee = table.Column<int>(type: "int", nullable: false),
                    DaulDamageFee = table.Column<double>(type: "float", nullable: false),
                    PropDamageFee = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalDamageFeeOn = table.Column<double>(type: "float", nullable: false),
                    TotalDamageFeeAn = table.Column<double>(type: "float", nullable: false),
                    TotalDamageFeeByn = table.Column<double>(type: "float", nullable: false),
                    ReplacementAmountOn = table.Column<double>(type: "float", nullable: false),
                    Time = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    ReplacementAmountAn = table.Column<double>(type: "float", nullable: false),
                    LastPayDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LoggedOperationUserId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    OperationDate = table.Column<DateTime>(type: "datetime2", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the identity column, so rows get their key values from the
                    // database rather than from inserts.
                    table.PrimaryKey("PK_InsuranceDamand", x => x.InsuranceDamandId);
                    // The Insurer table lives in the HIS schema. Restrict means deleting an
                    // insurer fails while rows here still refer to it.
                    table.ForeignKey(
                        name: "FK_InsuranceDamand_Insurer_InsurerId",
                        column: x => x.InsurerId,
                        principalSchema: "HIS",
                        principalTable: "Insurer",
                        principalColumn: "InsurerID",
                        onDelete: Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                    // Locations has no schema given, so it resolves to the default schema.
                    // Restrict blocks deleting a location that is still referenced.
                    table.ForeignKey(
                        name: "FK_InsuranceDamand_Locations_LocationID",
                        column: x => x.LocationID,
                        principalTable: "Locations",
                        principalColumn: "LocationID",
                        onDelete: Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
                });

            // Each foreign key column gets its own index, which speeds up joins and the lookups
            // behind the Restrict checks.
            migrationBuilder.CreateIndex(
                name: "IX_InsuranceDamand_InsurerId",
                schema: "Dashboard",
                table: "InsuranceDamand",
                column: "InsurerId");

            migrationBuilder.CreateIndex(
                name: "IX_InsuranceDamand_LocationID",
                schema: "Dashboard",
                table: "InsuranceDamand",
                column: "LocationID");
        }
    }
}
