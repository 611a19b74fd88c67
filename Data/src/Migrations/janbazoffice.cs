/*
 * An Entity Framework Core migration on the HIS schema. Up moves the Admission-to-AdmissionReason
 * foreign key from the AdmissionReasonReasonID column onto the existing ReasonID column, renamed
 * to AdmissionReasonID. It also creates a JanbazOffice table, which AdmissionInfo references
 * through a new nullable JanbazOfficeID column. Down reverses these changes in roughly the
 * opposite order. Throughout, constraints and indexes are removed before the columns or tables
 * they cover, and foreign keys are added only after their principal table and indexed column
 * exist.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210501112158_janbazoffice")]
    public partial class janbazoffice : Migration
    {
        /// <summary>
        /// The old foreign key and index are dropped first because SQL Server refuses to drop a
        /// column that a constraint or index still uses.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AdmissionReason_AdmissionReasonReasonID",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropIndex(
                name: "IX_Admission_AdmissionReasonReasonID",
                schema: "HIS",
                table: "Admission");

            // Whatever values AdmissionReasonReasonID held are discarded here; nothing copies them
            // into the renamed column.
            migrationBuilder.DropColumn("AdmissionReasonReasonID", "Admission", "HIS");

            // A rename keeps each row's existing ReasonID value, so those values must already
            // match AdmissionReason.ReasonID for the foreign key added below to succeed.
            migrationBuilder.RenameColumn(
                name: "ReasonID",
                schema: "HIS",
                table: "Admission",
                newName: "AdmissionReasonID");

            // The column is nullable so existing AdmissionInfo rows need no office value when it
            // is added.
            migrationBuilder.AddColumn<int>(
                schema: "HIS",
                table: "AdmissionInfo",
                name: "JanbazOfficeID",
                type: "int",
                nullable: true);

            // The identity annotation seeds JanbazOfficeID at 1 with step 1. The EntryDate default
            // converts GetDate() to text with style 120 (yyyy-mm-dd hh:mi:ss) and back, which
            // drops fractional seconds. RowVersion is a server-maintained rowversion that changes
            // on every update and serves as a concurrency token.
            migrationBuilder.CreateTable(
                name: "JanbazOffice",
                schema: "HIS",
                columns: table => new
                {
                    JanbazOfficeID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    JanbazOffice = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    Abbreviation = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    JanbazIndex = table.Column<string>(type: "nvarchar(400)", maxLength: 400, nullable: true),
                    IDCode = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    UserID = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    EntryDate = table.Column<System.DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                    ModifiedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    ModifiedDate = table.Column<System.DateTime>(type: "datetime2", nullable: true),
                    TransferedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                    TransferedDate = table.Column<System.DateTime>(type: "datetime2", nullable: true),
                    IsActive = table.Column<bool>(type: "bit", nullable: false),
                    RowVersion = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_JanbazOffice", x => x.JanbazOfficeID);
                });

            // Each foreign-key column gets its own index, named with the IX_Table_Column pattern
            // used elsewhere in this migration.
            migrationBuilder.CreateIndex(
                name: "IX_AdmissionInfo_JanbazOfficeID",
                schema: "HIS",
                table: "AdmissionInfo",
                column: "JanbazOfficeID");

            migrationBuilder.CreateIndex(
                name: "IX_Admission_AdmissionReasonID",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionReasonID");

            // With Restrict, deleting an AdmissionReason row that any Admission row still
            // references fails instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_Admission_AdmissionReason_AdmissionReasonID",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionReasonID",
                principalSchema: "HIS",
                principalTable: "AdmissionReason",
                principalColumn: "ReasonID",
                onDelete: ReferentialAction.Restrict);

            // This must run after CreateTable above, because the principal table JanbazOffice has
            // to exist first.
            migrationBuilder.AddForeignKey(
                name: "FK_AdmissionInfo_JanbazOffice_JanbazOfficeID",
                schema: "HIS",
                table: "AdmissionInfo",
                column: "JanbazOfficeID",
                principalSchema: "HIS",
                principalTable: "JanbazOffice",
                principalColumn: "JanbazOfficeID",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Down drops both new foreign keys first, so the JanbazOffice table and the renamed column
        /// are no longer referenced when they are removed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AdmissionReason_AdmissionReasonID",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_AdmissionInfo_JanbazOffice_JanbazOfficeID",
                schema: "HIS",
                table: "AdmissionInfo");

            // The table can be dropped at this point because its only incoming foreign key was
            // removed just above.
            migrationBuilder.DropTable(
                name: "JanbazOffice",
                schema: "HIS");

            migrationBuilder.DropIndex(
                name: "IX_AdmissionInfo_JanbazOfficeID",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropIndex(
                name: "IX_Admission_AdmissionReasonID",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn("JanbazOfficeID", "AdmissionInfo", "HIS");

            // Renaming back keeps the values, so Admission rows keep their reason identifiers
            // under the old ReasonID name.
            migrationBuilder.RenameColumn(
                name: "AdmissionReasonID",
                schema: "HIS",
                table: "Admission",
                newName: "ReasonID");

            // The re-added column starts as NULL for every row. Values dropped in Up are not
            // restored.
            migrationBuilder.AddColumn<int>(
                schema: "HIS",
                table: "Admission",
                name: "AdmissionReasonReasonID",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Admission_AdmissionReasonReasonID",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionReasonReasonID");

            // This recreates the original foreign-key shape on the restored column, with the same
            // Restrict delete behaviour.
            migrationBuilder.AddForeignKey(
                name: "FK_Admission_AdmissionReason_AdmissionReasonReasonID",
                schema: "HIS",
                table: "Admission",
                column: "AdmissionReasonReasonID",
                principalSchema: "HIS",
                principalTable: "AdmissionReason",
                principalColumn: "ReasonID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
