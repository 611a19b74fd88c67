/*
 * Extends the database schema used by PortalDbContext by giving a long list of tables a pair of
 * nullable text columns, GuidClient and GuidController. Entity Framework Core finds the class
 * through its attributes and calls Up when the migration is applied. Up records one AddColumn
 * operation per column, two per table, across the Assets, HIS, News and Dashboard schemas and
 * several tables in the default schema. Every column allows NULL and has no default value, so the
 * operations leave existing values untouched and do not depend on each other's order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20210530070404_guid_Add")]
    public partial class guid_Add : Migration
    {
        /// <summary>
        /// Up does not talk to the database itself. The migrations runner passes in a builder that
        /// only collects operations, then generates and runs the SQL afterwards. Applying these
        /// operations to a database that already has either column on a listed table fails, because
        /// SQL Server rejects a duplicate column name within one table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Shops is in the Assets schema, so the schema argument is required. Without it, the
            // column would be aimed at a Shops table in the default schema instead. Because
            // nullable is true, rows already in the table receive NULL rather than needing a value
            // when the column is added.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Shops",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            // Every table in this method gets both GuidClient and GuidController with the same
            // type and nullability. When a table is added to or removed from this list, handling
            // both calls together keeps that pairing intact.
            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Shops",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            // ServiceEvent is addressed by its schema-qualified name, HIS.ServiceEvent. A table
            // with the same name in another schema is not touched by this call.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "ServiceEvent",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // GuidController on HIS.ServiceEvent matches the GuidClient call above in type,
            // nullability and schema. A table that got only one of the two would break the pattern
            // that every other table here follows.
            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "ServiceEvent",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // nvarchar(max) holds Unicode text of any length, far more than any formatted GUID
            // needs. However, SQL Server does not accept a max-length column as an index key
            // column, so these columns cannot back an index key unless their type is changed.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "RVUVersions",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "RVUVersions",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // The generic argument is string, not Guid. The database therefore stores whatever
            // text is written and performs no format check, and a value that does not parse as a
            // GUID is stored unchanged.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "RVUServices",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "RVUServices",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Table names are passed exactly as they exist in the database, plural here and
            // singular for Patient below. If a name does not match the real table, the ALTER TABLE
            // statement fails when the migration runs.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "PatientRecords",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "PatientRecords",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Patient and PatientRecords are separate tables, and each gets its own pair. Adding
            // columns to one table never adds them to a related table, whatever keys link the two.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Patient",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Patient",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // NewsTag is in the News schema, as are NewsCategory, News, Comment and Bookmark
            // further down. Each of these calls passes the schema explicitly.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "NewsTag",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "NewsTag",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            // NewsCategory follows the same pattern: two nullable nvarchar(max) columns, qualified
            // by the News schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "NewsCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "NewsCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            // The table named News is in the schema also named News, so the qualified name is
            // News.News. The table and schema arguments are independent, and changing or dropping
            // either one points the call at a different object.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "News",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "News",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            // The calls are ordered by table name, descending, not grouped by schema, which is why
            // HIS, News, Assets and Dashboard tables are interleaved. Since each operation touches
            // a single table, the order makes no difference to the result.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "MasterServiceSubCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "MasterServiceSubCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // MasterServiceInsuranceContract is in HIS. Like every other column here, this one
            // accepts NULL, so the table can already hold rows when the migration runs.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "MasterServiceInsuranceContract",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "MasterServiceInsuranceContract",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // MasterServiceGroupCategory gets its pair in HIS. It sits alongside
            // MasterServiceSubCategory above and MasterService below, and each of those receives
            // its own columns.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "MasterServiceGroupCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "MasterServiceGroupCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "MasterService",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "MasterService",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // This is the first call with no schema argument. The generated statement names
            // LocationsType without a schema, so SQL Server resolves it in the connecting user's
            // default schema. The same applies to every later call that also omits the schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocationsType",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocationsType",
                type: "nvarchar(max)",
                nullable: true);

            // Locations is also unqualified, so it must exist in the default schema for this
            // statement to succeed.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            // LocationReports uses the default schema as well, with the same column type and
            // nullability as the qualified tables.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocationReports",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocationReports",
                type: "nvarchar(max)",
                nullable: true);

            // The table name is used letter for letter. Unlike the neighbouring Location tables,
            // this one is in the Dashboard schema, so the schema argument must stay.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocationDashbordSP",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocationDashbordSP",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            // LocationActivityType is another unqualified table. Its columns are added in the
            // default schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocationActivityType",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocationActivityType",
                type: "nvarchar(max)",
                nullable: true);

            // LocalApplications is in HIS, so the HIS schema is passed again here.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocalApplications",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocalApplications",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // JanbazOffice is qualified with HIS. Its two columns are added exactly like those on
            // every other HIS table in this method.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "JanbazOffice",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "JanbazOffice",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // InsurersLocations, InsurerHistoryDetail, InsurerHistory and Insurer are all in HIS.
            // Each gets its own independent pair of columns.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // InsurerHistoryDetail comes before InsurerHistory only because of the descending name
            // order. Neither operation depends on the other having run first.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "InsurerHistoryDetail",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "InsurerHistoryDetail",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "InsurerHistory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "InsurerHistory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Insurer is the last of the insurer tables in HIS. Its columns accept NULL like all
            // the others.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Insurer",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Insurer",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // InsuranceDemand is in the Dashboard schema, while InsuranceBox right after it has no
            // schema argument. Tables whose names sort next to each other can therefore live in
            // different schemas.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "InsuranceDemand",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "InsuranceDemand",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            // InsuranceBox is unqualified, so its columns go to the table in the default schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "InsuranceBox",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "InsuranceBox",
                type: "nvarchar(max)",
                nullable: true);

            // GoodsUnit, GoodsType, GoodsCategory and Goods are all in the Assets schema, like
            // Shops at the top of the method.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "GoodsUnit",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "GoodsUnit",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "GoodsType",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "GoodsType",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "GoodsCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "GoodsCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            // Goods gets the last pair in this Assets group. Each Assets table here names its
            // schema explicitly.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Goods",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Goods",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            // FinancialYears has no schema argument, so the statement targets the table in the
            // default schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "FinancialYears",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "FinancialYears",
                type: "nvarchar(max)",
                nullable: true);

            // Doctors is in HIS and gets the same two nullable nvarchar(max) columns.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Doctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Doctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Deposit and DashboardReportCategory are in the Dashboard schema, so each call passes
            // that schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Deposit",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Deposit",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "DashboardReportCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "DashboardReportCategory",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Dashboard");

            // Comment is in the News schema. If an unqualified Comment table also existed in the
            // default schema, it would not be affected by this call.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Comment",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Comment",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            // CollectPatients is unqualified and is resolved in the default schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "CollectPatients",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "CollectPatients",
                type: "nvarchar(max)",
                nullable: true);

            // Cash is qualified with HIS. Its columns allow NULL, so existing cash rows need no
            // value.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Cash",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Cash",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Bookmark is the last News table in the list and is qualified with the News schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Bookmark",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Bookmark",
                type: "nvarchar(max)",
                nullable: true,
                schema: "News");

            // BillingAccounts has no schema argument and is treated like the other unqualified
            // tables.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "BillingAccounts",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "BillingAccounts",
                type: "nvarchar(max)",
                nullable: true);

            // AssetsDocumentsDetails and AssetsDocuments are both in the Assets schema. Each gets
            // its own pair, whatever relationship exists between the two tables.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "AssetsDocumentsDetails",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "AssetsDocumentsDetails",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "AssetsDocuments",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "AssetsDocuments",
                type: "nvarchar(max)",
                nullable: true,
                schema: "Assets");

            // AdmissionReason, AdmissionInfo, AdmissionCancelReason and Admission are all in HIS.
            // They appear in descending name order, so Admission itself comes last of the group.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "AdmissionReason",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "AdmissionReason",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "AdmissionInfo",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "AdmissionInfo",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "AdmissionCancelReason",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "AdmissionCancelReason",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // Admission is in HIS and gets the same pair as its related tables. Adding the columns
            // here does not change any of those related tables.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "Admission",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "Admission",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            // ActivateShowFish is the last table in the name order and has no schema argument, so
            // it is resolved in the default schema.
            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "ActivateShowFish",
                type: "nvarchar(max)",
                nullable: true);

            // This is the last operation Up records. When it returns, the runner turns the
            // collected operations into SQL, and every listed table then has both GuidClient and
            // GuidController as nullable nvarchar(max) columns.
            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "ActivateShowFish",
                type: "nvarchar(max)",
                nullable: true);
        }

    }
}
