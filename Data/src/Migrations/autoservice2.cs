/*
 * Moves each automatic service's master-service link, related-service link and quantity off
 * HIS.AutomaticService and into a new child table, HIS.AutomaticServiceDetail, so one
 * AutomaticService row can own many detail rows. Up runs in a fixed order: it drops the foreign
 * keys, then the indexes, then the columns. It then adds a reception flag to Locations and builds
 * the detail table with its keys and indexes. No statement copies the dropped values into the new
 * table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20230610081655_auto_service2")]
    public partial class autoservice2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server refuses to drop a column while a constraint or index still references it,
            // so both foreign keys on AutomaticService go first.
            migrationBuilder.DropForeignKey(
                name: "FK_AutomaticService_MasterService_MasterServiceId",
                schema: "HIS",
                table: "AutomaticService");

            migrationBuilder.DropForeignKey(
                name: "FK_AutomaticService_MasterService_MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService");

            // The indexes are dropped after their foreign keys and before their columns, which
            // keeps each step free of dependent objects.
            migrationBuilder.DropIndex(
                name: "IX_AutomaticService_MasterServiceId",
                schema: "HIS",
                table: "AutomaticService");

            migrationBuilder.DropIndex(
                name: "IX_AutomaticService_MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService");

            migrationBuilder.DropColumn(
                name: "MasterServiceId",
                schema: "HIS",
                table: "AutomaticService");

            migrationBuilder.DropColumn(
                name: "MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticService");

            // Qty goes without a copy, so existing quantities are lost. In the detail table, Qty
            // is required.
            migrationBuilder.DropColumn(
                name: "Qty",
                schema: "HIS",
                table: "AutomaticService");

            // The column is nullable and has no default, so existing Locations rows read NULL. No
            // schema argument is given, so the column goes to the table in the default schema, not
            // HIS.
            migrationBuilder.AddColumn<bool>(
                name: "EnableAutomaticServiceOnReception",
                table: "Locations",
                type: "bit",
                nullable: true);

            // Id is an identity starting at 1 and stepping by 1. Qty as decimal(15,2) holds up to
            // 9999999999999.99. Date defaults to the server time converted through style 120 into
            // VARCHAR(20), which keeps whole seconds, so 10:15:30.587 is stored as 10:15:30.
            // RowVersion is written by the server on every update. Times are held as strings
            // beside datetime2 date columns.
            migrationBuilder.CreateTable(
                name: "AutomaticServiceDetail",
                schema: "HIS",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AutomaticServiceId = table.Column<int>(type: "int", nullable: false),
                    MasterServiceId = table.Column<long>(type: "bigint", nullable: false),
                    Qty = table.Column<decimal>(type: "decimal(15,2)", precision: 15, scale: 2, nullable: false),
                    MasterServiceRelatedId = table.Column<long>(type: "bigint", nullable: true),
                    ServiceGroupId = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    ServiceRepoId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    ServiceGroupRelatedId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    ServiceRepoRelatedId = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    Date = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    TimeFrom = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    DateFrom = table.Column<DateTime>(type: "datetime2", nullable: true),
                    TimeTo = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    DateTo = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Status = table.Column<bool>(type: "bit", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                    ItemAddOn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ServiceName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DoctorCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    DoctorName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    // Restrict means deleting an AutomaticService that still has detail rows
                    // fails, so its details must be deleted first.
                    table.PrimaryKey("PK_AutomaticServiceDetail", x => x.Id);
                    table.ForeignKey(
                        name: "FK_AutomaticServiceDetail_AutomaticService_AutomaticServiceId",
                        column: x => x.AutomaticServiceId,
                        principalSchema: "HIS",
                        principalTable: "AutomaticService",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // MasterServiceId is non-nullable, so every detail row must point at an
                    // existing MasterService.
                    table.ForeignKey(
                        name: "FK_AutomaticServiceDetail_MasterService_MasterServiceId",
                        column: x => x.MasterServiceId,
                        principalSchema: "HIS",
                        principalTable: "MasterService",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // This link is nullable, so a detail may have no related service. Because both
                    // links to MasterService use Restrict, SQL Server sees no multiple cascade
                    // paths between the two tables.
                    table.ForeignKey(
                        name: "FK_AutomaticServiceDetail_MasterService_MasterServiceRelatedId",
                        column: x => x.MasterServiceRelatedId,
                        principalSchema: "HIS",
                        principalTable: "MasterService",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // This index serves lookups of all details for one AutomaticService. It also serves
            // the referencing-row check that Restrict makes when a parent is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AutomaticServiceDetail_AutomaticServiceId",
                schema: "HIS",
                table: "AutomaticServiceDetail",
                column: "AutomaticServiceId");

            // This index backs the required MasterService link, so deleting a MasterService can
            // find referencing details without a scan.
            migrationBuilder.CreateIndex(
                name: "IX_AutomaticServiceDetail_MasterServiceId",
                schema: "HIS",
                table: "AutomaticServiceDetail",
                column: "MasterServiceId");

            // Rows where MasterServiceRelatedId is NULL are still held in this index.
            migrationBuilder.CreateIndex(
                name: "IX_AutomaticServiceDetail_MasterServiceRelatedId",
                schema: "HIS",
                table: "AutomaticServiceDetail",
                column: "MasterServiceRelatedId");
        }
    }
}
