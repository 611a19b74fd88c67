/*
 * Creates or alters two reporting stored procedures and one view for drug service events by
 * running raw SQL when the migration is applied. Each statement uses CREATE OR ALTER, so running
 * Up again replaces the objects' definitions instead of failing. Down is empty, so reverting this
 * migration leaves all three objects in the database.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240517022720_matab_drug")]
    public partial class matab_drug : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

			// Returns one row per active drug service event on the given admission, and only while
			// the admission itself is active. The inner joins to both insurers, patient, doctor,
			// inserting user and master service drop any event whose related row is missing. The
			// dosage type is a left join, so an event without one still appears, and ISNULL turns
			// its DrugOrder into ' : ' followed by the order text. A doctor whose Gender is
			// neither 1 nor 2 gets a bare title with no last name. The parent-location subquery
			// yields NULL when the admission's location has no parent.
			migrationBuilder.Sql(@"CREATE OR ALTER PROCEDURE [dbo].[rpt_MatabDrugList]
@AdmissionId BIGINT  --f16

AS 
BEGIN


SELECT        TOP (100) PERCENT CASE p.NationalCode WHEN '0000000000' THEN ' *** ' + a.UnknownPatientName ELSE p.FirstName + ' ' + p.LastName END AS FullName, 
				p.NationalCode + 'ـ' NationalCode , 
				dbo.ToShamsiFull(a.DateIn,1) + 'ـ' AS PersianDateIn,
				dbo.ToShamsi(a.VisitDate)+ 'ـ' AS PVisitDate,
				a.Id AS AdmissionId
				
				,(SELECT  LocationName FROM dbo.Locations WHERE (Id = a.LocationID)) AS LocationName
				,(SELECT l1.LocationName FROM dbo.Locations AS l INNER JOIN dbo.Locations AS l1 ON l.ParentLocationID = l1.Id WHERE (l.Id = a.LocationID)) AS ParentDisplayLocationName
				,CASE d.Gender WHEN 1 THEN ' آقای دکتر ' + d.LastName 
							   when 2 THEN ' خانم دکتر ' + d.LastName 
								ELSE ' دکتر '
						END AS DoctorName

				, au.LastName AS AdmitUser ,
				ms.ServiceName AS ServiceName , se.Qty
				, ISNULL(ddt.Name , '') + ' : ' + ISNULL(se.DrugOrder, '')  AS DrugOrder

                    FROM            HIS.ServiceEvent AS se INNER JOIN
                                    HIS.Admission AS a ON se.AdmissionID = a.Id INNER JOIN
                                    HIS.Insurer AS i1 ON a.InsurerID = i1.Id INNER JOIN
                                    HIS.Insurer AS i2 ON a.InsurerID2 = i2.Id INNER JOIN
                                    HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN 
									HIS.Doctors d ON a.DoctorID = d.Id INNER JOIN
									UIS.AppUsers au ON a.InsertedBy = au.Id  INNER JOIN 
									HIS.MasterService ms ON se.MasterServiceId = ms.Id
									LEFT JOIN HIS.DrugDosageType ddt ON se.DrugDosageTypeId = ddt.Id

                           WHERE        (se.IsActive = 1) AND (a.IsActive = 1) 
							AND ms.IsDrug = 1
						   AND (a.Id = @AdmissionId)

END");

			// Lists each active admission that has at least one drug service event, as one row.
			// Grouping includes ms.IsDrug, so an admission splits into at most two groups, drug
			// and non-drug, and HAVING keeps only the drug group. The other grouped columns all
			// come from the admission and its single patient, reason and doctor, so they do not
			// split it further. An AccountStatusType of 2 gets one label and every other value
			// gets the other. Row is a constant 0.
			migrationBuilder.Sql(@"CREATE OR ALTER VIEW [dbo].[PatientHasDrugView]
AS
SELECT        a.Id, p.LastName + ' ' + p.FirstName AS FullName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName AS DoctorName, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, a.AccountStatusType, 
                         CASE AccountStatusType WHEN 2 THEN 'تحویل شده' ELSE 'باز' END AS AccountStatusTypeName, a.DateIn, 0 AS Row, a.IsActive, a.LocationID, a.Id AS AdmissionId
FROM            HIS.Admission AS a INNER JOIN
                         HIS.ServiceEvent AS se ON a.Id = se.AdmissionID INNER JOIN
                         HIS.MasterService AS ms ON se.MasterServiceId = ms.Id INNER JOIN
                         HIS.AdmissionReason ON a.AdmissionReasonID = HIS.AdmissionReason.Id INNER JOIN
                         HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN
                         HIS.Doctors ON a.DoctorID = HIS.Doctors.Id
GROUP BY a.Id, p.FirstName, p.LastName, p.NationalCode, HIS.AdmissionReason.ReasonName, HIS.Doctors.LastName, ms.IsDrug, a.DateIn, a.AccountStatusType, a.IsActive, a.LocationID
HAVING        (ms.IsDrug = 1) AND (a.IsActive = 1)");


			// Both date bounds are inclusive, and the Persian dates are only echoed into the
			// output. A NULL @DoctorIds or @userId skips its filter. A given @DoctorIds list must
			// contain a.DoctorID, and a given @userId list must contain a.InsertedBy.
			migrationBuilder.Sql(@"CREATE OR ALTER  PROCEDURE [dbo].[rpt_GetDrugList]
@locationId int,
@fromDate NVARCHAR(MAX),
@toDate NVARCHAR(MAX),
@PersianfromDate NVARCHAR(MAX),
@PersiantoDate NVARCHAR(MAX),
@userId NVARCHAR(MAX) = NULL,
@DoctorIds NVARCHAR(MAX) = NULL 

AS 
BEGIN
	
	SELECT @PersianfromDate [از] , @PersiantoDate [تا] , L.LocationName [مرکز] ,ms.ServiceName [نام کالا], SUM(qty) [تعداد] FROM HIS.ServiceEvent se
		INNER JOIN HIS.Admission a ON se.AdmissionID = a.Id
		INNER JOIN Locations l ON a.LocationID = l.Id
		INNER JOIN HIS.MasterService ms ON se.MasterServiceId = ms.Id
		INNER JOIN HIS.MasterServiceGroupCategory msgc ON ms.GroupCategoryId = msgc.Id

		WHERE ms.IsDrug = 1
		AND a.LocationID = @locationId
		AND se.InsertDate >=  @fromDate
		AND se.InsertDate <= @toDate

		AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))

		AND (@userId IS NULL OR a.InsertedBy IN (SELECT value	FROM STRING_SPLIT(@userId, ',')))

		GROUP BY ms.ServiceName , l.LocationName
	
END");

		}

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
