/*
 * Reshapes the HIS schema of a SQL Server database through an Entity Framework Core migration
 * whose Up method runs its steps in the order written. It removes the per-bed, per-visit,
 * percentage and date columns from InsurerHistory and gives it a nullable HistoryName. It adds an
 * InsurerHistoryDetail table whose rows each point back to one InsurerHistory row and carry start,
 * end and register dates plus three percentages. Columns and indexes ending in ID on MasterService
 * and InsurerHistory are renamed to end in Id, with the three foreign keys on those columns
 * dropped first and rebuilt under matching names at the end. A MasterServiceInsuranceContract
 * table is also created, and InsurerHistory gains a cascading foreign key to Insurer.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210520135308_chg_InsHistory2")]
    public partial class chg_InsHistory2 : Migration
    {
        /// <summary>
        /// Each builder call becomes one schema operation, applied in sequence. Later steps name
        /// columns such as InsurerHistoryId and InsurerId, which exist only after the renames above
        /// them, so reordering the calls breaks the migration.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // These foreign key names embed the old ID-suffixed column names. Renaming a column
            // does not rename its constraint, so the three keys are dropped here before the
            // renames and re-created near the end under names ending in Id.
            migrationBuilder.DropForeignKey(
                name: "FK_InsurerHistory_InsurersLocations_InsurersLocationsID",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropForeignKey(
                name: "FK_MasterService_MasterServiceGroupCategory_GroupCategoryID",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropForeignKey(
                name: "FK_MasterService_MasterServiceSubCategory_SubCategoryID",
                schema: "HIS",
                table: "MasterService");

            // Dropping a column deletes its stored values with it. Nothing in this method copies
            // them into InsurerHistoryDetail, even though that table's StartDate, EndDate and
            // percentage columns share names with some of the columns dropped here.
            migrationBuilder.DropColumn(
                name: "Attendant",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "BabyBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "BurnBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "BurnICUBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "CCUBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "DentalValue",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "DoubleBeds",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "EndDate",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "GeneralAnesthesia",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "GeneralProfessionalValue",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "GeneralTechnicalValue",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "GeneralVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "InPatient",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "InPatientPercent",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "IntermediateBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "LicensedSeniorVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "OutPatient",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "OutPatientPercent",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "PCCUBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "PICUBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "PsychiatristVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "PsychoticBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SecondLevelBabyBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SeniorVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SignedAnesthesia",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SignedProfessionalValue",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SignedTechnicalValue",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SingleBed",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SpecialtyVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "StartDate",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SubPsychiatristVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "SubSpecialtyVisit",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "TripleBeds",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "UnderCarePatient",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "UnderCarePercent",
                schema: "HIS",
                table: "InsurerHistory");

            // Only the letter case of these names changes, from ID to Id. A rename keeps the
            // column's data and type, unlike a drop and re-add.
            migrationBuilder.RenameColumn(
                name: "SubCategoryID",
                schema: "HIS",
                table: "MasterService",
                newName: "SubCategoryId");

            migrationBuilder.RenameColumn(
                name: "GroupCategoryID",
                schema: "HIS",
                table: "MasterService",
                newName: "GroupCategoryId");

            // MSID becomes MasterServiceId, the same name the new MasterServiceInsuranceContract
            // table gives the column it indexes below.
            migrationBuilder.RenameColumn(
                name: "MSID",
                schema: "HIS",
                table: "MasterService",
                newName: "MasterServiceId");

            // Index names follow the IX_Table_Column pattern, so each index is renamed to match
            // its renamed column. Without this step the index would keep a name built from the old
            // spelling.
            migrationBuilder.RenameIndex(
                name: "IX_MasterService_SubCategoryID",
                schema: "HIS",
                table: "MasterService",
                newName: "IX_MasterService_SubCategoryId");

            migrationBuilder.RenameIndex(
                name: "IX_MasterService_GroupCategoryID",
                schema: "HIS",
                table: "MasterService",
                newName: "IX_MasterService_GroupCategoryId");

            migrationBuilder.RenameColumn(
                name: "InsurersLocationsID",
                schema: "HIS",
                table: "InsurerHistory",
                newName: "InsurersLocationsId");

            migrationBuilder.RenameColumn(
                name: "InsurerID",
                schema: "HIS",
                table: "InsurerHistory",
                newName: "InsurerId");

            // InsurerHistoryId must exist under this name before InsurerHistoryDetail is created,
            // because that table's foreign key names it as the principal column.
            migrationBuilder.RenameColumn(
                name: "InsurerHistoryID",
                schema: "HIS",
                table: "InsurerHistory",
                newName: "InsurerHistoryId");

            migrationBuilder.RenameIndex(
                name: "IX_InsurerHistory_InsurersLocationsID",
                schema: "HIS",
                table: "InsurerHistory",
                newName: "IX_InsurerHistory_InsurersLocationsId");

            // Added as nullable with no default, so rows already in InsurerHistory get NULL. The
            // nvarchar(50) type refuses values longer than 50 characters.
            migrationBuilder.AddColumn<string>(
                name: "HistoryName",
                schema: "HIS",
                table: "InsurerHistory",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            // InsurerHistoryDetailId is an identity starting at 1 and rising by 1. The percentage
            // columns are decimal(18,2), so a value such as 12.345 is stored rounded to 12.35.
            // EnteredDateTime defaults to the current server time converted through style 120
            // text, which drops fractional seconds: 10:15:30.457 is stored as 10:15:30.
            migrationBuilder.CreateTable(
                name: "InsurerHistoryDetail",
                schema: "HIS",
                columns: table => new
                {
                    InsurerHistoryDetailId = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    StartDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    RegisterDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    UnderCarePercent = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    InPatientPercent = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    OutPatientPercent = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    InsurerHisotryId = table.Column<int>(type: "int", nullable: false),
                    Description = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    EnteredPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    EnteredDateTime = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    EditedPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    EditedDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DeletedPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    DeletedDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    // The identity column is the key, so inserts leave it out and SQL Server
                    // assigns it.
                    table.PrimaryKey("PK_InsurerHistoryDetail", x => x.InsurerHistoryDetailId);
                    // Restrict stops an InsurerHistory row from being deleted while detail rows
                    // point to it. Because InsurerHisotryId has no unique index, one history row
                    // can have several detail rows.
                    table.ForeignKey(
                        name: "FK_InsurerHistoryDetail_InsurerHistory_InsurerHisotryId",
                        column: x => x.InsurerHisotryId,
                        principalSchema: "HIS",
                        principalTable: "InsurerHistory",
                        principalColumn: "InsurerHistoryId",
                        onDelete: ReferentialAction.Restrict);
                });

            // ID is bigint with no identity annotation, so every insert must supply it. RowVersion
            // is a SQL Server rowversion that the server changes on every update of the row, and
            // rowVersion: true marks it for Entity Framework as a concurrency token.
            // InsurerHistoryDetail uses the same audit and RowVersion columns, and the same
            // EnteredDateTime default.
            migrationBuilder.CreateTable(
                name: "MasterServiceInsuranceContract",
                schema: "HIS",
                columns: table => new
                {
                    ID = table.Column<long>(type: "bigint", nullable: false),
                    MasterServiceId = table.Column<int>(type: "int", nullable: false),
                    InsuranceContractID = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    EnteredPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    EnteredDateTime = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    EditedPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    EditedDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DeletedPersonnelCode = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    DeletedDateTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                });

            // Indexes InsurerId for the foreign key added below. This step must follow the rename
            // of InsurerID, since it names the new spelling.
            migrationBuilder.CreateIndex(
                name: "IX_InsurerHistory_InsurerId",
                schema: "HIS",
                table: "InsurerHistory",
                column: "InsurerId");

            // Indexes the detail table's foreign key column so that lookups of a history's detail
            // rows can use an index.
            migrationBuilder.CreateIndex(
                name: "IX_InsurerHistoryDetail_InsurerHisotryId",
                schema: "HIS",
                table: "InsurerHistoryDetail",
                column: "InsurerHisotryId");

            // MasterServiceId is only indexed here; no foreign key on it is added in this method.
            migrationBuilder.CreateIndex(
                name: "IX_MasterServiceInsuranceContract_MasterServiceId",
                schema: "HIS",
                table: "MasterServiceInsuranceContract",
                column: "MasterServiceId");

            // Cascade means deleting an Insurer row also deletes its InsurerHistory rows. If any
            // of those rows still has InsurerHistoryDetail rows, the Restrict key on that table
            // makes the whole delete fail.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurerHistory_Insurer_InsurerId",
                schema: "HIS",
                table: "InsurerHistory",
                column: "InsurerId",
                principalSchema: "HIS",
                principalTable: "Insurer",
                principalColumn: "InsurerID",
                onDelete: ReferentialAction.Cascade);

            // Re-creates the key dropped at the start, under a name ending in the renamed column.
            // The principal column InsurersLocationsID keeps its old spelling because
            // InsurersLocations is not renamed here.
            migrationBuilder.AddForeignKey(
                name: "FK_InsurerHistory_InsurersLocations_InsurersLocationsId",
                schema: "HIS",
                table: "InsurerHistory",
                column: "InsurersLocationsId",
                principalSchema: "HIS",
                principalTable: "InsurersLocations",
                principalColumn: "InsurersLocationsID",
                onDelete: ReferentialAction.Restrict);

            // Rebuilds the group category key the same way. Restrict blocks deleting a
            // MasterServiceGroupCategory row while any MasterService row references it.
            migrationBuilder.AddForeignKey(
                name: "FK_MasterService_MasterServiceGroupCategory_GroupCategoryId",
                schema: "HIS",
                table: "MasterService",
                column: "GroupCategoryId",
                principalSchema: "HIS",
                principalTable: "MasterServiceGroupCategory",
                principalColumn: "GroupCategoryID",
                onDelete: ReferentialAction.Restrict);

            // The last of the three rebuilt keys relies on SubCategoryId existing, so it must stay
            // after the rename of SubCategoryID.
            migrationBuilder.AddForeignKey(
                name: "FK_MasterService_MasterServiceSubCategory_SubCategoryId",
                schema: "HIS",
                table: "MasterService",
                column: "SubCategoryId",
                principalSchema: "HIS",
                principalTable: "MasterServiceSubCategory",
                principalColumn: "SubCategoryID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
