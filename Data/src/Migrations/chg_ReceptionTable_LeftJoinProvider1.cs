/*
 * Replaces the SQL Server view ReceptionTable through an EF Core migration bound to
 * PortalDbContext, using a single raw SQL statement. Up issues CREATE OR ALTER VIEW, so it works
 * whether or not the view already exists. Down is empty, so rolling back leaves the view as Up
 * defined it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240421070347_chg_ReceptionTable_LeftJoinProvider1")]
    public partial class chg_ReceptionTable_LeftJoinProvider1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
          

            // Provider1, Provider2 and UpdatedByUser use LEFT OUTER JOINs, so admissions without a
            // matching user still appear with those names NULL, while the INNER JOINs drop any
            // admission lacking a doctor, patient, inserting user or either insurer. Each money
            // column is a correlated subquery wrapped in ISNULL, so an admission with no rows
            // reports 0 rather than NULL; CashOperationType 0, 1 and 2 become PaidAmounts,
            // RefundAmounts and DiscountAmounts. FullName uses UnknownPatientName when
            // NationalCode is '0000000000'. The false argument is suppressTransaction, so the
            // statement runs inside the migration transaction.
            migrationBuilder.Sql("CREATE OR ALTER VIEW [dbo].[ReceptionTable]\r\nAS\r\nSELECT        0 AS Row, a.Id, auI.LastName AS InsertedByUser, auU.LastName AS UpdatedByUser, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, dbo.ToShamsi(a.VisitDate) AS PersianVisitDate, \r\n                         CASE p.NationalCode WHEN '0000000000' THEN a.UnknownPatientName ELSE p.LastName + ' - ' + P.FirstName END AS FullName, p.NationalCode, d.LastName AS DoctorName, a.PatientID , a.InitialBiography , pr1.LastName AS Provider1, \r\n                         ISNULL\r\n                             ((SELECT        SUM(PayAmount) AS Expr1\r\n                                 FROM            HIS.ServiceEvent AS se\r\n                                 WHERE        (IsActive = 1) AND (AdmissionID = a.Id)), 0) AS PayAmounts, ISNULL\r\n                             ((SELECT        SUM(Amount) AS Expr1\r\n                                 FROM            HIS.BillingAccount AS ba\r\n                                 WHERE        (AdmissionId = a.Id) AND (CashOperationType = 0)), 0) AS PaidAmounts, ISNULL\r\n                             ((SELECT        SUM(Amount) AS Expr1\r\n                                 FROM            HIS.BillingAccount AS ba\r\n                                 WHERE        (AdmissionId = a.Id) AND (CashOperationType = 1)), 0) AS RefundAmounts, ISNULL\r\n                             ((SELECT        SUM(Amount) AS Expr1\r\n                                 FROM            HIS.BillingAccount AS ba\r\n                                 WHERE        (AdmissionId = a.Id) AND (CashOperationType = 2)), 0) AS DiscountAmounts,\r\n                             (SELECT        ReasonName\r\n                                FROM            HIS.AdmissionReason AS ar\r\n                                WHERE        (Id = a.AdmissionReasonID)) AS ReasonName,\r\n                             (SELECT        CancelReaseonName\r\n                                FROM            HIS.AdmissionCancelReason AS acr\r\n                                WHERE        (Id = a.CancelReasonID)) AS CancelReasonName, a.IsActive, a.AccountStatusType, a.InsertDate, pr2.LastName AS Provider2, p.FirstName, p.LastName, a.DateIn, a.ProviderID2, a.UnknownPatientName, \r\n                         a.VisitFamilyType, a.LocationID, dbo.ToShamsiFull(a.DateOut, 1) AS PersianDateOut, i.InsurerName AS InsurerName1, i2.InsurerName AS InsurerName2, a.InsertedBy, a.UpdatedBy, ISNULL(a.PrintRates, 0) AS PrintRates, \r\n                         ISNULL(a.IsComplete, 0) AS IsCompleteAdmission\r\nFROM            HIS.Admission AS a INNER JOIN\r\n                         HIS.Doctors AS d ON a.DoctorID = d.Id INNER JOIN\r\n                         HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN\r\n                         UIS.AppUsers AS auI ON a.InsertedBy = auI.Id INNER JOIN\r\n                         HIS.Insurer AS i ON a.InsurerID = i.Id INNER JOIN\r\n                         HIS.Insurer AS i2 ON a.InsurerID2 = i2.Id LEFT OUTER JOIN\r\n                         UIS.AppUsers AS pr1 ON a.ProviderID = pr1.Id LEFT OUTER JOIN\r\n                         UIS.AppUsers AS auU ON a.UpdatedBy = auU.Id LEFT OUTER JOIN\r\n                         UIS.AppUsers AS pr2 ON a.ProviderID2 = pr2.Id", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
