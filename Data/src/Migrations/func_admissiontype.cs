/*
 * Creates or replaces a SQL Server view that joins each admission service event with its doctor,
 * location and parent location, service, patient, admission reason and optional provider user;
 * Down is empty, so rolling back leaves the view in place.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class func_admissiontype : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Inner joins keep an event only when every related row exists, so events at a
            // location without a matching parent location drop out. The provider uses a left join,
            // leaving ProviderName null when no user matches. The view calls
            // dbo.GetAdmissionTypeName, which must already exist when this runs.
            migrationBuilder.Sql(@"CREATE or alter  VIEW [dbo].[View_1]
AS
SELECT awse.DateIn, l.LocationName, lp.LocationName AS ParentLocationName, ms.ServiceName, awse.Qty, d.FirstName + ' ' + d.LastName AS DoctorName, awse.PatientID, ap.FirstName + ' ' + ap.LastName AS ProviderName, 
                  dbo.GetAdmissionTypeName(awse.AdmissionType) AS admitType, ms.IsDrug, HIS.Patient.NationalCode, HIS.Patient.FirstName, HIS.Patient.LastName, HIS.AdmissionReason.ReasonName, l.Id, l.ParentLocationID
FROM     dbo.AdmissionWithServiceEvent AS awse INNER JOIN
                  HIS.Doctors AS d ON awse.DoctorID = d.Id INNER JOIN
                  dbo.Locations AS l ON awse.LocationID = l.Id INNER JOIN
                  HIS.MasterService AS ms ON awse.MasterServiceId = ms.Id INNER JOIN
                  dbo.Locations AS lp ON l.ParentLocationID = lp.Id INNER JOIN
                  HIS.Patient ON awse.PatientID = HIS.Patient.Id INNER JOIN
                  HIS.AdmissionReason ON awse.AdmissionReasonID = HIS.AdmissionReason.Id LEFT OUTER JOIN
                  UIS.AppUsers AS ap ON awse.ProviderID = ap.Id
GO");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
