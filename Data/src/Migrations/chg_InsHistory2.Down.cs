/*
 * Reverses a schema change in the HIS schema. It removes foreign keys, two tables, an index and a
 * column, then renames the key columns of MasterService and InsurerHistory and their indexes from
 * the "Id" spelling back to "ID" (MasterServiceId becomes MSID). It then adds back about thirty
 * non-nullable rate, bed, visit, percent and date columns on InsurerHistory and re-creates three
 * foreign keys on the renamed columns. The steps run in the order written, and later steps rely on
 * earlier ones having freed or renamed their objects.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

namespace Data.Migrations
{
    public partial class chg_InsHistory2 : Migration
    {
        /// <summary>
        /// Entity Framework Core runs this when the database is reverted past this migration. Each
        /// call queues one operation, and the operations run in order.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // All four foreign keys are dropped first because their columns are renamed or their
            // index is dropped below, and a constraint on a column would block that change.
            migrationBuilder.DropForeignKey("FK_InsurerHistory_Insurer_InsurerId", "InsurerHistory", "HIS");
            migrationBuilder.DropForeignKey("FK_InsurerHistory_InsurersLocations_InsurersLocationsId", "InsurerHistory", "HIS");
            migrationBuilder.DropForeignKey("FK_MasterService_MasterServiceGroupCategory_GroupCategoryId", "MasterService", "HIS");
            migrationBuilder.DropForeignKey("FK_MasterService_MasterServiceSubCategory_SubCategoryId", "MasterService", "HIS");
            // Dropping these tables also removes any constraints they declare, so nothing later
            // refers to them.
            migrationBuilder.DropTable("InsurerHistoryDetail", "HIS");
            migrationBuilder.DropTable("MasterServiceInsuranceContract", "HIS");
            // This index is on the InsurerId column, whose foreign key was removed at the start.
            // That column keeps no index after this step.
            migrationBuilder.DropIndex("IX_InsurerHistory_InsurerId", "InsurerHistory", "HIS");
            migrationBuilder.DropColumn("HistoryName", "InsurerHistory", "HIS");
            // Each rename changes only the letter case of the "Id" suffix, except the
            // MasterServiceId column below. The foreign keys added at the end name these new
            // spellings, so the renames must come first.
            migrationBuilder.RenameColumn("SubCategoryId", "MasterService", "SubCategoryID", "HIS");
            migrationBuilder.RenameColumn("GroupCategoryId", "MasterService", "GroupCategoryID", "HIS");
            // The key column takes the short name MSID rather than a case-only change.
            migrationBuilder.RenameColumn("MasterServiceId", "MasterService", "MSID", "HIS");
            // Index names are renamed separately from their columns. This runs after the column
            // renames so each index name matches the renamed column.
            migrationBuilder.RenameIndex("IX_MasterService_SubCategoryId", "IX_MasterService_SubCategoryID", "MasterService", "HIS");
            migrationBuilder.RenameIndex("IX_MasterService_GroupCategoryId", "IX_MasterService_GroupCategoryID", "MasterService", "HIS");
            migrationBuilder.RenameColumn("InsurersLocationsId", "InsurerHistory", "InsurersLocationsID", "HIS");
            migrationBuilder.RenameColumn("InsurerId", "InsurerHistory", "InsurerID", "HIS");
            migrationBuilder.RenameColumn("InsurerHistoryId", "InsurerHistory", "InsurerHistoryID", "HIS");
            migrationBuilder.RenameIndex("IX_InsurerHistory_InsurersLocationsId", "IX_InsurerHistory_InsurersLocationsID", "InsurerHistory", "HIS");
            // Each column is added as NOT NULL with a default. Rows already in the table get that
            // default, so the add succeeds on a populated table. For example, every existing row
            // gets Attendant = 0.
            migrationBuilder.AddColumn<int>("Attendant", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("BabyBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("BurnBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("BurnICUBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("CCUBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("DentalValue", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("DoubleBeds", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            // The default is DateTime.MinValue stored as datetime2. Plain datetime could not hold
            // that value, but datetime2 can.
            migrationBuilder.AddColumn<DateTime>("EndDate", "InsurerHistory", "datetime2", nullable: false, defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), schema: "HIS");
            // These value columns use SQL float, which maps to C# double, so their default is
            // written as 0d rather than an int 0.
            migrationBuilder.AddColumn<double>("GeneralAnesthesia", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<double>("GeneralProfessionalValue", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<double>("GeneralTechnicalValue", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<int>("GeneralVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            // Flags are bit columns with a default of false. The percent columns next to them
            // default to 0.
            migrationBuilder.AddColumn<bool>("InPatient", "InsurerHistory", "bit", nullable: false, defaultValue: false, schema: "HIS");
            migrationBuilder.AddColumn<int>("InPatientPercent", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("IntermediateBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("LicensedSeniorVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<bool>("OutPatient", "InsurerHistory", "bit", nullable: false, defaultValue: false, schema: "HIS");
            migrationBuilder.AddColumn<int>("OutPatientPercent", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("PCCUBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("PICUBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("PsychiatristVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("PsychoticBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("SecondLevelBabyBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("SeniorVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<double>("SignedAnesthesia", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<double>("SignedProfessionalValue", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<double>("SignedTechnicalValue", "InsurerHistory", "float", nullable: false, defaultValue: 0d, schema: "HIS");
            migrationBuilder.AddColumn<int>("SingleBed", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("SpecialtyVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<DateTime>("StartDate", "InsurerHistory", "datetime2", nullable: false, defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified), schema: "HIS");
            migrationBuilder.AddColumn<int>("SubPsychiatristVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("SubSpecialtyVisit", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<int>("TripleBeds", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            migrationBuilder.AddColumn<bool>("UnderCarePatient", "InsurerHistory", "bit", nullable: false, defaultValue: false, schema: "HIS");
            migrationBuilder.AddColumn<int>("UnderCarePercent", "InsurerHistory", "int", nullable: false, defaultValue: 0, schema: "HIS");
            // Foreign keys are re-created with Restrict. A referenced row in InsurersLocations,
            // MasterServiceGroupCategory or MasterServiceSubCategory can't be deleted while a row
            // still points to it. No foreign key is re-created here for the InsurerID column.
            migrationBuilder.AddForeignKey("FK_InsurerHistory_InsurersLocations_InsurersLocationsID", "InsurerHistory", "InsurersLocationsID", "InsurersLocations", "HIS", "HIS", "InsurersLocationsID", onDelete: ReferentialAction.Restrict);
            migrationBuilder.AddForeignKey("FK_MasterService_MasterServiceGroupCategory_GroupCategoryID", "MasterService", "GroupCategoryID", "MasterServiceGroupCategory", "HIS", "HIS", "GroupCategoryID", onDelete: ReferentialAction.Restrict);
            migrationBuilder.AddForeignKey("FK_MasterService_MasterServiceSubCategory_SubCategoryID", "MasterService", "SubCategoryID", "MasterServiceSubCategory", "HIS", "HIS", "SubCategoryID", onDelete: ReferentialAction.Restrict);
        }
    }
}
