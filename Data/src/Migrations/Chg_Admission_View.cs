/*
 * An Entity Framework Core migration that redefines the existing dbo.AdmissionView with a raw
 * ALTER VIEW statement. The view flattens each admission with its patient, doctor, location,
 * parent location, insurers, provider user and optional admission info into one row for reading.
 * Up runs the SQL. Down is empty, so reverting this migration leaves the view in this altered
 * form.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210808095958_Chg_Admission_View")]
    public partial class Chg_Admission_View : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

            // ALTER VIEW needs dbo.AdmissionView to exist already. The inner joins drop any
            // admission that lacks a matching location, doctor, patient, primary insurer or parent
            // location. AdmissionInfo is inner-joined to JanbazOffice and then right-outer-joined
            // to that chain, so an admission with no info row, or whose info has no office, still
            // appears with those columns null. The second insurer and the provider user are left
            // joins. Each TOP(1) subquery has no ORDER BY, so a duplicate match yields an
            // arbitrary row. Dates come both raw and through dbo.ToShamsi. A gender of 1 maps to
            // the first title and any other value, null included, maps to the second; IsComplete
            // works the same way.
            var sql = @"Alter VIEW[dbo].[AdmissionView]   AS
                         SELECT        p.FirstName, p.LastName, p.NationalCode, p.PatientID, p.JanbazCode, p.JanbazPercent, p.JanbaziCityID, p.JanbaziLocationId, p.WorkPlace, d.FirstName + '  ' + d.LastName AS DoctorName, l.LocationName, d.RegisterationNo, 
                         a.AdmissionID, i1.InsurerName AS Bimeh1, i2.InsurerName AS Bimeh2, a.AdmissionType, dbo.ToShamsi(a.VisitDate) AS PVisitDate, dbo.ToShamsi(a.DateIn) AS PDateIn, a.PageNo, a.InsuranceNo, a.InsuranceSerialNo, 
                         a.InsuranceNo2, a.InsuranceSerialNo2, i1.InsurerName, a.InsurerID2, CASE p.gender WHEN 1 THEN 'آقای ' ELSE 'خانم ' END AS gender, ai.Recepiant, dbo.ToShamsi(ai.InfoStartDate) AS PInfoStartDate,
                         dbo.ToShamsi(ai.InfoEndDate) AS PInfoEndDate, ai.SessionQty, dbo.ToShamsi(ai.NextVisitDate) AS PNextVisitDate, dbo.ToShamsi(ai.CompleteDate) AS PCompleteDate, ai.Title, ai.LetterSigner, ai.LetterNo, 
                         dbo.ToShamsi(ai.LetterDate) AS PLetterDate, ai.Description, lp.LocationName AS Parent, a.VisitDate, ai.NextVisitDate, ai.CompleteDate, ai.InfoStartDate, ai.InfoEndDate, ai.LetterDate, d.DoctorID, a.LocationID, l.ParentLocationID,
                          a.DateIn, ai.SignerTitle, lp.Image, dbo.ToShamsi(p.BirthDate) AS PBirthDate, lp.LocationDisplayName AS ParentLocationDisplayName, l.LocationDisplayName, u.FirstName + ' ' + u.LastName AS ProviderName,
                             (SELECT        TOP(1) RecordNo
                                FROM            HIS.PatientRecords AS pr
                                WHERE(PatientID = p.PatientID) AND(LocationID = l.ParentLocationID)) AS RecordNo, p.Address, p.HomeTel, p.PhoneNumber, p.FatherName, p.Gender AS PTGender,
                             (SELECT        TOP(1) ReasonName
                               FROM            HIS.AdmissionReason AS ar
                                WHERE(ReasonID = a.AdmissionReasonID)) AS ReasonName, a.AdmissionReasonID, ai.BonyadCertNo AS CertNo, CASE ai.IsComplete WHEN 1 THEN 'تکمیل ' ELSE ' ناقص' END AS IsCompleteCase, ai.IsComplete, 
                         HIS.JanbazOffice.JanbazOfficeName, l.TechnicalManagerTitle, l.TechnicalManagerFirstName + l.TechnicalManagerLastName AS TechnicalManagerName, l.ManagerTitle, l.ManagerName, ai.HasNeedNextVisit, a.ProviderID, 
                         HIS.JanbazOffice.JanbazOfficeID, a.InsurerID, ai.EndKM, ai.EndPoint, ai.StartKM, ai.StartPoint
                         FROM            HIS.JanbazOffice INNER JOIN
                         HIS.AdmissionInfo AS ai ON HIS.JanbazOffice.JanbazOfficeID = ai.JanbazOfficeID RIGHT OUTER JOIN
                         HIS.Admission AS a INNER JOIN
                         dbo.Locations AS l ON a.LocationID = l.LocationID INNER JOIN
                         HIS.Doctors AS d ON a.DoctorID = d.DoctorID INNER JOIN
                         HIS.Patient AS p ON a.PatientID = p.PatientID INNER JOIN
                         HIS.Insurer AS i1 ON a.InsurerID = i1.InsurerID INNER JOIN
                         dbo.Locations AS lp ON l.ParentLocationID = lp.LocationID ON ai.AdmissionInfoId = a.AdmissionInfoId LEFT OUTER JOIN
                         HIS.Insurer AS i2 ON a.InsurerID2 = i2.InsurerID LEFT OUTER JOIN
                         UIS.AppUsers AS u ON a.ProviderID = u.Id";
            // SQL Server requires ALTER VIEW to be the first statement in its batch, so the string
            // holds only this one statement.
            migrationBuilder.Sql(sql);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
