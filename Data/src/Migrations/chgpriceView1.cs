/*
 * Defines two SQL Server views for service pricing through raw SQL in an Entity Framework Core
 * migration bound to PortalDbContext. The first view joins each master service to its insurance
 * contracts, insurer history and detail, location, insurer, insurance box and subcategory, and
 * adds RVU coefficients and their products. The second view reads only from the first and derives
 * the final amounts from those products. Up must create the first view before the second, because
 * the second selects from it.
 */
namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(PortalDbContext))]
    [Migration("20230214110309_chg_priceView1")]
    public partial class chgpriceView1 : Migration
    {
        /// <summary>
        /// Both statements use CREATE OR ALTER, so Up can run whether or not the views already
        /// exist. Passing false keeps each statement inside the migration transaction.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All joins are INNER except RVUServices, so a service is dropped if any contract,
            // history, detail, location, insurer, box or subcategory row is missing. A service
            // with no RVU row by NationalCode is kept, with null RVU columns. ISNULL turns each
            // null value-times-coefficient product into 0, so KP, KT and KA are never null. For
            // example, ProfessionalValue 10 and KProfessional 2 give KP 20. A NationalCode that
            // matches several RVU rows yields one row per match.
            migrationBuilder.Sql(@" CREATE or alter VIEW[dbo].[MasterServiceWithInsuranceHistory]
                        AS
                        SELECT        ms.NationalCode, ms.ServiceName, ihd.StartDate, ihd.EndDate, ihd.ApplyDate, ihd.ProfessionalValue, ihd.TechnicalValue, ihd.AnesthesiaValue, ihd.FixedCostValue, ihd.IsFixedCost, l.LocationName, i.InsurerName,
                                                 i.InPatientPercentage, i.OutPatientPercentage, i.UnderCarePatientPercentage, r.HasStar, r.HasSign, r.HasAddition, r.ServiceName AS RvuServiceName, r.KProfessional, r.KTechnical, r.KAnesthesia, r.Release,
                                                 ISNULL(ihd.ProfessionalValue * r.KProfessional, 0) AS KP, ISNULL(ihd.TechnicalValue * r.KTechnical, 0) AS KT, ISNULL(ihd.AnesthesiaValue * r.KAnesthesia, 0) AS KA, ih.InsurersLocationsId, ih.HistoryName,
                                                 ms.DisplayServiceName, i.InsurerType, ihd.DiffrentInsurerPercent, ihd.IsDiffrentInsurerPercent, i.InsuranceBoxId, ib.Name AS BoxName, il.HasDiffrence, il.MultiValue, l.ParentLocationID, msic.MasterServiceId,
                                                 msic.InsurerHistoryId, ihd.InsurerHistoryId AS ihdId, ib.Id, ih.InsurerId, msic.IsInsurerCovered, il.LocationID, ihd.Id AS InsurerHistoryDetailId, ms.GroupCategoryId, ms.SubCategoryId, ihd.IsActive, ms.RasaServiceCode,
                                                 HIS.MasterServiceSubCategory.SubCategoryName, ms.IsActive AS msIsActive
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
                        GO", false);
            // Total adds KP, KT and KA, which the first view already defaults to 0. InsurerAmount
            // is 0 when HasStar is 1, and otherwise the same sum. Because a service without an RVU
            // row has a null HasStar, it falls into the sum branch, which is 0. TotalAmount uses
            // FixedCostValue when IsFixedCost is 1 and Total otherwise. For example, with KP 20,
            // KT 5 and KA 0, Total is 25. A starred row then has InsurerAmount 0, and a fixed-cost
            // row with FixedCostValue 30 has TotalAmount 30.
            migrationBuilder.Sql(@"
                CREATE or alter VIEW[dbo].[MasterServicePriceView]
                        AS
                SELECT        CASE isfixedcost WHEN 1 THEN FixedCostValue ELSE Total END AS TotalAmount, Total, InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, InsurersLocationsId,
                         HistoryName, StartDate, EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage,
                         UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurerId, InsurerType, DiffrentInsurerPercent, IsDiffrentInsurerPercent,
                         InsuranceBoxId, BoxName, HasDiffrence, MultiValue, ParentLocationID, GroupCategoryId, SubCategoryId, IsActive, RasaServiceCode, SubCategoryName, DisplayServiceName, msIsActive
            FROM(SELECT        ISNULL(KP + KT + KA, 0) AS Total, CASE WHEN HasStar = 1 THEN 0 ELSE(kp + kt + ka) END AS InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, StartDate,
                                                    EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage,
                                                    UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurersLocationsId, HistoryName, InsurerId, InsurerType,
                                                    DiffrentInsurerPercent, IsDiffrentInsurerPercent, InsuranceBoxId, BoxName, HasDiffrence, MultiValue, ParentLocationID, GroupCategoryId, SubCategoryId, IsActive, RasaServiceCode, SubCategoryName,
                                                    DisplayServiceName, msIsActive
                           FROM            dbo.MasterServiceWithInsuranceHistory AS ms) AS x
            GO", false);

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
