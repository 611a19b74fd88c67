#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240806043212_rebuild_lanrorioQuanoria")]
    public partial class rebuild_lanrorioQuanoria : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
           
            // CREATE OR ALTER lets this run whether or not the procedure exists, and Down leaves
            // it in place. It filters by the location, the dates (both inclusive) and, when given,
            // the comma-separated users and doctors; the Persian dates are echoed back as the first
            // two columns. The inner joins to the parent location drop admissions whose location
            // has no parent. Doctor and nurse are outer joins, so
            // their columns can be NULL. Rows are also split by NationalCode and
            // DisplayServiceName, which are not returned.
            migrationBuilder.Sql(@"CREATE or  ALTER   PROCEDURE [dbo].[rpt_GetDrugList]  @locationId int,  @fromDate NVARCHAR(MAX), 
  @toDate NVARCHAR(MAX),  @PersianfromDate NVARCHAR(MAX),  @PersiantoDate NVARCHAR(MAX),  
  @userId NVARCHAR(MAX) = NULL,  @DoctorIds NVARCHAR(MAX) = NULL  AS  BEGIN  
  SELECT 
  @PersianfromDate [از] , @PersiantoDate [تا]   , 
  d.FirstName + ' ' + d.LastName AS [پزشک] 
  , d.RegisterationNo [نظام پزشکی],  --d.NationalCode, 
  ms.ServiceName [خدمت],  --ms.DisplayServiceName, 
  ms.PersianName [نوع],  SUM(se.Qty) AS [تعداد],  UIS.AppUsers.LastName AS [پرستار],            
  UIS.AppUsers.UserName AS [کد ملی پرستار]            , dbo.Locations.LocationName AS [نام مرکز],         
  Locations_1.LocationName AS Hotel,  ISNULL(ms.IsDrug, 0) AS IsDrug  
  FROM  HIS.Admission AS a INNER JOIN  HIS.ServiceEvent AS se ON a.Id = se.AdmissionID 
  INNER JOIN  HIS.MasterService AS ms ON se.MasterServiceId = ms.Id 
  INNER JOIN  dbo.Locations ON a.LocationID = dbo.Locations.Id
  INNER JOIN  dbo.Locations AS Locations_1 ON dbo.Locations.ParentLocationID = Locations_1.Id 
  AND dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id
  AND  dbo.Locations.ParentLocationID = Locations_1.Id AND dbo.Locations.ParentLocationID = Locations_1.Id 
  LEFT OUTER JOIN  UIS.AppUsers ON a.ProviderID = UIS.AppUsers.Id 
  LEFT OUTER JOIN  HIS.Doctors AS d ON a.DoctorID = d.Id            
  WHERE a.DateIn >= @fromDate            AND a.DateIn <= @toDate 
  AND a.LocationID = @locationId
  AND (@userId IS NULL OR a.InsertedBy IN (SELECT value FROM STRING_SPLIT(@userId, ',')))
  AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value FROM STRING_SPLIT(@DoctorIds, ',')))
  GROUP BY d.FirstName, d.LastName, d.RegisterationNo, d.NationalCode, ms.ServiceName, ms.DisplayServiceName
  , ms.PersianName, UIS.AppUsers.LastName, UIS.AppUsers.UserName,
  ISNULL(ms.IsDrug, 0), dbo.Locations.LocationName,  Locations_1.LocationName 
  ORDER BY D.LastName , D.FirstName, ms.ServiceName  
  
  END  ");
			// The LEFT JOIN keeps admissions with no reason in one NULL-reason row, which sorts
			// first. Within a reason, rows run by ascending count.
			migrationBuilder.Sql
				(@" create or ALTER    PROCEDURE [dbo].[rpt_GetVisitWithReason]  @locationId int,  @fromDate NVARCHAR(MAX),  
  @toDate NVARCHAR(MAX),  @PersianfromDate NVARCHAR(MAX),  @PersiantoDate NVARCHAR(MAX),  @userId NVARCHAR(MAX) = NULL,  
  @DoctorIds NVARCHAR(MAX) = NULL  AS  BEGIN  
  
  SELECT 
  @PersianfromDate [از] , @PersiantoDate [تا] ,     
  ar.ReasonName [دلیل مراجعه] , COUNT(a.id) [تعداد] , L.LocationName [درمانگاه] , l1.LocationName [مرکز]      
  FROM HIS.Admission a        LEFT JOIN HIS.AdmissionReason ar ON a.AdmissionReasonID = ar.Id     
  INNER JOIN Locations l ON a.LocationID = l.Id       
  INNER JOIN Locations l1 ON l.ParentLocationID = l1.Id           
  WHERE a.DateIn >= @fromDate            AND a.DateIn <= @toDate  
  GROUP BY ar.ReasonName , l.LocationName,  l1.LocationName  ORDER BY ar.ReasonName , COUNT(a.Id)
  END");
				}

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
