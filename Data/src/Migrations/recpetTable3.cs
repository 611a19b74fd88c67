/*
 * Defines a migration whose Up step creates or replaces the dbo.ReceptionTable SQL view. The view
 * gives one row per admission, joining it to its doctor, patient, users and insurers. It adds
 * per-admission money totals, reason names, dates passed through dbo.ToShamsi or dbo.ToShamsiFull,
 * and a combined vital-signs text. Because the statement uses CREATE OR ALTER, applying it over an
 * earlier definition of the view replaces that definition. Down does nothing, so rolling back
 * leaves the view as it is.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240603192326_recpetTable3")]
    public partial class recpetTable3 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // The false argument keeps the statement inside the migration transaction. Inner joins
            // drop any admission that lacks a matching doctor, patient, inserting user or either
            // insurer; provider and updater names come through left joins and may be null. Each
            // SUM is wrapped in ISNULL, so an admission with no service events or billing rows
            // shows 0, and the BillingAccount sums are split by CashOperationType 0, 1 and 2.
            // VisitFields applies ISNULL to each vital so one missing value does not null the
            // whole text: Dis 80, Sys 120 and the rest null give 'Press : 80/120 Rate :  Bs :
            // Fever : '.
            migrationBuilder.Sql(@"CREATE OR alter VIEW [dbo].[ReceptionTable]
AS
SELECT 0 AS Row, a.Id, auI.LastName AS InsertedByUser, auU.LastName AS UpdatedByUser, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, dbo.ToShamsi(a.VisitDate) AS PersianVisitDate, 
                  CASE p.NationalCode WHEN '0000000000' THEN a.UnknownPatientName ELSE p.LastName + ' - ' + P.FirstName END AS FullName, p.NationalCode, d.LastName AS DoctorName, a.PatientID, a.InitialBiography, pr1.LastName AS Provider1, 
                  ISNULL
                      ((SELECT SUM(PayAmount) AS Expr1
                        FROM      HIS.ServiceEvent AS se
                        WHERE   (IsActive = 1) AND (AdmissionID = a.Id)), 0) AS PayAmounts, ISNULL
                      ((SELECT SUM(Amount) AS Expr1
                        FROM      HIS.BillingAccount AS ba
                        WHERE   (AdmissionId = a.Id) AND (CashOperationType = 0)), 0) AS PaidAmounts, ISNULL
                      ((SELECT SUM(Amount) AS Expr1
                        FROM      HIS.BillingAccount AS ba
                        WHERE   (AdmissionId = a.Id) AND (CashOperationType = 1)), 0) AS RefundAmounts, ISNULL
                      ((SELECT SUM(Amount) AS Expr1
                        FROM      HIS.BillingAccount AS ba
                        WHERE   (AdmissionId = a.Id) AND (CashOperationType = 2)), 0) AS DiscountAmounts,
                      (SELECT ReasonName
                       FROM      HIS.AdmissionReason AS ar
                       WHERE   (Id = a.AdmissionReasonID)) AS ReasonName,
                      (SELECT CancelReaseonName
                       FROM      HIS.AdmissionCancelReason AS acr
                       WHERE   (Id = a.CancelReasonID)) AS CancelReasonName, a.IsActive, a.AccountStatusType, a.InsertDate, pr2.LastName AS Provider2, p.FirstName, p.LastName, a.DateIn, a.ProviderID2, a.UnknownPatientName, a.VisitFamilyType, 
                  a.LocationID, dbo.ToShamsiFull(a.DateOut, 1) AS PersianDateOut, i.InsurerName AS InsurerName1, i2.InsurerName AS InsurerName2, a.InsertedBy, a.UpdatedBy, ISNULL(a.PrintRates, 0) AS PrintRates, ISNULL(a.IsComplete, 0) 
                  AS IsCompleteAdmission, a.DoctorVisitType, CASE DoctorVisitType WHEN 0 THEN 'جدید' ELSE 'ویزیت نشده' END AS DoctorVisitTypeName, dbo.ToShamsiFull(a.DoctorVisitDate, 1) AS PersianDoctorVisitDate, a.DoctorID, 
                  d.UserID AS DoctorUserId, a.PulseRate, a.Sys, a.Dis, a.BS, a.fever, 'Press : ' + ISNULL(a.Dis, N'') + '/' + ISNULL(a.Sys, N'') + ' Rate : ' + ISNULL(a.PulseRate, N'') + ' Bs : ' + ISNULL(a.BS, N'') + ' Fever : ' + ISNULL(a.fever, N'') AS VisitFields
FROM     HIS.Admission AS a INNER JOIN
                  HIS.Doctors AS d ON a.DoctorID = d.Id INNER JOIN
                  HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN
                  UIS.AppUsers AS auI ON a.InsertedBy = auI.Id INNER JOIN
                  HIS.Insurer AS i ON a.InsurerID = i.Id INNER JOIN
                  HIS.Insurer AS i2 ON a.InsurerID2 = i2.Id LEFT OUTER JOIN
                  UIS.AppUsers AS pr1 ON a.ProviderID = pr1.Id LEFT OUTER JOIN
                  UIS.AppUsers AS auU ON a.UpdatedBy = auU.Id LEFT OUTER JOIN
                  UIS.AppUsers AS pr2 ON a.ProviderID2 = pr2.Id
GO", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
