/*
 * Migration that, going up, redefines a SQL view of active admissions that have drug services,
 * adds two optional text columns to the prescription settings table and widens the response
 * quantity column. Going down, it drops the two columns and narrows the quantity column back. The
 * view is sent as raw SQL, while the column changes go through the migration builder.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240614070631_presc2")]
    public partial class presc2 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CREATE OR ALTER lets this run whether or not the view already exists. Service events
            // are joined to master services and grouped with IsDrug, so the HAVING clause keeps
            // only admissions that have at least one drug service. Results are limited to
            // admission type 1 and to active admissions. The CASE gives status 2 one label and
            // every other status the other.
            migrationBuilder.Sql(@"CREATE OR ALTER VIEW [dbo].[PatientHasDrugView]
AS
SELECT a.Id, p.LastName + ' ' + p.FirstName AS FullName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName AS DoctorName, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, a.AccountStatusType, 
                  CASE AccountStatusType WHEN 2 THEN 'تحویل شده' ELSE 'باز' END AS AccountStatusTypeName, a.DateIn, 0 AS Row, a.IsActive, a.LocationID, a.Id AS AdmissionId
FROM     HIS.Admission AS a INNER JOIN
                  HIS.ServiceEvent AS se ON a.Id = se.AdmissionID INNER JOIN
                  HIS.MasterService AS ms ON se.MasterServiceId = ms.Id INNER JOIN
                  HIS.AdmissionReason ON a.AdmissionReasonID = HIS.AdmissionReason.Id INNER JOIN
                  HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN
                  HIS.Doctors ON a.DoctorID = HIS.Doctors.Id
WHERE  (a.AdmissionType = 1)
GROUP BY a.Id, p.FirstName, p.LastName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName, ms.IsDrug, a.DateIn, a.AccountStatusType, a.IsActive, a.LocationID
HAVING (ms.IsDrug = 1) AND (a.IsActive = 1)
GO", suppressTransaction: false);
            // Both new columns are nullable, so existing rows need no default value.
            migrationBuilder.AddColumn<string>(
                name: "IconName",
                table: "PrescriptionSetting",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "TabName",
                table: "PrescriptionSetting",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Precision 29 with scale 2 raises the digits allowed before the decimal point from 16
            // to 27.
            migrationBuilder.AlterColumn<decimal>(
                name: "ResponseQty",
                schema: "HIS",
                table: "PrescriptionDetail",
                type: "decimal(29,2)",
                precision: 29,
                scale: 2,
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,2)");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IconName",
                table: "PrescriptionSetting",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "TabName",
                table: "PrescriptionSetting",
                schema: "HIS");

            // On SQL Server, narrowing back to 18,2 fails if any stored value has more than 16
            // digits before the decimal point.
            migrationBuilder.AlterColumn<decimal>(
                name: "ResponseQty",
                schema: "HIS",
                table: "PrescriptionDetail",
                type: "decimal(18,2)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(29,2)",
                oldPrecision: 29,
                oldScale: 2);
        }
    }
}
