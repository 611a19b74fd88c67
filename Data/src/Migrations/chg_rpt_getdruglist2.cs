/*
 * Entity Framework Core migration whose Up step replaces the drug usage report procedure and
 * defines six scalar functions that turn integer test result codes into Persian labels. Down is
 * empty, so rolling back leaves all of these objects in the database.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240520003139_chg_rpt_getdruglist-2")]
    public partial class chg_rpt_getdruglist2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Sums qty per drug name at one location for service events inside the date range. The
            // Persian dates are only echoed back as output columns. A NULL @DoctorIds or @userId
            // skips that filter; otherwise the value is split on commas, so '4,9' keeps admissions
            // whose DoctorID is 4 or 9. ISNULL treats a NULL IsDrug as not a drug.
            migrationBuilder.Sql(@"CREATE OR ALTER   PROCEDURE [dbo].[rpt_GetDrugList]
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
		-- INNER JOIN HIS.MasterServiceGroupCategory msgc ON ms.GroupCategoryId = msgc.Id

		WHERE ISNULL(ms.IsDrug ,0) = 1
		AND a.LocationID = @locationId
		AND se.InsertDate >=  @fromDate
		AND se.InsertDate <= @toDate

		AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))

		AND (@userId IS NULL OR a.InsertedBy IN (SELECT value	FROM STRING_SPLIT(@userId, ',')))

		GROUP BY ms.ServiceName , l.LocationName
	
END", false);
            // The SQL Server provider splits this script on GO lines into separate batches, which
            // each CREATE FUNCTION needs. Codes that are not listed, including NULL, fall through
            // to the ELSE label. GetOpiumTestName gives the first label to code 3, while the other
            // functions give it to code 1.
            migrationBuilder.Sql(@"GO
CREATE OR ALTER FUNCTION [dbo].[GetSecondOpiumTestName] (@SecondOpiumTest INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @SecondOpiumTest
		WHEN 1 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		WHEN 3 THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END
GO
CREATE OR ALTER FUNCTION [dbo].[GetOccultBloodName] (@OccultBlood INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @OccultBlood
		WHEN 1 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		--	WHEN  NULL THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END
GO
CREATE OR ALTER FUNCTION [dbo].[GetOpiumTestName] (@OpiumTest INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @OpiumTest
		WHEN 3 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		WHEN 1 THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END
GO
CREATE OR ALTER FUNCTION [dbo].[GetHBSAgName] (@HBSAg INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @HBSAg
		WHEN 1 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		--	WHEN  NULL THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END
GO
CREATE OR ALTER FUNCTION [dbo].[GetEKGName] (@EKG INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @EKG
		WHEN 1 THEN 'طبیعی'
		WHEN 2 THEN 'غیرطبیعی'
		WHEN 3 THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END
GO
CREATE OR ALTER FUNCTION [dbo].[GetCXRName] (@CXR INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @CXR
		WHEN 1 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		WHEN 3 THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
