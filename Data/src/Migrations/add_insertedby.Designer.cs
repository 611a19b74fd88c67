#nullable disable

using System;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Data.Migrations
{
    public partial class add_insertedby : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AppUsers_InsertedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_Admission_AppUsers_UpdatedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropForeignKey(
                name: "FK_Cash_AppUsers_InsertedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropForeignKey(
                name: "FK_Cash_AppUsers_UpdatedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropForeignKey(
                name: "FK_CashPaymentDetails_Admission_AdmissionId",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropForeignKey(
                name: "FK_Patient_FamillyRelation_FamillyRelationId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_Patient_FamillyRelationId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropIndex(
                name: "IX_CashPaymentDetails_AdmissionId",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropIndex(
                name: "IX_Cash_InsertedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropIndex(
                name: "IX_Cash_UpdatedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropIndex(
                name: "IX_Admission_InsertedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropIndex(
                name: "IX_Admission_UpdatedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingRkQuotaDetail");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingRkQuotaDetail");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingRKLots");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingRKLots");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingRKLotEvent");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingRKLotEvent");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingReception");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingReception");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingQuota");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingQuota");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "TurnRatingCancellationReason");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "TurnRatingCancellationReason");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "SurgeryHistory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "SicknessType");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "SicknessType");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "Shops");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "Shops");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "ServiceEvent");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "RVUVersions");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "RVUVersions");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "RVUServices");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "RVUServices");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "PatientRecords");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "PatientRecords");

            migrationBuilder.DropColumn(
                name: "FamillyRelationId",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Patient");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "News",
                table: "NewsTag");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "News",
                table: "NewsTag");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "News",
                table: "NewsCategory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "News",
                table: "NewsCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "News",
                table: "News");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "News",
                table: "News");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "MasterServiceSubCategory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "MasterServiceSubCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "MasterServiceInsuranceContract");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "MasterServiceGroupCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "MasterService");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "LocationsType");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "LocationsType");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "LocationReports");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "LocationReports");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Dashboard",
                table: "LocationDashbordSP");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Dashboard",
                table: "LocationDashbordSP");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "LocationActivityType");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "LocationActivityType");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "LocalApplications");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "LocalApplications");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "JanbazOffice");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "JanbazOffice");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "InsurersLocations");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "InsurersLocations");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "InsurerHistoryDetail");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "InsurerHistory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Insurer");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "InsuranceGroup");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "InsuranceGroup");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Dashboard",
                table: "InsuranceDemand");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Dashboard",
                table: "InsuranceDemand");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "InsuranceBoxs");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "InsuranceBoxs");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "GoodsUnit");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "GoodsUnit");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "GoodsType");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "GoodsType");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "GoodsCategory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "GoodsCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "Goods");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "FinancialYears");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "FinancialYears");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Doctors");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "DiseaseHistory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Dashboard",
                table: "Deposit");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Dashboard",
                table: "Deposit");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Dashboard",
                table: "DashboardReportCategory");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Dashboard",
                table: "DashboardReportCategory");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "News",
                table: "Comment");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "News",
                table: "Comment");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "CollectPatients");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "CollectPatients");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "CashPaymentDevice");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "CashPaymentDevice");

            migrationBuilder.DropColumn(
                name: "AccountType",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "AdmissionId",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "AffectiveAmount",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "Amount",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "CardHashNumber",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "CardMaskNumber",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "CreateBy",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "NationalCode",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "PosAppVersion",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "CashPaymentDetails");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "CashDiscountType");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "CashDiscountType");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "CashDiscount");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "CashDiscount");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Cash");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "News",
                table: "Bookmark");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "News",
                table: "Bookmark");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "BillingAccount");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Bank");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Bank");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "AssetsDocumentsDetails");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "AssetsDocumentsDetails");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "Assets",
                table: "AssetsDocuments");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "Assets",
                table: "AssetsDocuments");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "AppChangeLog");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "AppChangeLog");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "AmputationLevel");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "AmputationLevel");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "AdmissionReason");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "AdmissionReason");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "AdmissionInformations");

            migrationBuilder.DropColumn(
                name: "PlaceOfServices",
                schema: "HIS",
                table: "AdmissionInformations");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "AdmissionInformations");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "AdmissionInfo");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "AdmissionCancelReason");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "AdmissionCancelReason");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HIS",
                table: "Admission");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                schema: "HR",
                table: "ActivateFishSalary");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                schema: "HR",
                table: "ActivateFishSalary");

            migrationBuilder.RenameColumn(
                name: "TransactionType",
                schema: "HIS",
                table: "CashPaymentDetails",
                newName: "RefrenceData");

            migrationBuilder.RenameColumn(
                name: "StateDescription",
                schema: "HIS",
                table: "CashPaymentDetails",
                newName: "PurchaseId");

            migrationBuilder.RenameColumn(
                name: "ResponseDescription",
                schema: "HIS",
                table: "CashPaymentDetails",
                newName: "PayId");

            migrationBuilder.RenameColumn(
                name: "ResponseCode",
                schema: "HIS",
                table: "CashPaymentDetails",
                newName: "HashData");

            migrationBuilder.RenameColumn(
                name: "PosProtocolVersion",
                schema: "HIS",
                table: "CashPaymentDetails",
                newName: "BillId");

            migrationBuilder.AlterColumn<string>(
                name: "State",
                schema: "HIS",
                table: "CashPaymentDetails",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int");

            migrationBuilder.AlterColumn<string>(
                name: "CreateOn",
                schema: "HIS",
                table: "CashPaymentDetails",
                type: "nvarchar(max)",
                nullable: false,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            migrationBuilder.CreateIndex(
                name: "IX_Patient_RelationId",
                schema: "HIS",
                table: "Patient",
                column: "RelationId");

            migrationBuilder.AddForeignKey(
                name: "FK_Patient_FamillyRelation_RelationId",
                schema: "HIS",
                table: "Patient",
                column: "RelationId",
                principalSchema: "HIS",
                principalTable: "FamillyRelation",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
