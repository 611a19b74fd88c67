/*
 * An Entity Framework Core migration that reshapes the HIS.AdmissionReason table and re-creates
 * reporting views and procedures that read from the admission tables. Up first runs raw SQL
 * through migrationBuilder.Sql to create or alter two views and two report procedures. It then
 * replaces the TypeCode column with the nullable IsStandardReason and ReasonType columns and
 * re-applies the seed values for row 1. Down removes the two new columns and re-adds TypeCode, but
 * it does not restore any column data.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240801090309_reasonStandard")]
    /// <inheritdoc />
    public partial class reasonStandard : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Groups active service events by service, doctor, location and the drug-group flag.
            // Qty takes the largest single quantity in each group, and CounterId counts the
            // matching event rows. Because the join to MasterServiceGroupCategory is an inner
            // join, services with no matching group category are left out, and a NULL IsDrugGroup
            // is reported as 0.
            migrationBuilder.Sql("CREATE or alter VIEW [dbo].[ConsumerServicesView]\r\nAS\r\nSELECT TOP (100) PERCENT se.MasterServiceId, ms.ServiceName, ms.PersianName, a.DoctorID, MAX(se.Qty) AS Qty,\r\nCOUNT(a.DoctorID) AS CounterId, ISNULL(msgc.IsDrugGroup, 0) AS IsDrug, a.LocationID, ms.DisplayServiceName, \r\n ms.GroupCategoryId, ms.SubCategoryId\r\nFROM  HIS.MasterService AS ms INNER JOIN\r\n HIS.ServiceEvent AS se ON ms.Id = se.MasterServiceId INNER JOIN\r\n HIS.Admission AS a ON se.AdmissionID = a.Id INNER JOIN\r\n HIS.MasterServiceGroupCategory AS msgc ON ms.GroupCategoryId = msgc.Id\r\nWHERE (se.IsActive = 1)\r\nGROUP BY ms.ServiceName, ms.PersianName, a.DoctorID, ISNULL(msgc.IsDrugGroup, 0), se.MasterServiceId, a.LocationID\r\n, ms.DisplayServiceName, ms.GroupCategoryId, ms.SubCategoryId", suppressTransaction: false);

            // Counts admissions per reason name, clinic and parent centre between @fromDate and
            // @toDate. The Persian date parameters are only echoed back as output columns. The
            // LEFT JOIN keeps admissions that have no reason, and they are counted under a NULL
            // ReasonName. The inner joins to Locations drop admissions whose location has no
            // parent location.
            migrationBuilder.Sql("CREATE OR ALTER   PROCEDURE [dbo].rpt_GetVisitWithReason\r\n@locationId int,\r\n@fromDate NVARCHAR(MAX),\r\n@toDate NVARCHAR(MAX),\r\n@PersianfromDate NVARCHAR(MAX),\r\n@PersiantoDate NVARCHAR(MAX),\r\n@userId NVARCHAR(MAX) = NULL,\r\n@DoctorIds NVARCHAR(MAX) = NULL \r\nAS\r\nBEGIN\r\n\r\nSELECT @PersianfromDate [از] , @PersiantoDate [تا] ,\r\n\t\t\tar.ReasonName , COUNT(a.id) [تعداد] , L.LocationName [درمانگاه] , l1.LocationName [مرکز]\r\n\t\t\tFROM HIS.Admission a\r\n\t\t\tLEFT JOIN HIS.AdmissionReason ar ON a.AdmissionReasonID = ar.Id\r\n\t\t\tINNER JOIN Locations l ON a.LocationID = l.Id\r\n\t\t\tINNER JOIN Locations l1 ON l.ParentLocationID = l1.Id\r\n\r\n\r\n\t\t\t\t  WHERE a.DateIn >= @fromDate\r\n\t\t\t\t  AND a.DateIn <= @toDate\r\n\r\nGROUP BY ar.ReasonName , l.LocationName, \r\n                  l1.LocationName\r\nORDER BY ar.ReasonName , COUNT(a.Id)  End", suppressTransaction: false);

            // Lists active admissions with AdmissionType 1 that have at least one service with
            // IsDrug = 1. Because ms.IsDrug is part of the GROUP BY and HAVING keeps only the
            // group where it equals 1, each admission gives at most one row. For example, an
            // admission with two drug services and one non-drug service forms two groups, and only
            // the drug group is kept. The CASE expressions read the raw status values, so a NULL
            // status falls to the ELSE label.
            migrationBuilder.Sql("CREATE OR ALTER VIEW [dbo].[PatientHasDrugView]\r\nAS\r\nSELECT        a.Id, p.LastName + ' ' + p.FirstName AS FullName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName AS DoctorName, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, a.AccountStatusType, \r\n\t\t\t\t\t\tCASE AccountStatusType WHEN 2 THEN 'تحویل شده' ELSE 'باز' END AS AccountStatusTypeName,\r\n                         CASE DrugStatusType WHEN 1 THEN 'تحویل شده' ELSE 'باز' END AS DrugStatusTypeName, a.DateIn, 0 AS Row, a.IsActive, a.LocationID, a.Id AS AdmissionId, ISNULL(a.DoctorVisitType, 0) AS DoctorVisitType, \r\n                         ISNULL(a.DrugStatusType, 0) AS DrugStatusType, a.DrugDeliveredDateTime\r\nFROM            HIS.Admission AS a INNER JOIN\r\n                         HIS.ServiceEvent AS se ON a.Id = se.AdmissionID INNER JOIN\r\n                         HIS.MasterService AS ms ON se.MasterServiceId = ms.Id INNER JOIN\r\n                         HIS.AdmissionReason ON a.AdmissionReasonID = HIS.AdmissionReason.Id INNER JOIN\r\n                         HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN\r\n                         HIS.Doctors ON a.DoctorID = HIS.Doctors.Id\r\nWHERE        (a.AdmissionType = 1) AND (a.IsActive = 1)\r\nGROUP BY a.Id, p.FirstName, p.LastName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName, ms.IsDrug, a.DateIn, a.AccountStatusType, a.IsActive, a.LocationID, a.DoctorVisitType, a.DrugStatusType, \r\n                         a.DrugDeliveredDateTime\r\nHAVING        (ms.IsDrug = 1) AND (a.IsActive = 1)", suppressTransaction: false);

            // Sums service quantities per doctor, service, provider user and location for a single
            // location and date range. @userId and @DoctorIds take comma-separated ids that are
            // expanded with STRING_SPLIT, and NULL disables that filter. For example, '3,7' keeps
            // admissions whose InsertedBy value is 3 or 7. The LEFT joins keep admissions that
            // have no provider or doctor, and these are grouped under NULL names.
            migrationBuilder.Sql("CREATE OR ALTER PROCEDURE [dbo].[rpt_GetDrugList]\r\n@locationId int,\r\n@fromDate NVARCHAR(MAX),\r\n@toDate NVARCHAR(MAX),\r\n@PersianfromDate NVARCHAR(MAX),\r\n@PersiantoDate NVARCHAR(MAX),\r\n@userId NVARCHAR(MAX) = NULL,\r\n@DoctorIds NVARCHAR(MAX) = NULL \r\nAS\r\nBEGIN\r\n\r\nSELECT @PersianfromDate [از] , @PersiantoDate [تا] , d.FirstName + ' ' + d.LastName AS [پزشک]\r\n, d.RegisterationNo [نظام پزشکی],\r\n--d.NationalCode, \r\nms.ServiceName [خدمت],\r\n--ms.DisplayServiceName,\r\nms.PersianName [نوع],\r\nSUM(se.Qty) AS [تعداد], \r\n                  UIS.AppUsers.LastName AS [پرستار],\r\n\t\t\t\t  UIS.AppUsers.UserName AS [کد ملی پرستار]\r\n\t\t\t\t  , dbo.Locations.LocationName AS [نام مرکز], \r\n\t\t\t\t  Locations_1.LocationName AS Hotel,\r\nISNULL(ms.IsDrug, 0) AS IsDrug\r\n\r\nFROM     HIS.Admission AS a INNER JOIN\r\n                  HIS.ServiceEvent AS se ON a.Id = se.AdmissionID INNER JOIN\r\n                  HIS.MasterService AS ms ON se.MasterServiceId = ms.Id INNER JOIN\r\n                  dbo.Locations ON a.LocationID = dbo.Locations.Id INNER JOIN\r\n                  dbo.Locations AS Locations_1 ON dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id AND \r\n                  dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id LEFT OUTER JOIN\r\n                  UIS.AppUsers ON a.ProviderID = UIS.AppUsers.Id LEFT OUTER JOIN\r\n                  HIS.Doctors AS d ON a.DoctorID = d.Id\r\n\r\n\t\t\t\t  WHERE a.DateIn >= @fromDate\r\n\t\t\t\t  AND a.DateIn <= @toDate\r\n\t\t\t\t  AND a.LocationID = @locationId\r\n\t\t\t\t  AND (@userId IS NULL OR a.InsertedBy IN (SELECT value FROM STRING_SPLIT(@userId, ',')))\r\n\t\t\t\t  AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value FROM STRING_SPLIT(@DoctorIds, ',')))\r\n\r\nGROUP BY d.FirstName, d.LastName, d.RegisterationNo, d.NationalCode, ms.ServiceName, ms.DisplayServiceName, ms.PersianName, UIS.AppUsers.LastName, UIS.AppUsers.UserName, ISNULL(ms.IsDrug, 0), dbo.Locations.LocationName, \r\n                  Locations_1.LocationName\r\nORDER BY D.LastName , D.FirstName, ms.ServiceName\r\n\r\nEND\r\n\r\nGO");

            // Dropping TypeCode permanently discards its stored values, and Down cannot bring them
            // back.
            migrationBuilder.DropColumn(
                name: "TypeCode",
                schema: "HIS",
                table: "AdmissionReason");

            // The column is nullable, so existing rows receive NULL and no default value is
            // needed.
            migrationBuilder.AddColumn<bool>(
                name: "IsStandardReason",
                schema: "HIS",
                table: "AdmissionReason",
                type: "bit",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ReasonType",
                schema: "HIS",
                table: "AdmissionReason",
                type: "int",
                nullable: true);

            // Row 1 is model seed data, and this update makes the database row match the seeded
            // values for the new columns.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "AdmissionReason",
                keyColumn: "Id",
                keyValue: 1,
                columns: new[] { "IsStandardReason", "ReasonType" },
                values: new object[] { null, null });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removing these columns loses any values that were written to them after Up ran.
            migrationBuilder.DropColumn(
                name: "IsStandardReason",
                schema: "HIS",
                table: "AdmissionReason");

            migrationBuilder.DropColumn(
                name: "ReasonType",
                schema: "HIS",
                table: "AdmissionReason");

            // TypeCode is re-created empty and nullable, so rows other than the seed row keep
            // NULL.
            migrationBuilder.AddColumn<string>(
                name: "TypeCode",
                schema: "HIS",
                table: "AdmissionReason",
                type: "nvarchar(max)",
                nullable: true);

            // This brings seed row 1 back to its earlier seeded state, in which TypeCode is null.
            migrationBuilder.UpdateData(
                schema: "HIS",
                table: "AdmissionReason",
                keyColumn: "Id",
                keyValue: 1,
                column: "TypeCode",
                value: null);
        }
    }
}
