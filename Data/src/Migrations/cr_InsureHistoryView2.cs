/*
 * An Entity Framework Core migration whose Up creates or replaces the SQL Server view
 * MasterServicePriceView, joining insurer price history with master services and RVU service
 * rates; Down is empty, so rolling this migration back leaves the view in place.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(Data.PortalDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20210521193910_cr_InsureHistoryView2")]
    public partial class cr_InsureHistoryView2 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // KP, KT and KA multiply each history detail's value by the RVU service's matching
            // coefficient, and Total sums them unless HasStar is 1, in which case Total is 0. For
            // example, values 2, 3, 1 with coefficients 10, 20, 30 give 20 + 60 + 30 = 110. The
            // RIGHT OUTER JOIN keeps insurer and master service rows that have no RVU service with
            // the same NationalCode. In those rows the RVU columns are NULL, so Total is NULL.
            string sql = "CREATE OR ALTER VIEW[dbo].MasterServicePriceView   AS \n SELECT CASE WHEN x.HasStar = 1 THEN 0 ELSE(x.kp + X.kt + X.ka) END AS Total, KP, KT, KA, InsurerName, InPatientPercentage, OutPatientPercentage, UnderCarePatientPercentage, MasterServiceId, NationalCode, ServiceName,  \n RvuServiceName, HistoryName, StartDate, EndDate, ApplyDate, InsurerID, ProfessionalValue, TechnicalValue, AnesthesiaValue, HasAddition, HasSign, HasStar, KTotal, KProfessional, KTechnical, KAnesthesia, Title, \n RVUVersion\n FROM(SELECT ihd.ProfessionalValue * r.KProfessional AS KP, ihd.TechnicalValue * r.KTechnical AS KT, ihd.AnesthesiaValue * r.KAnesthesia AS KA, i.InsurerName, i.InPatientPercentage, i.OutPatientPercentage, \n    i.UnderCarePatientPercentage, ms.MasterServiceId, ms.NationalCode, ms.ServiceName, r.ServiceName AS RvuServiceName, ih.HistoryName, ihd.StartDate, ihd.EndDate, ihd.ApplyDate, i.InsurerID, \n    ihd.ProfessionalValue, ihd.TechnicalValue, ihd.AnesthesiaValue, r.HasAddition, r.HasSign, r.HasStar, r.KTotal, r.KProfessional, r.KTechnical, r.KAnesthesia, rv.Title, rv.RVUVersion \n FROM HIS.RVUVersions AS rv INNER JOIN \n HIS.RVUServices AS r ON rv.RVUVersionID = r.RVUVersionID RIGHT OUTER JOIN \n HIS.Insurer AS i INNER JOIN \n HIS.InsurerHistory AS ih ON i.InsurerID = ih.InsurerId INNER JOIN \n HIS.InsurerHistoryDetail AS ihd ON ih.InsurerHistoryId = ihd.InsurerHisotryId INNER JOIN \n HIS.MasterServiceInsuranceContract AS msIc ON ih.InsurerHistoryId = msIc.InsurerHistoryId INNER JOIN \n HIS.MasterService AS ms ON msIc.MasterServiceId = ms.MasterServiceId ON r.NationalCode = ms.NationalCode) AS x \n GO ";
            // Passing false for suppressTransaction runs the script inside the migration's
            // transaction.
            migrationBuilder.Sql(sql, false);
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {

        }
    }
}
