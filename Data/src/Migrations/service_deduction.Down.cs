/*
 * Reverts a schema change on SQL Server through Entity Framework Core, with nullable reference
 * annotations enabled for the file. Down first drops the foreign key and index on
 * HIS.Cash.BillingId. It then removes the InsertIpAddress and UpdateIpAddress column pair from
 * tables across several schemas, along with DeductionsAmount on HIS.ServiceEvent and BillingId on
 * HIS.Cash. Finally it rebuilds the link between Cash and BillingAccount from the BillingAccount
 * side. Every call only records an operation on the shared MigrationBuilder, and EF Core turns the
 * recorded list into SQL in the same order once Down returns, so the order of the calls is the
 * order of the statements.
 */
#nullable enable
namespace Data.Migrations {
    public partial class service_deduction : Microsoft.EntityFrameworkCore.Migrations.Migration {
        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder) {
            // The foreign key has to be dropped before the BillingId column further down. SQL
            // Server rejects dropping a column that a constraint still refers to, so moving this
            // step later would stop the rollback at that column.
            migrationBuilder.DropForeignKey(
                name: @"FK_Cash_BillingAccount_BillingId",
                schema: @"HIS",
                table: @"Cash");

            // The index also has to go before BillingId is dropped, because SQL Server will not
            // drop a column that an index still covers. Name, schema and table must match what
            // exists exactly, or the statement fails because there is no such index.
            migrationBuilder.DropIndex(
                name: @"IX_Cash_BillingId",
                schema: @"HIS",
                table: @"Cash");

            // From here on, most operations remove one column of an
            // InsertIpAddress/UpdateIpAddress pair, two calls per table. Tables appear in
            // descending alphabetical order of their names regardless of schema, which makes a
            // given table easy to find. Any values stored in these columns are lost once the drop
            // runs.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"WebServiceInsurance2Response");

            // Each column gets its own operation, so the script has one ALTER TABLE per column. EF
            // Core normally runs a migration's commands inside one transaction on SQL Server, so a
            // failure at any drop should roll back the drops before it as well.
            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"WebServiceInsurance2Response");

            // These drops touch only the named columns and no keys or indexes, so their order
            // among themselves does not matter. Order matters only at the start and end of Down,
            // where constraints and indexes are involved.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRkQuotaDetail");

            // Every drop needs its column to exist when Down runs. If a database lacks one of
            // these columns, the rollback stops at that statement.
            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRkQuotaDetail");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRKLots");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRKLots");

            // Table names are passed exactly as they stand. The TurnRating tables mix RK and Rk,
            // and each string has to match its table as it exists.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRKLotEvent");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingRKLotEvent");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingReception");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingReception");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingQuota");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingQuota");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"TurnRatingCancellationReason");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"TurnRatingCancellationReason");

            // Only the two IpAddress columns leave SurgeryHistory, and its other columns stay as
            // they are.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"SurgeryHistory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"SurgeryHistory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"SicknessType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"SicknessType");

            // Tables live in several schemas (HIS, Assets, News, Dashboard, HR, TorredorEHR). Each
            // drop has to name the same schema the column was created in, or SQL Server looks for
            // the table in the wrong place and the drop fails.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"Shops");

            // Shops is dropped from in Assets, unlike the HIS tables before it.
            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"Shops");

            // No schema is given here, so the generated SQL leaves the table name unqualified and
            // SQL Server resolves it through the connecting user's default schema. A table of the
            // same name in HIS or another schema is not affected.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"ServiceEventWebServiceLog");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"ServiceEventWebServiceLog");

            // DeductionsAmount is dropped on its own, apart from the IpAddress pairs. On SQL
            // Server, EF Core's DropColumn also removes any default constraint on the column
            // before dropping it, so a default set when the column was added does not block this
            // statement.
            migrationBuilder.DropColumn(
                name: @"DeductionsAmount",
                schema: @"HIS",
                table: @"ServiceEvent");

            // ServiceEvent loses three columns here: DeductionsAmount and the usual IpAddress
            // pair.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"ServiceEvent");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"ServiceEvent");

            // The RVUVersions and RVUServices pairs are ordinary column drops with no constraint
            // between them in this method, so either table can be handled first.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"RVUVersions");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"RVUVersions");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"RVUServices");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"RVUServices");

            // PatientRecords and Patient are separate tables, each with its own pair of drops.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"PatientRecords");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"PatientRecords");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Patient");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Patient");

            // OrganizationType is in the TorredorEHR schema, so the schema argument must say
            // TorredorEHR and not HIS.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"TorredorEHR",
                table: @"OrganizationType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"TorredorEHR",
                table: @"OrganizationType");

            // NewsTag, NewsCategory, News and, further down, Comment and Bookmark all use the News
            // schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"News",
                table: @"NewsTag");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"News",
                table: @"NewsTag");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"News",
                table: @"NewsCategory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"News",
                table: @"NewsCategory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"News",
                table: @"News");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"News",
                table: @"News");

            // Each of the MasterService tables loses its own pair, and no key or index among them
            // is changed by Down.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"MasterServiceSubCategory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"MasterServiceSubCategory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"MasterService");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"MasterService");

            // MaritalStatusData is the last HIS table before a run of tables passed without a
            // schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"MaritalStatusData");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"MaritalStatusData");

            // LocationsType, Locations, LocationReports and LocationActivityType are all given
            // without a schema. They resolve through the default schema, like
            // ServiceEventWebServiceLog above.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"LocationsType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"LocationsType");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"Locations");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"Locations");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"LocationReports");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"LocationReports");

            // LocationDashbordSP sits in the Dashboard schema, so it needs the schema argument
            // that its unqualified Location neighbours do not have. The table name is used as it
            // stands.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Dashboard",
                table: @"LocationDashbordSP");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Dashboard",
                table: @"LocationDashbordSP");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"LocationActivityType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"LocationActivityType");

            // LocalApplications and JanbazOffice return to the HIS schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"LocalApplications");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"LocalApplications");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"JanbazOffice");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"JanbazOffice");

            // The insurer tables (InsurersLocations, InsurerHistoryDetail, InsurerHistory,
            // Insurer, InsuranceGroup) each lose only the IpAddress pair. Any relationships among
            // them are left untouched.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"InsurersLocations");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"InsurersLocations");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"InsurerHistory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"InsurerHistory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Insurer");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Insurer");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"InsuranceGroup");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"InsuranceGroup");

            // InsuranceDemand is in Dashboard, while InsuranceBoxs just below is unqualified.
            // Neighbouring tables with similar names do not share a schema, so each call has to be
            // checked on its own.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Dashboard",
                table: @"InsuranceDemand");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Dashboard",
                table: @"InsuranceDemand");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"InsuranceBoxs");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"InsuranceBoxs");

            // The Goods tables are all in the Assets schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"GoodsUnit");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"GoodsUnit");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"GoodsType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"GoodsType");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"GoodsCategory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"GoodsCategory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"Goods");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"Goods");

            // FinancialYears is passed without a schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"FinancialYears");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"FinancialYears");

            // FamillyRelation is spelled as the table exists. Correcting the string would point
            // the drop at a table that is not there.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"FamillyRelation");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"FamillyRelation");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"EducationLevels");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"EducationLevels");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Doctors");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Doctors");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"DiseaseHistory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"DiseaseHistory");

            // Deposit and DashboardReportCategory both use the Dashboard schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Dashboard",
                table: @"Deposit");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Dashboard",
                table: @"Deposit");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Dashboard",
                table: @"DashboardReportCategory");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Dashboard",
                table: @"DashboardReportCategory");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"News",
                table: @"Comment");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"News",
                table: @"Comment");

            // CollectPatients is unqualified and resolves through the default schema.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"CollectPatients");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"CollectPatients");

            // The Cash-related tables each drop only their IpAddress pair. Cash itself comes last
            // and also loses BillingId.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"CashPaymentDevice");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"CashPaymentDevice");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"CashDiscountType");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"CashDiscountType");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"CashDiscount");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"CashDiscount");

            // BillingId is dropped only here, after its foreign key and IX_Cash_BillingId at the
            // top of Down are gone. If either were still in place, SQL Server would reject this
            // statement.
            migrationBuilder.DropColumn(
                name: @"BillingId",
                schema: @"HIS",
                table: @"Cash");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Cash");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Cash");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"News",
                table: @"Bookmark");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"News",
                table: @"Bookmark");

            // BillingAccount loses only its IpAddress pair. CashId, which the end of Down indexes
            // and constrains, is not dropped or added here.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"BillingAccount");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"BillingAccount");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Bank");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Bank");

            // AssetsDocumentsDetails and AssetsDocuments are both in Assets. No relationship
            // between them is touched here.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"AssetsDocumentsDetails");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"AssetsDocumentsDetails");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"Assets",
                table: @"AssetsDocuments");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"Assets",
                table: @"AssetsDocuments");

            // AppChangeLog has no schema argument.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                table: @"AppChangeLog");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                table: @"AppChangeLog");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"AmputationLevel");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"AmputationLevel");

            // The Admission tables all use HIS, and each loses only its pair.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"AdmissionReason");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"AdmissionReason");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"AdmissionInformations");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"AdmissionInformations");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"AdmissionInfo");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"AdmissionInfo");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"AdmissionCancelReason");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"AdmissionCancelReason");

            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HIS",
                table: @"Admission");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HIS",
                table: @"Admission");

            // ActivateFishSalary is the only table here in the HR schema, and its pair is the last
            // column drop. After this, Down rebuilds the Cash and BillingAccount relationship.
            migrationBuilder.DropColumn(
                name: @"InsertIpAddress",
                schema: @"HR",
                table: @"ActivateFishSalary");

            migrationBuilder.DropColumn(
                name: @"UpdateIpAddress",
                schema: @"HR",
                table: @"ActivateFishSalary");

            // The column is a non-nullable bigint with default 0L. SQL Server needs a default to
            // add a NOT NULL column to a table that already has rows, so every existing Cash row
            // gets BillingAccountId = 0. No foreign key is placed on this column here, so 0 does
            // not have to match any BillingAccount row.
            migrationBuilder.AddColumn<long>(
                name: @"BillingAccountId",
                schema: @"HIS",
                table: @"Cash",
                type: @"bigint",
                nullable: false,
                defaultValue: 0L);

            // The index on BillingAccount.CashId is created just before the foreign key on the
            // same column, so finding BillingAccount rows for a given Cash row does not require a
            // full scan. Down does not add CashId, so the column must already exist in
            // HIS.BillingAccount for this step and the next to succeed.
            migrationBuilder.CreateIndex(
                name: @"IX_BillingAccount_CashId",
                schema: @"HIS",
                table: @"BillingAccount",
                column: @"CashId");

            // Restrict makes SQL Server reject deleting a Cash row while any BillingAccount row
            // still points to it through CashId. A newly added constraint is checked against
            // existing rows by default, so this fails if a non-null CashId has no matching
            // Cash.Id. With BillingId dropped above, the enforced link now runs only from
            // BillingAccount to Cash.
            migrationBuilder.AddForeignKey(
                name: @"FK_BillingAccount_Cash_CashId",
                schema: @"HIS",
                table: @"BillingAccount",
                column: @"CashId",
                principalSchema: @"HIS",
                principalTable: @"Cash",
                principalColumn: @"Id",
                onDelete: Microsoft.EntityFrameworkCore.Migrations.ReferentialAction.Restrict);
        }
    }
}
