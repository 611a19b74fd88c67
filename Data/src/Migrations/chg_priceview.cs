/*
 * Schema migration whose Up step redefines the MasterServiceWithInsuranceHistory view and then
 * runs a pricing query over it. The view ties each master service to its insurer contract history,
 * detail periods, location and insurer, and looks up RVU coefficients by national code. The query
 * builds totals from the coefficient products the view exposes, so it must run after the ALTER
 * VIEW that defines the KP, KT and KA columns.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210809073727_chg_priceview")]
    public partial class chg_priceview : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ALTER VIEW needs the view to exist already. The RVU join is LEFT OUTER, so services
            // without an RVU row still appear, but their K coefficients are null; ISNULL turns
            // each product into 0. For example, ProfessionalValue 100 with KProfessional 2 gives
            // KP 200, and with no RVU match KP is 0. The insurer is matched through both the
            // history row and the insurer-location row, so both must name the same insurer.
            var SP_ChgPriceView = @"ALTER VIEW[dbo].[MasterServiceWithInsuranceHistory]
            AS
                SELECT        ms.MasterServiceId, ms.NationalCode, ms.ServiceName, ih.InsurerHistoryId, ihd.InsurerHistoryDetailId, ihd.StartDate, ihd.EndDate, ihd.ApplyDate, ihd.ProfessionalValue, ihd.TechnicalValue, ihd.AnesthesiaValue, 
            ihd.FixedCostValue, ihd.IsFixedCost, l.LocationID, l.LocationName, i.InsurerName, i.InPatientPercentage, i.OutPatientPercentage, i.UnderCarePatientPercentage, r.HasStar, r.HasSign, r.HasAddition, 
            r.ServiceName AS RvuServiceName, r.KProfessional, r.KTechnical, r.KAnesthesia, r.Release, ISNULL(ihd.ProfessionalValue * r.KProfessional, 0) AS KP, ISNULL(ihd.TechnicalValue * r.KTechnical, 0) AS KT,
                ISNULL(ihd.AnesthesiaValue * r.KAnesthesia, 0) AS KA, ih.InsurersLocationsId, ih.HistoryName, ms.DisplayServiceName, i.InsurerID, i.InsurerType, ihd.DiffrentInsurerPercent, ihd.IsDiffrentInsurerPercent
                FROM            HIS.MasterService AS ms INNER JOIN
            HIS.MasterServiceInsuranceContract AS msic ON ms.MasterServiceId = msic.MasterServiceId AND ms.MasterServiceId = msic.MasterServiceId INNER JOIN
            HIS.InsurerHistory AS ih ON msic.InsurerHistoryId = ih.InsurerHistoryId INNER JOIN
            HIS.InsurerHistoryDetail AS ihd ON ih.InsurerHistoryId = ihd.InsurerHistoryId AND ih.InsurerHistoryId = ihd.InsurerHistoryId INNER JOIN
            HIS.InsurersLocations AS il ON ih.InsurersLocationsId = il.InsurersLocationsID AND ih.InsurersLocationsId = il.InsurersLocationsID INNER JOIN
            dbo.Locations AS l ON il.LocationID = l.LocationID INNER JOIN
            HIS.Insurer AS i ON ih.InsurerId = i.InsurerID AND ih.InsurerId = i.InsurerID AND il.InsurerID = i.InsurerID LEFT OUTER JOIN
            HIS.RVUServices AS r ON ms.NationalCode = r.NationalCode";
            // The view must be altered before the next statement, which selects KP, KT and KA from
            // it.
            migrationBuilder.Sql(SP_ChgPriceView);

            // Total is KP+KT+KA, so KP 200, KT 50 and KA 0 give 250. InsurerAmount is the same
            // sum, except that a HasStar of 1 makes it 0. TotalAmount takes FixedCostValue when
            // IsFixedCost is 1, and Total otherwise.
            var SP_ChgPriceViewRetrieve = @"SELECT        CASE isfixedcost WHEN 1 THEN FixedCostValue ELSE Total END AS TotalAmount, Total, InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, InsurersLocationsId, 
                HistoryName, StartDate, EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage, 
                UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurerID, InsurerType, DiffrentInsurerPercent, IsDiffrentInsurerPercent
            FROM(SELECT        ISNULL(KP + KT + KA, 0) AS Total, CASE WHEN HasStar = 1 THEN 0 ELSE(kp + kt + ka) END AS InsurerAmount, MasterServiceId, NationalCode, ServiceName, InsurerHistoryId, InsurerHistoryDetailId, StartDate,
                EndDate, ApplyDate, ProfessionalValue, TechnicalValue, AnesthesiaValue, FixedCostValue, IsFixedCost, LocationID, LocationName, InsurerName, InPatientPercentage, OutPatientPercentage,
                UnderCarePatientPercentage, HasStar, HasSign, HasAddition, RvuServiceName, KProfessional, KTechnical, KAnesthesia, Release, KP, KT, KA, InsurersLocationsId, HistoryName, InsurerID, InsurerType,
                DiffrentInsurerPercent, IsDiffrentInsurerPercent
            FROM            dbo.MasterServiceWithInsuranceHistory AS ms) AS x";
            migrationBuilder.Sql(SP_ChgPriceViewRetrieve);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
