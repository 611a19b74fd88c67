/*
 * Migration that redefines two SQL Server views so they expose the master service's IsDrug flag,
 * then renumbers one location reception type value. Up first replaces
 * MasterServiceWithInsuranceHistory, then MasterServicePriceView, which selects from the first
 * view and so depends on its columns, including ms.IsDrug surfaced as isdrug. A single data update
 * on Locations follows.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace Data.Migrations {
    [DbContext(typeof(PortalDbContext))]
    [Migration("20230607095818_prive_view_isDrug")]
    public partial class priveviewisDrug : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ALTER VIEW must be the only statement in its batch, so GO lines split the script and
            // the price view is altered after its source view. Inner joins keep only services that
            // have a contract, insurer history, detail, insurer location, location, insurer,
            // insurance box and subcategory. RVU data is left-joined on NationalCode, so an
            // unmatched service still appears with null K factors, and ISNULL then turns KP, KT
            // and KA into 0. In the price view, InsurerAmount is 0 when HasStar = 1; a null
            // HasStar takes the ELSE branch. TotalAmount uses FixedCostValue when IsFixedCost = 1,
            // otherwise Total. For example, with KP = 100, KT = 50 and KA = 0, Total is 150. A
            // starred row then has InsurerAmount 0, and a fixed-cost row with FixedCostValue 300
            // has TotalAmount 300.
            migrationBuilder.Sql(@"ALTER VIEW [dbo].[MasterServiceWithInsuranceHistory]
AS
SELECT        ms.NationalCode, ms.ServiceName, ihd.StartDate, ihd.EndDate, ihd.ApplyDate, ihd.ProfessionalValue, ihd.TechnicalValue, ihd.AnesthesiaValue, ihd.FixedCostValue, ihd.IsFixedCost, l.LocationName, i.InsurerName, 
                         i.InPatientPercentage, i.OutPatientPercentage, i.UnderCarePatientPercentage, r.HasStar, r.HasSign, r.HasAddition, r.ServiceName AS RvuServiceName, r.KProfessional, r.KTechnical, r.KAnesthesia, r.Release, 
                         ISNULL(ihd.ProfessionalValue * r.KProfessional, 0) AS KP, ISNULL(ihd.TechnicalValue * r.KTechnical, 0) AS KT, ISNULL(ihd.AnesthesiaValue * r.KAnesthesia, 0) AS KA, ih.InsurersLocationsId, ih.HistoryName, 
                         ms.DisplayServiceName, i.InsurerType, ihd.DiffrentInsurerPercent, ihd.IsDiffrentInsurerPercent, i.InsuranceBoxId, ib.Name AS BoxName, il.HasDiffrence, il.MultiValue, l.ParentLocationID, msic.MasterServiceId, 
                         msic.InsurerHistoryId, ihd.InsurerHistoryId AS ihdId, ib.Id, ih.InsurerId, msic.IsInsurerCovered, il.LocationID, ihd.Id AS InsurerHistoryDetailId, ms.GroupCategoryId, ms.SubCategoryId, ihd.IsActive, ms.RasaServiceCode, 
                         HIS.MasterServiceSubCategory.SubCategoryName, ms.IsActive AS msIsActive, ms.IsDrug
FROM            HIS.MasterService AS ms INNER JOIN
                         HIS.MasterServiceInsuranceContract AS msic ON ms.Id = msic.MasterServiceId AND ms.Id = msic.MasterServiceId INNER JOIN
                         HIS.InsurerHistory AS ih ON msic.InsurerHistoryId = ih.Id INNER JOIN
                         HIS.InsurerHistoryDetail AS ihd ON ih.Id = ihd.InsurerHistoryId AND ih.Id = ihd.InsurerHistoryId INNER JOIN
                         HIS.InsurersLocations AS il ON ih.InsurersLocationsId = il.Id AND ih.InsurersLocationsId = il.Id INNER JOIN
                         dbo.Locations AS l ON il.LocationID = l.Id INNER JOIN
                         HIS.Insurer AS i ON ih.InsurerId = i.Id AND ih.InsurerId = i.Id AND il.InsurerID = i.Id INNER JOIN
                         dbo.InsuranceBox AS ib ON i.InsuranceBoxId = ib.Id INNER JOIN
                         HIS.MasterServiceSubCategory ON ms.SubCategoryId = HIS.MasterServiceSubCategory.Id LEFT OUTER JOIN
                         HIS.RVUServices AS r ON ms.NationalCode = r.NationalCode
GO


ALTER VIEW [dbo].[MasterServicePriceView]
AS
SELECT        CASE isfixedcost WHEN 1 THEN FixedCostValue ELSE Total END AS TotalAmount, Total, InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, InsurersLocationsId, 
                         HistoryName, StartDate, EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage, 
                         UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurerId, InsurerType, DiffrentInsurerPercent, IsDiffrentInsurerPercent, 
                         InsuranceBoxId, BoxName, HasDiffrence, MultiValue, ParentLocationID, GroupCategoryId, SubCategoryId, IsActive, RasaServiceCode, SubCategoryName, DisplayServiceName, msIsActive, isdrug
FROM            (SELECT        ISNULL(KP + KT + KA, 0) AS Total, CASE WHEN HasStar = 1 THEN 0 ELSE (kp + kt + ka) END AS InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, StartDate, 
                                                    EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage, 
                                                    UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurersLocationsId, HistoryName, InsurerId, InsurerType, 
                                                    DiffrentInsurerPercent, IsDiffrentInsurerPercent, InsuranceBoxId, BoxName, HasDiffrence, MultiValue, ParentLocationID, GroupCategoryId, SubCategoryId, IsActive, RasaServiceCode, SubCategoryName, 
                                                    DisplayServiceName, msIsActive, isdrug
                           FROM            dbo.MasterServiceWithInsuranceHistory AS ms) AS x
GO");
            
            // Moves every location whose LocationReceptionType is 20 to 200, and leaves rows
            // already holding 200 as they are. Passing false for suppressTransaction keeps this
            // update inside the migration's transaction.
            migrationBuilder.Sql(@"UPDATE Locations
SET LocationReceptionType = 200
WHERE LocationReceptionType = 20", false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            
        }
    }
}
