/*
 * Reverts a schema change by dropping the GuidClient and GuidController column pair from 46 tables
 * spread over the Assets, HIS, News and Dashboard schemas and the default schema, 92 DropColumn
 * calls in all. Each call only queues an operation on the MigrationBuilder. EF Core turns the
 * queued list into SQL in the same order and runs it when the database is moved back past this
 * migration. Nothing here reads or copies the column values, so every value held in these columns
 * is lost on rollback. A table's pair is always dropped client column first, then controller
 * column, and tables run roughly in reverse alphabetical order.
 */
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class guid_Add : Migration
    {
        /// <summary>
        /// EF Core calls this when the migration is reverted, for example when the database is
        /// updated to an earlier migration name. It takes no data from the database and returns
        /// nothing. Its whole effect is the list of drop operations it records. If any single drop
        /// fails, for instance because a column is already gone or an index or constraint still
        /// depends on it, the rollback stops at that statement.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The name, table and schema strings must match the database exactly, including case
            // where the provider is case sensitive. A wrong string makes the generated ALTER TABLE
            // statement fail when it runs, not when the migration compiles.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Shops",
                schema: "Assets");

            // Dropping the controller column straight after the client column keeps each table's
            // pair together. In this method the two drops do not depend on each other, so swapping
            // them inside a pair changes nothing.
            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Shops",
                schema: "Assets");

            // Tables in the HIS schema start here. The schema argument qualifies the table, so
            // HIS.ServiceEvent is a different table from any ServiceEvent in another schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "ServiceEvent",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "ServiceEvent",
                schema: "HIS");

            // RVUVersions and RVUServices are dropped as two separate tables. Each needs its own
            // pair of calls even though the column names are the same.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "RVUVersions",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "RVUVersions",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "RVUServices",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "RVUServices",
                schema: "HIS");

            // PatientRecords and Patient are handled in that order. Only columns are dropped, so
            // the relationships between these tables are not touched.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "PatientRecords",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "PatientRecords",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Patient",
                schema: "HIS");

            // Tables in the News schema start here: NewsTag, NewsCategory and News. Comment and
            // Bookmark come later in the same schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "NewsTag",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "NewsTag",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "NewsCategory",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "NewsCategory",
                schema: "News");

            // The table and its schema share the name News. Both arguments are needed to address
            // it, just as for any other schema-qualified table here.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "News",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "News",
                schema: "News");

            // The four MasterService tables all sit in HIS and are dropped from the most specific
            // name down to MasterService itself.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "MasterServiceSubCategory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "MasterServiceSubCategory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "MasterServiceInsuranceContract",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "MasterServiceGroupCategory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "MasterServiceGroupCategory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "MasterService",
                schema: "HIS");

            // This is the first call with no schema argument. The column is then sought in the
            // model's default schema, not in Assets, HIS, News or Dashboard. Nine tables in this
            // method are addressed this way.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocationsType");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocationsType");

            // Locations has no schema argument, like LocationsType before it, so both resolve to
            // the same default schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocationReports");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocationReports");

            // LocationDashbordSP is addressed in the Dashboard schema. The table name has to stay
            // spelled exactly as shown for the statement to find the table.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocationDashbordSP",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocationDashbordSP",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocationActivityType");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocationActivityType");

            // From here the method returns to HIS tables: LocalApplications, JanbazOffice and the
            // Insurer family.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocalApplications",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocalApplications",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "JanbazOffice",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "JanbazOffice",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "InsurerHistoryDetail",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "InsurerHistoryDetail",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "InsurerHistory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "InsurerHistory",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Insurer",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Insurer",
                schema: "HIS");

            // InsuranceDemand is in Dashboard, while InsuranceBox just below has no schema. The
            // two are resolved in different schemas despite their similar names.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "InsuranceDemand",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "InsuranceDemand",
                schema: "Dashboard");

            // InsuranceBox is addressed without a schema, so it resolves to the default schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "InsuranceBox");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "InsuranceBox");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "GoodsUnit",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "GoodsUnit",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "GoodsType",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "GoodsType",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "GoodsCategory",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "GoodsCategory",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Goods",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Goods",
                schema: "Assets");

            // FinancialYears is addressed without a schema, so it resolves to the default schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "FinancialYears");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "FinancialYears");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Deposit",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Deposit",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "DashboardReportCategory",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "DashboardReportCategory",
                schema: "Dashboard");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Comment",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Comment",
                schema: "News");

            // CollectPatients is addressed without a schema, so it resolves to the default schema,
            // unlike the patient tables above that sit in HIS.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "CollectPatients");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "CollectPatients");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Cash",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Cash",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Bookmark",
                schema: "News");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Bookmark",
                schema: "News");

            // BillingAccounts is addressed without a schema, so it resolves to the default schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "BillingAccounts");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "BillingAccounts");

            // AssetsDocumentsDetails is dropped before AssetsDocuments. Because only columns are
            // dropped, this order does not depend on any foreign key between them.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "AssetsDocumentsDetails",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "AssetsDocumentsDetails",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "AssetsDocuments",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "AssetsDocuments",
                schema: "Assets");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "AdmissionReason",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "AdmissionReason",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "AdmissionInfo",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "AdmissionInfo",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "AdmissionCancelReason",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "AdmissionCancelReason",
                schema: "HIS");

            // Admission comes after its AdmissionReason, AdmissionInfo and AdmissionCancelReason
            // neighbours, all of them in HIS.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "Admission",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "Admission",
                schema: "HIS");

            // ActivateShowFish is the last table handled and has no schema argument, so it
            // resolves to the default schema.
            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "ActivateShowFish");

            // Once this last drop runs, neither column remains on any of the 46 tables.
            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "ActivateShowFish");

        }
    }
}
