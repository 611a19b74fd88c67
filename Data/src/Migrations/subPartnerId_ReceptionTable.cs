/*
 * Moves the schema for the portal database context forward and back. Up moves the
 * IhioPartnerItemId column from Locations to HIS.LocationsDoctors, renames
 * AppUsers.ParentLocationID to ParentLocationId and makes it an indexed foreign key to Locations,
 * and re-creates the two LocationRoles foreign keys. Up then replaces the ReceptionTable view and
 * the rpt_Hr_OnWork and rpt_Hr_Gaurantee procedures with raw SQL. Down undoes the column, index
 * and key changes but leaves the view and procedures as Up wrote them. Steps run in the order
 * written, so each key is dropped before it is re-created under the same name.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231216134651_subPartnerId_ReceptionTable")]
    public partial class subPartnerId_ReceptionTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Both LocationRoles keys are dropped here and re-created further down with no
            // onDelete argument, so they come back with EF Core's default referential action; Down
            // re-creates them with Restrict.
            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_AppRoles_RoleID",
                schema: "UIS",
                table: "LocationRoles");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles");

            // Dropping the column discards its values, and nothing copies them into the new
            // LocationsDoctors column. No schema is given, so the provider's default schema is
            // used.
            migrationBuilder.DropColumn(
                name: "IhioPartnerItemId",
                table: "Locations");

            // The rename must come before the index and foreign key below, which refer to the new
            // column name.
            migrationBuilder.RenameColumn(
                name: "ParentLocationID",
                schema: "UIS",
                table: "AppUsers",
                newName: "ParentLocationId");

            migrationBuilder.AddColumn<string>(
                name: "IhioPartnerItemId",
                schema: "HIS",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_AppUsers_ParentLocationId",
                schema: "UIS",
                table: "AppUsers",
                column: "ParentLocationId");

            // Restrict blocks deleting a Location while any AppUsers row points to it through
            // ParentLocationId.
            migrationBuilder.AddForeignKey(
                name: "FK_AppUsers_Locations_ParentLocationId",
                schema: "UIS",
                table: "AppUsers",
                column: "ParentLocationId",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_AppRoles_RoleID",
                schema: "UIS",
                table: "LocationRoles",
                column: "RoleID",
                principalSchema: "UIS",
                principalTable: "AppRoles",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id");
            
            
            
            
            
            // Builds one row per admission. The inner joins drop admissions that lack a doctor,
            // patient, inserting user, provider or either insurer, while the left joins only leave
            // UpdatedByUser and Provider2 null. A national code of ten zeros switches FullName to
            // UnknownPatientName. Each ISNULL subquery yields 0 when no rows match. For example,
            // billing rows of type 0 with 100 and 50 and one of type 1 with 30 give PaidAmounts
            // 150, RefundAmounts 30 and DiscountAmounts 0. PayAmounts counts only active service
            // events.
            migrationBuilder.Sql(@"CREATE OR ALTER VIEW [dbo].[ReceptionTable]
AS
SELECT 0 AS Row, a.Id, auI.LastName AS InsertedByUser, auU.LastName AS UpdatedByUser, dbo.ToShamsiFull(a.DateIn, 1) AS PersianDateIn, dbo.ToShamsi(a.VisitDate) AS PersianVisitDate, 
 CASE p.NationalCode WHEN '0000000000' THEN a.UnknownPatientName ELSE p.LastName + ' - ' + P.FirstName END AS FullName, p.NationalCode, d.LastName AS DoctorName, a.PatientID, pr1.LastName AS Provider1, 
 ISNULL
 ((SELECT SUM(PayAmount) AS Expr1
 FROM HIS.ServiceEvent AS se
 WHERE se.IsActive = 1  and (AdmissionID = a.Id)), 0) AS PayAmounts, ISNULL
 ((SELECT SUM(Amount) AS Expr1
 FROM HIS.BillingAccount AS ba
 WHERE (AdmissionId = a.Id) AND (CashOperationType = 0)), 0) AS PaidAmounts, ISNULL
 ((SELECT SUM(Amount) AS Expr1
 FROM HIS.BillingAccount AS ba
 WHERE (AdmissionId = a.Id) AND (CashOperationType = 1)), 0) AS RefundAmounts, ISNULL
 ((SELECT SUM(Amount) AS Expr1
 FROM HIS.BillingAccount AS ba
 WHERE (AdmissionId = a.Id) AND (CashOperationType = 2)), 0) AS DiscountAmounts,
 (SELECT ReasonName
 FROM HIS.AdmissionReason AS ar
 WHERE (Id = a.AdmissionReasonID)) AS ReasonName,
 (SELECT CancelReaseonName
 FROM HIS.AdmissionCancelReason AS acr
 WHERE (Id = a.CancelReasonID)) AS CancelReasonName, a.IsActive, a.AccountStatusType, a.InsertDate, pr2.LastName AS Provider2, p.FirstName, p.LastName, a.DateIn, a.ProviderID2, a.UnknownPatientName, 
 a.VisitFamilyType, a.LocationID, dbo.ToShamsiFull(a.DateOut, 1) AS PersianDateOut, i.InsurerName AS InsurerName1, i2.InsurerName AS InsurerName2, a.InsertedBy, a.UpdatedBy, ISNULL(a.PrintRates, 0) AS PrintRates ,  ISNULL(a.IsComplete, 0) AS IsCompleteAdmission 
FROM HIS.Admission AS a INNER JOIN
 HIS.Doctors AS d ON a.DoctorID = d.Id INNER JOIN
 HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN
 UIS.AppUsers AS auI ON a.InsertedBy = auI.Id INNER JOIN
 UIS.AppUsers AS pr1 ON a.ProviderID = pr1.Id INNER JOIN
 HIS.Insurer AS i ON a.InsurerID = i.Id INNER JOIN
 HIS.Insurer AS i2 ON a.InsurerID2 = i2.Id LEFT OUTER JOIN
 UIS.AppUsers AS auU ON a.UpdatedBy = auU.Id LEFT OUTER JOIN
 UIS.AppUsers AS pr2 ON a.ProviderID2 = pr2.Id
GO");
            // Returns the HR request with id @id joined to its user and location, and gives no row
            // if either join finds nothing. Gender 1 maps to the first label, and any other value,
            // null included, maps to the second. The false argument keeps the statement inside the
            // migration transaction.
            migrationBuilder.Sql(@"CREATE OR ALTER   PROCEDURE [dbo].[rpt_Hr_OnWork]
	@id int
AS
BEGIN
	SELECT au.FirstName + ' ' + au.LastName FullName  , dbo.Num_ToWords(HR.Amount) AS StringAmount , HR.Amount ,
	CASE au.Gender WHEN 1 THEN 'مرد' 
	ELSE 'زند' END GenderTypeName

	,HR.PayRollFullName , HR.PayRollNationalCode --, au.Description
	,au.NationalCode , au.FatherName
	,hr.Description
	, HR.Title
	,L.TechnicalManagerLastName
	FROM HR.HrRequest HR INNER JOIN 
	UIS.AppUsers au ON HR.UserId = au.Id
	INNER JOIN Locations l ON HR.LocationId = l.Id
	
	
	WHERE HR.Id = @id
END
",false);
            
            
            
            
            
            // Has the same shape as rpt_Hr_OnWork, but returns the user's Description instead of
            // the request's Description and Title.
            migrationBuilder.Sql(@"CREATE OR ALTER   PROCEDURE [dbo].[rpt_Hr_Gaurantee]
	@id int
AS
BEGIN
	SELECT au.FirstName + ' ' + au.LastName FullName  , dbo.Num_ToWords(HR.Amount) AS StringAmount , HR.Amount ,
	CASE au.Gender WHEN 1 THEN 'مرد'
	ELSE 'زند' END GenderTypeName

	,HR.PayRollFullName , HR.PayRollNationalCode , au.Description
	,au.NationalCode , au.FatherName

	,L.TechnicalManagerLastName
	FROM HR.HrRequest HR INNER JOIN 
	UIS.AppUsers au ON HR.UserId = au.Id
	INNER JOIN Locations l ON HR.LocationId = l.Id
	
	
	WHERE HR.Id = @id
END",false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The new AppUsers key and its index are removed first, before the column they use is
            // renamed back.
            migrationBuilder.DropForeignKey(
                name: "FK_AppUsers_Locations_ParentLocationId",
                schema: "UIS",
                table: "AppUsers");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_AppRoles_RoleID",
                schema: "UIS",
                table: "LocationRoles");

            migrationBuilder.DropForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles");

            migrationBuilder.DropIndex(
                name: "IX_AppUsers_ParentLocationId",
                schema: "UIS",
                table: "AppUsers");

            migrationBuilder.DropColumn(
                name: "IhioPartnerItemId",
                schema: "HIS",
                table: "LocationsDoctors");

            migrationBuilder.RenameColumn(
                name: "ParentLocationId",
                schema: "UIS",
                table: "AppUsers",
                newName: "ParentLocationID");

            // Re-added as a nullable column with no data, since Up dropped the values.
            migrationBuilder.AddColumn<string>(
                name: "IhioPartnerItemId",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            // Both keys are re-created with Restrict, so deleting a referenced role or location
            // fails while LocationRoles rows still point to it.
            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_AppRoles_RoleID",
                schema: "UIS",
                table: "LocationRoles",
                column: "RoleID",
                principalSchema: "UIS",
                principalTable: "AppRoles",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_LocationRoles_Locations_LocationID",
                schema: "UIS",
                table: "LocationRoles",
                column: "LocationID",
                principalTable: "Locations",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
