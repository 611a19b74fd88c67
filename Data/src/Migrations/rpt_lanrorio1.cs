/*
 * Migration that, when applied, creates or replaces a SQL Server stored procedure reporting summed
 * service quantities for admissions at one location within a date range, grouped by doctor,
 * service, provider, location and its parent location. Down is empty, so rolling back this
 * migration leaves the procedure in the database.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240524122918_rpt_lanrorio1")]
    public partial class rpt_lanrorio1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CREATE OR ALTER lets this run whether or not the procedure already exists. Only
            // @fromDate and @toDate filter rows; the two Persian dates are echoed as the first two
            // columns. A NULL @userId or @DoctorIds skips that filter; otherwise '3,7' is split
            // into 3 and 7. The inner join to the parent location drops admissions whose location
            // has no parent, while the left joins keep rows lacking a provider or doctor, with
            // NULL names. Passing false keeps the statement inside the migration transaction.
            migrationBuilder.Sql(@"CREATE OR ALTER PROCEDURE rpt_GetDrugList
@locationId int,
@fromDate NVARCHAR(MAX),
@toDate NVARCHAR(MAX),
@PersianfromDate NVARCHAR(MAX),
@PersiantoDate NVARCHAR(MAX),
@userId NVARCHAR(MAX) = NULL,
@DoctorIds NVARCHAR(MAX) = NULL 
AS
BEGIN

SELECT @PersianfromDate [از] , @PersiantoDate [تا] , d.FirstName AS DoctorName, d.LastName AS DoctorLastName, d.RegisterationNo, d.NationalCode, ms.ServiceName, ms.DisplayServiceName, ms.PersianName, ISNULL(ms.IsDrug, 0) AS IsDrug, 
                  UIS.AppUsers.LastName AS ProviderLastName, UIS.AppUsers.UserName AS ProviderNationalCode, SUM(se.Qty) AS Qty, dbo.Locations.LocationName AS Matab, Locations_1.LocationName AS Hotel
FROM     HIS.Admission AS a INNER JOIN
                  HIS.ServiceEvent AS se ON a.Id = se.AdmissionID INNER JOIN
                  HIS.MasterService AS ms ON se.MasterServiceId = ms.Id INNER JOIN
                  dbo.Locations ON a.LocationID = dbo.Locations.Id INNER JOIN
                  dbo.Locations AS Locations_1 ON dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id AND 
                  dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id LEFT OUTER JOIN
                  UIS.AppUsers ON a.ProviderID = UIS.AppUsers.Id LEFT OUTER JOIN
                  HIS.Doctors AS d ON a.DoctorID = d.Id

				  WHERE a.DateIn >= @fromDate
				  AND a.DateIn <= @toDate
				  AND a.LocationID = @locationId
				  AND (@userId IS NULL OR a.InsertedBy IN (SELECT value FROM STRING_SPLIT(@userId, ',')))
				  AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value FROM STRING_SPLIT(@DoctorIds, ',')))

GROUP BY d.FirstName, d.LastName, d.RegisterationNo, d.NationalCode, ms.ServiceName, ms.DisplayServiceName, ms.PersianName, UIS.AppUsers.LastName, UIS.AppUsers.UserName, ISNULL(ms.IsDrug, 0), dbo.Locations.LocationName, 
                  Locations_1.LocationName
ORDER BY DoctorLastName, ms.ServiceName

END
", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
