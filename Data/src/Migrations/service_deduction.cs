/*
 * Records the schema operations for one EF Core migration step on PortalDbContext. Up only adds
 * operations to the MigrationBuilder's list in call order, and EF Core turns that list into SQL
 * Server statements that run in the same order. The Migration attribute gives the id EF Core uses
 * to sort this step among the others and to record it in its history table once Up has been
 * applied, so an applied step is not run again. The DbContext attribute ties the step to
 * PortalDbContext, so tooling for any other context ignores it. The operations fall into three
 * stages: take down the old cash link, add the audit and amount columns, then build the new link.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211222075400_service_deduction")]
    public partial class service_deduction : Migration
    {
        /// <summary>
        /// Up moves the cash–billing link from BillingAccount.CashId to a new Cash.BillingId. It
        /// also adds InsertIpAddress and UpdateIpAddress to each listed table, and DeductionsAmount
        /// to ServiceEvent. Every step either removes an old constraint or adds a nullable column,
        /// so no existing row has to be rewritten or given a value. By default, EF Core on SQL
        /// Server runs a migration's commands in one transaction. A failure in any step, such as a
        /// table that is not in the named schema, therefore rolls back all of them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The key goes first, before the index and column drops that follow. Only the key and
            // its index are removed: the CashId column stays on BillingAccount with its values
            // untouched.
            migrationBuilder.DropForeignKey(
                name: "FK_BillingAccount_Cash_CashId",
                table: "BillingAccount",
                schema: "HIS");

            // The name follows EF Core's IX_<table>_<column> pattern and must match the database
            // exactly. Dropping an index that does not exist raises an error, which fails the
            // migration and undoes the key drop above along with it.
            migrationBuilder.DropIndex(
                name: "IX_BillingAccount_CashId",
                table: "BillingAccount",
                schema: "HIS");

            // Dropping BillingAccountId discards whatever it held. BillingId is only added further
            // down, so no step in this method copies the old values across. Every existing cash
            // row ends up with BillingId null.
            migrationBuilder.DropColumn(
                name: "BillingAccountId",
                table: "Cash",
                schema: "HIS");

            // Every audit column has the same shape: nvarchar(50), nullable, no default. A
            // nullable column with no default is added by SQL Server as a metadata change, without
            // touching existing rows, and those rows read NULL. Fifty characters holds any textual
            // address: dotted IPv4 is at most 15 characters, and IPv6 text, including the
            // IPv4-mapped form, at most 45. The schema argument must name the schema the table
            // actually lives in; otherwise SQL Server reports an invalid object and the whole
            // migration fails. The tables do not depend on each other, so the order of these
            // blocks has no effect.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "WebServiceInsurance2Response",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // This pairs with InsertIpAddress above. Both start null on existing rows, so anything
            // reading either column must accept null.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "WebServiceInsurance2Response",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // TurnRatingRkQuotaDetail is spelled with a lowercase k, unlike TurnRatingRKLots
            // below. Whether SQL Server treats two spellings that differ only in case as the same
            // name depends on the database collation, so each name must be copied exactly as the
            // table was created.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingRkQuotaDetail",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // ALTER TABLE ... ADD fails when the table already has a column of that name. Running
            // this step on a database where the column was added by hand therefore stops the
            // migration and rolls back every step before it.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingRkQuotaDetail",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // For this call SQL Server receives ALTER TABLE [HIS].[TurnRatingRKLots] ADD
            // [InsertIpAddress] nvarchar(50) NULL; the schema and table are bracket-quoted, and
            // the type string is sent as written.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingRKLots",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // The SQL takes the length from the type string, and maxLength only restates it in the
            // operation's metadata. Any change to the limit has to be made in both arguments.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingRKLots",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Each ALTER TABLE takes a schema-modification lock on its table. Inside the
            // migration's transaction that lock is held until commit, so this table, and every
            // other table altered here, blocks other sessions until the last step finishes.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingRKLotEvent",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // The arguments are passed by name. Listing schema before nullable, as here, or after
            // it, as ihio_asa_1 does, gives the same operation.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingRKLotEvent",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // No defaultValue is given, so no default constraint is created. A non-nullable column
            // such as InsertDate in ihio_asa_1 needs a default to fill existing rows; these
            // nullable columns do not.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingReception",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // A value longer than 50 characters is not cut short. With SQL Server's standard
            // settings, the INSERT or UPDATE that carries it fails with a truncation error, and EF
            // Core does not check the length before sending.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingReception",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // The TurnRating tables sit together because the blocks follow descending alphabetical
            // order of table name, whatever the schema. Keeping that order makes a skipped table
            // easy to spot.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingQuota",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // With schema HIS this statement alters [HIS].[TurnRatingQuota]. A table of the same
            // name in any other schema is left unchanged.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingQuota",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Each AddColumn call becomes its own statement, so every table here receives two
            // separate ALTER TABLE statements rather than one combined one.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "TurnRatingCancellationReason",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "TurnRatingCancellationReason",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // No index is created on either address column, so a query that filters on an address
            // scans the whole table.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "SurgeryHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "SurgeryHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // An empty string stored here is a value distinct from NULL. A filter written as IS
            // NULL will not find it, and one written as = '' will not find the NULL rows.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "SicknessType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "SicknessType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Shops lives in Assets, not HIS. The schema differs per table and is taken from the
            // model, so check it when copying a block for another table.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Shops",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            // Both Shops columns must name Assets. If one named HIS and the other Assets, the pair
            // would be split across two tables, or the step would fail on whichever table does not
            // exist.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Shops",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            // With no schema argument, the table is resolved in the model's default schema. When
            // none is configured, SQL Server falls back to the connecting user's default schema.
            // The same holds for every block below that omits schema.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "ServiceEventWebServiceLog",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // ServiceEventWebServiceLog takes the default schema, while ServiceEvent below is
            // named in HIS. The shared name prefix does not mean a shared schema.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "ServiceEventWebServiceLog",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // decimal(18,2) keeps 18 digits in total, 2 of them after the point, so the largest
            // storable value is 9999999999999999.99 (16 digits before the point). The precision
            // and scale arguments restate the store type and should stay in step with it. The
            // column is nullable, so existing service events read null here, not 0. SQL SUM skips
            // nulls, so a total over events that all lack a value comes back null rather than 0.
            migrationBuilder.AddColumn<decimal>(
               name: "DeductionsAmount",
               table: "ServiceEvent",
               type: "decimal(18,2)",
               precision: 18,
               scale: 2,
               schema: "HIS",
               nullable: true);

            // ALTER TABLE ADD appends to the end of the column list. ServiceEvent therefore ends
            // with DeductionsAmount, then InsertIpAddress, then UpdateIpAddress, and SELECT *
            // returns them in that order.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "ServiceEvent",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "ServiceEvent",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // No collation is given, so comparisons and sorting on these columns follow the
            // database's default collation.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "RVUVersions",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "RVUVersions",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "RVUServices",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "RVUServices",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // If the entity model maps a property to one of these columns and the table lacks it,
            // SQL Server rejects every EF Core query that touches that table with an invalid
            // column name error. Each mapped table therefore needs its own pair.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "PatientRecords",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "PatientRecords",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Patient",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Patient",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // OrganizationType is the only table in this method under the TorredorEHR schema, so
            // this is the schema to check if this pair fails.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "OrganizationType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "TorredorEHR",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "OrganizationType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "TorredorEHR",
               nullable: true);

            // The News-schema tables (NewsTag, NewsCategory, News, Comment and Bookmark) are
            // spread through the list by name order rather than grouped together, so a search on
            // the schema is the way to find them all.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "NewsTag",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "NewsTag",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "NewsCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "NewsCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            // The table News lives in the schema News, giving [News].[News]. SQL Server keeps
            // schema and table names in separate namespaces, so the shared name is allowed.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "News",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "News",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "MasterServiceSubCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "MasterServiceSubCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
              name: "InsertIpAddress",
              table: "MasterServiceInsuranceContract",
              type: "nvarchar(50)",
              maxLength: 50,
              schema: "HIS",
              nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "MasterServiceInsuranceContract",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "MasterServiceGroupCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "MasterServiceGroupCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "MasterService",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // The generic argument names the CLR type the model uses. The SQL type still comes
            // from the type string, so a string property lands in nvarchar(50) here.
            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "MasterService",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "MaritalStatusData",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "MaritalStatusData",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // LocationsType, Locations, LocationReports and LocationActivityType omit schema,
            // while LocationDashbordSP among them is in Dashboard. Tables with a common prefix do
            // not share a schema here.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "LocationsType",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "LocationsType",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // ihio_asa_1 also leaves Locations unqualified when it adds IhioPartnerItemId, so both
            // migrations resolve this table through the same default schema.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Locations",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Locations",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // For a block with no schema, the statement is ALTER TABLE [LocationReports] ADD
            // [InsertIpAddress] nvarchar(50) NULL; with no schema prefix, so the server resolves
            // the name itself.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "LocationReports",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "LocationReports",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // LocationDashbordSP is matched exactly as spelled. The name is sent quoted, and no
            // other spelling is tried.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "LocationDashbordSP",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "LocationDashbordSP",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "LocationActivityType",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "LocationActivityType",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // LocalApplications is in HIS, unlike the Location tables just above it that omit
            // schema, even though its name sorts next to them.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "LocalApplications",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "LocalApplications",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "JanbazOffice",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "JanbazOffice",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // ihio_asa_1 adds InsertIpAddress and UpdateIpAddress to HIS.LocationsDoctors with the
            // same nvarchar(50) shape, so the audit address columns in both migrations share one
            // length.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsurersLocations",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsurersLocations",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsurerHistoryDetail",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsurerHistoryDetail",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsurerHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsurerHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Insurer, InsurerHistory, InsurerHistoryDetail and InsurersLocations are all in HIS,
            // so their blocks differ only in table name.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Insurer",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Insurer",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsuranceGroup",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsuranceGroup",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // InsuranceDemand sits in Dashboard, unlike the neighbouring Insurance and Insurer
            // tables in HIS. It is easy to get wrong when a block is copied from one of them.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsuranceDemand",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsuranceDemand",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            // InsuranceBoxs is used as the name stands and is sent without a schema.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "InsuranceBoxs",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "InsuranceBoxs",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // The Goods tables, the AssetsDocuments tables and Shops make up all the Assets-schema
            // entries in this method.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "GoodsUnit",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "GoodsUnit",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "GoodsType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "GoodsType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "GoodsCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "GoodsCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Goods",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Goods",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            // FinancialYears is unqualified, like the Location tables, so it depends on the same
            // default-schema resolution.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "FinancialYears",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "FinancialYears",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // FamillyRelation is spelled as the table is named. A different spelling would refer
            // to a different object.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "FamillyRelation",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "FamillyRelation",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "EducationLevels",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "EducationLevels",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // ihio_asa_1 drops IhioPassword and IhioUserName from this table in schema HIS, so
            // both migrations address the same [HIS].[Doctors].
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Doctors",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Doctors",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "DiseaseHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "DiseaseHistory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Deposit and DashboardReportCategory share the Dashboard schema with InsuranceDemand
            // and LocationDashbordSP.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Deposit",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Deposit",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "DashboardReportCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "DashboardReportCategory",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Dashboard",
               nullable: true);

            // Comment here resolves to [News].[Comment], the same schema as Bookmark further down.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Comment",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Comment",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            // CollectPatients takes the default schema, like AppChangeLog further down.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "CollectPatients",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "CollectPatients",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            // CashPaymentDevice and CashPaymentDetails are distinct tables, as are
            // CashDiscountType and CashDiscount. Each needs its own pair even where one name
            // begins with another.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "CashPaymentDevice",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "CashPaymentDevice",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "CashPaymentDetails",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "CashPaymentDetails",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "CashDiscountType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "CashDiscountType",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "CashDiscount",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "CashDiscount",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // BillingId is bigint so it can reference BillingAccount.Id through the key added at
            // the end. SQL Server rejects a foreign key whose column type differs from the
            // referenced key's type. It is nullable because every existing cash row gets null
            // here, and a null foreign key value is never checked against the principal table. The
            // column must exist before the index and key below are created.
            migrationBuilder.AddColumn<long>(
               name: "BillingId",
               table: "Cash",
               type: "bigint",
               nullable: true,
               schema: "HIS");

            // Cash has its columns changed four times in this method: one drop near the top and
            // three additions here. Each is a separate ALTER TABLE within the same transaction.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Cash",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "UpdateIpAddress",
               table: "Cash",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            // Bookmark is the last News-schema table in the list.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Bookmark",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "News",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "Bookmark",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "News",
                nullable: true);

            // BillingAccount gains audit columns here and becomes the principal of the new key at
            // the end. Its Id column is not altered, so the key below can reference it.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "BillingAccount",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "BillingAccount",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Bank",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "Bank",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            // AssetsDocumentsDetails comes before AssetsDocuments under the descending name order,
            // and both live in Assets.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AssetsDocumentsDetails",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AssetsDocumentsDetails",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "Assets",
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AssetsDocuments",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "Assets",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AssetsDocuments",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "Assets",
                nullable: true);

            // EF Core writes this migration's id to its history table inside the same transaction.
            // If a statement such as this one fails, no id is recorded, and the next run starts Up
            // from the beginning.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AppChangeLog",
               type: "nvarchar(50)",
               maxLength: 50,
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AppChangeLog",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AmputationLevel",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AmputationLevel",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AdmissionReason",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AdmissionReason",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            // AdmissionInformations and AdmissionInfo below are two separate tables, and each
            // receives its own pair.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AdmissionInformations",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AdmissionInformations",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AdmissionInfo",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AdmissionInfo",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "AdmissionCancelReason",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "AdmissionCancelReason",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "Admission",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HIS",
               nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "Admission",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HIS",
                nullable: true);

            // ActivateFishSalary is the only table in the HR schema that this method touches.
            migrationBuilder.AddColumn<string>(
               name: "InsertIpAddress",
               table: "ActivateFishSalary",
               type: "nvarchar(50)",
               maxLength: 50,
               schema: "HR",
               nullable: true);

            // This is the last audit column. Only after every column addition does Up create the
            // Cash index and key, which depend on the BillingId column added earlier.
            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "ActivateFishSalary",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "HR",
                nullable: true);

            // The index is non-unique, so several cash entries can point at the same billing
            // account. SQL Server does not index foreign key columns on its own. This index serves
            // joins from BillingAccount to Cash, and the lookup made on Cash whenever a billing
            // account row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Cash_BillingId",
                table: "Cash",
                column: "BillingId",
                schema: "HIS");

            // The key is added last, after both the column and its index exist. When the key is
            // created, SQL Server checks existing rows; all BillingId values are null at this
            // point, so the check passes. Restrict maps to NO ACTION on SQL Server: deleting a
            // BillingAccount that a cash row still references fails, rather than cascading or
            // clearing the link. The direction is reversed from the dropped key. A billing account
            // can now have many cash rows pointing to it, while each cash row refers to at most
            // one billing account.
            migrationBuilder.AddForeignKey(
                name: "FK_Cash_BillingAccount_BillingId",
                table: "Cash",
                column: "BillingId",
                schema: "HIS",
                principalSchema: "HIS",
                principalTable: "BillingAccount",
                principalColumn: "Id",
                 onDelete: ReferentialAction.Restrict);
        }
    }
}
