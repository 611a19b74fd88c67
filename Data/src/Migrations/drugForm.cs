/*
 * Adds a non-nullable integer DrugForm column to HIS.MasterService. It then uses raw SQL to create
 * or replace a view over admissions and their service events, two procedures that insert
 * admissions and service events, a drug-quantity report procedure, a scalar function that flattens
 * an admission's drug services into one string, and a per-admission drug report built on that
 * function. Every object uses CREATE OR ALTER, so running Up again replaces the definitions rather
 * than failing. The function is created before rpt_MatabDrugList, which calls it. Down reverses
 * only the column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class drugForm : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 0 is what fills it on every
            // MasterService row that already exists when the migration runs.
            migrationBuilder.AddColumn<int>(
                name: "DrugForm",
                schema: "HIS",
                table: "MasterService",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // The GO lines split this into separate batches, because CREATE OR ALTER VIEW must be
            // the only statement in its batch; the EF Core SQL Server provider sends each
            // GO-separated piece on its own. The inner join returns one row per service event and
            // drops admissions that have none. Service-event columns that share a name with an
            // admission column are aliased with an Se prefix, and the view also exposes the drug
            // fields DrugDosageTypeId and DrugOrder.
            migrationBuilder.Sql(@"GO
SET ANSI_NULLS ON
GO

SET QUOTED_IDENTIFIER ON
GO

CREATE OR ALTER VIEW [dbo].[AdmissionWithServiceEvent]
AS
SELECT        a.AdmissionType, a.DateIn, a.VisitDate, a.AdmissionStatus, a.DoctorID, a.PatientID, a.LocationID, a.InsurerID, a.InsurerID2, a.InsertDate, a.UpdateDate, a.IsActive, a.AdmissionReasonID, a.ProviderID, a.CancelReasonID, 
                         a.DischargeType, a.AccountStatusType, a.InsertedBy, a.UpdatedBy, a.InitialBiography, se.AdmissionID AS SeAdmissionID, se.MasterServiceId, se.Qty, se.TotalAmount, se.PayAmount, se.Amount, se.Insurer1Percent, 
                         se.InsertDate AS SeInsertDate, se.UpdateDate AS SeUpdateDate, se.IsActive AS SeIsActive, se.DrugDosageTypeId, se.DrugOrder
FROM            HIS.Admission AS a INNER JOIN
                         HIS.ServiceEvent AS se ON a.Id = se.AdmissionID
GO");

            // Callers supply only identity, doctor, patient, location, reason and audit values;
            // the rest are fixed. AdmissionType is 1, AdmissionStatus is 0, both InsurerID and
            // InsurerID2 are 1, IsActive is 1, DischargeType is 2 and AccountStatusType is 0.
            // @DateIn fills DateIn, VisitDate and InsertDate alike. The procedure returns neither
            // the new Id nor a result set. Passing false keeps the statement inside the migration
            // transaction.
            migrationBuilder.Sql(@"CREATE OR ALTER PROCEDURE SP_InsertAdmission 
@DateIn DATETIME,
@locationId INT,
@doctorId INT,
@patientId INT,
@initialBiography NVARCHAR(MAX),
@insertedBy NVARCHAR(MAX),
@dmissionReasonID INT,
@updatedBy NVARCHAR(MAX) = NULL ,
@updateDate NVARCHAR(MAX) = NULL ,
@ProviderID NVARCHAR(MAX) = NULL ,
@CancelReasonID INT = NULL	
AS 
BEGIN



INSERT INTO [HIS].[Admission]
           ([AdmissionType] ,[DateIn] ,[VisitDate] ,[AdmissionStatus] ,[DoctorID] ,[PatientID]
           ,[LocationID] ,[InsurerID] ,[InsurerID2] ,[InsertDate] ,[UpdateDate]
           ,[IsActive]
           ,[AdmissionReasonID] ,[ProviderID] ,[CancelReasonID] ,[DischargeType],[AccountStatusType] 
		   ,[InsertedBy] ,[UpdatedBy]
           ,[InitialBiography])
     VALUES(
		1, @DateIn , @DateIn, 0 , @doctorId , @patientId, @locationId
		, 1 , 1 ,@DateIn , @updateDate, 1 
		, @dmissionReasonID , @ProviderID , @CancelReasonID , 2 , 0 
		, @insertedBy , @updatedBy
		, @initialBiography)
END", false);

            // TotalAmount, PayAmount, Amount and Insurer1Percent are always inserted as 0, so this
            // procedure computes no price or insurer share. Qty keeps two decimal places. The drug
            // dosage type and the doctor's order default to NULL for non-drug services.
            migrationBuilder.Sql(@"CREATE OR ALTER PROCEDURE SP_InsertServiceEvent
@admissionId BIGINT,
@MasterServiceId BIGINT,
@qty DECIMAL(18,2),
@insertDate DATETIME,
@updateDate DATETIME,
@isActive BIT,
@drugDosageTypeId INT = NULL ,
@drugOrder NVARCHAR(MAX) = NULL 
AS 
BEGIN



INSERT INTO [HIS].ServiceEvent
           (
		   AdmissionID , MasterServiceId , Qty ,TotalAmount , PayAmount , Amount , Insurer1Percent
		   ,[InsertDate]  ,[UpdateDate] , IsActive
		   , DrugDosageTypeId -- دوز دارویی
		   , DrugOrder -- دستور پزشک
		   )
     VALUES(
		   @admissionId , @MasterServiceId , @qty , 0 , 0 , 0 , 0
		   , @insertDate , @updateDate , @isActive , @drugDosageTypeId , @drugOrder
		  )
END", false);

            // Sums Qty per service name and location for drug services between the two InsertDate
            // bounds, both inclusive. Text bounds are converted implicitly, so a date-only @toDate
            // means midnight at the start of that day. A NULL @toDate becomes the current time.
            // The Persian date parameters are only echoed back as output columns. @DoctorIds and
            // @userId are comma-separated lists, matched against DoctorID and InsertedBy; NULL skips
            // that filter.
            migrationBuilder.Sql(@"CREATE OR ALTER PROCEDURE rpt_GetDrugList
@locationId int,
@fromDate NVARCHAR(MAX),
@toDate NVARCHAR(MAX),
@PersianfromDate NVARCHAR(MAX),
@PersiantoDate NVARCHAR(MAX),
@userId NVARCHAR(MAX) = NULL,
@DoctorIds NVARCHAR(MAX) = NULL 

AS 
BEGIN
	
	IF(@toDate IS NULL )
		SET @toDate = GETDATE();

	SELECT @PersianfromDate [از] , @PersiantoDate [تا] , L.LocationName [مرکز] ,ms.ServiceName [نام کالا], SUM(qty) [تعداد] FROM HIS.ServiceEvent se
		INNER JOIN HIS.Admission a ON se.AdmissionID = a.Id
		INNER JOIN Locations l ON a.LocationID = l.Id
		INNER JOIN HIS.MasterService ms ON se.MasterServiceId = ms.Id
		INNER JOIN HIS.MasterServiceGroupCategory msgc ON ms.GroupCategoryId = msgc.Id

		WHERE ms.IsDrug = 1
		AND a.LocationID = @locationId
		AND se.InsertDate >=  @fromDate
		AND se.InsertDate <= @toDate

		AND (@DoctorIds IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))

		AND (@userId IS NULL OR a.InsertedBy IN (SELECT value	FROM STRING_SPLIT(@userId, ',')))

		GROUP BY ms.ServiceName , l.LocationName
	
END", false);

            // A cursor walks the admission's active service events whose group category has
            // IsDrugGroup = 1. Note that rpt_GetDrugList filters on MasterService.IsDrug instead.
            // Each event becomes "ServiceName  :  qty", with Qty cast to int, which drops the
            // fraction. The pieces are joined with "  , ", and the empty-string check avoids a
            // leading separator. For example, A with 2.00 and B with 1.50 gives "A  :  2  , B  :
            // 1". With no ORDER BY the order of pieces is not fixed, and an admission with no
            // matching events returns an empty string.
            migrationBuilder.Sql(@"
GO
SET ANSI_NULLS ON
GO

SET QUOTED_IDENTIFIER ON
GO

CREATE OR ALTER FUNCTION [dbo].[GetPatientDrugServiceByAdmissionId]
(
	@admissionId BIGINT --= 83495
)

RETURNS NVARCHAR(MAX)
as
BEGIN

DECLARE @services NVARCHAR(MAX)=''
DECLARE @temp NVARCHAR(MAX)
         
         DECLARE patientService CURSOR 
		 --FAST_FORWARD READ_ONLY LOCAL 
		 FOR
         	SELECT ms.ServiceName  
			+ '  :  ' + CAST(  cast(se.Qty AS int) AS NVARCHAR(MAX)) 
			FROM HIS.ServiceEvent se 
					INNER JOIN HIS.MasterService ms ON se.MasterServiceId = ms.Id
					INNER JOIN HIS.MasterServiceGroupCategory msgc ON ms.GroupCategoryId = msgc.Id 

					WHERE se.AdmissionId = @admissionId
					AND se.IsActive = 1
					AND msgc.IsDrugGroup = 1

         OPEN patientService
         
         FETCH NEXT FROM patientService 
		 INTO @temp
         
         WHILE @@FETCH_STATUS = 0 BEGIN
         
			IF(@services = '')
				SET @services = @temp
			
			ELSE
				SET @services = @services + '  , ' + @temp
         
         	FETCH NEXT FROM patientService 
			INTO @temp
         
         END
         
         CLOSE patientService
         DEALLOCATE patientService

		 RETURN @services

END
GO
");

            // The report returns one summary row for a single admission, and only when both the
            // admission and at least one of its service events are active. It also needs matching
            // rows in both insurers, Patient, Doctors and AppUsers, because every join is an inner
            // join. The join yields one row per event, but every grouped column depends only on
            // the admission, so GROUP BY collapses them to one row. ServiceName comes from
            // GetPatientDrugServiceByAdmissionId, so an admission whose active events are all
            // non-drug still returns a row, with an empty drug list. A NationalCode of ten zeros
            // switches the name to UnknownPatientName. Doctor titles are chosen by Gender = 1
            // versus any other value. LocationName is grouped on but not selected.
            migrationBuilder.Sql(@"GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
CREATE OR ALTER PROCEDURE [dbo].rpt_MatabDrugList

@AdmissionId BIGINT  --f16


AS 
BEGIN


SELECT  
--m.PayAmount - m.PaidAmount - m.DiscountAmount  - m.RefundAmount  AS Mandeh ,  
*  FROM (


		   SELECT        FullName, NationalCode, PersianDateIn, PVisitDate,  AdmissionId , 
			--SUM(TotalAmount) AS TotalAmount,
			--SUM(PayAmount) AS PayAmount, 
			--SUM(PatientAmount) AS PatientAmount,
			--SUM(Insurer1ShareAmount) AS Insurer1ShareAmount,
			--SUM(Insurer2ShareAmount) AS Insurer2ShareAmount,
		
		 --  InsurerName, InsurerName2,
		   
		   X.ServiceName ,  X.AdmitUser
						 --,X.FamilyRelationName
						 --, X.LocationName , Isargar
						 
						 
						 , X.ParentDisplayLocationName , X.DoctorName

	--,ISNULL ( (SELECT SUM(Amount) FROM HIS.BillingAccount ba WHERE ba.CashOperationType = 0 and ba.AdmissionId = X.AdmissionId) , 0)  AS PaidAmount
	--,ISNULL( (SELECT SUM(Amount) FROM HIS.BillingAccount ba WHERE ba.CashOperationType = 1 AND ba.AdmissionId = X.AdmissionId) ,0) AS RefundAmount
	--,ISNULL( (SELECT SUM(Amount) FROM HIS.BillingAccount ba WHERE ba.CashOperationType = 2 AND ba.AdmissionId = X.AdmissionId),0) AS DiscountAmount
	--, ISNULL(X.PrintRates ,1) PrintRates
	--,(SELECT        l1.Image FROM dbo.Locations AS l INNER JOIN dbo.Locations AS l1 ON l.ParentLocationID = l1.Id WHERE (l.Id = LocationID)) AS IMAGE
	--,TurnNo
	--,(SELECT au.FirstName + ' ' + au.LastName FROM UIS.AppUsers au WHERE Id = X.ProviderID) AS ProviderName1
FROM            (


SELECT        TOP (100) PERCENT CASE p.NationalCode WHEN '0000000000' THEN ' *** ' + a.UnknownPatientName ELSE p.FirstName + ' ' + p.LastName END AS FullName, p.NationalCode + 'ـ' NationalCode , dbo.ToShamsiFull(a.DateIn,1) 
                                                    + 'ـ' AS PersianDateIn, dbo.ToShamsi(a.VisitDate)+ 'ـ' AS PVisitDate, a.Id AS AdmissionId
					
											
											--, se.TotalAmount, se.PayAmount
											--, se.PatientAmount 
											--, ISNULL(se.Insurer2ShareAmount,0) Insurer2ShareAmount
											--, ISNULL( se.Insurer1ShareAmount,0)Insurer1ShareAmount
											--, i1.InsurerName, i2.InsurerName AS InsurerName2
											--, ISNULL(a.TurnNo,0) TurnNo
											, dbo.[GetPatientDrugServiceByAdmissionId](a.Id) AS ServiceName
											
				--, CASE p.IsIsargar WHEN 1 THEN  'ایثارگر' ELSE '' END AS Isargar

				--,(SELECT        RelationName FROM HIS.FamillyRelation AS fr WHERE (p.FamillyRelationId = Id)) AS FamilyRelationName
				
				,(SELECT        LocationName FROM dbo.Locations WHERE (Id = a.LocationID)) AS LocationName
				,(SELECT        l1.LocationDisplayName FROM dbo.Locations AS l INNER JOIN dbo.Locations AS l1 ON l.ParentLocationID = l1.Id WHERE (l.Id = a.LocationID)) AS ParentDisplayLocationName
				
				
				,CASE d .Gender WHEN 1 THEN ' آقای دکتر ' + d .LastName ELSE ' خانم دکتر ' + d .LastName END AS DoctorName

				, au.LastName AS AdmitUser

				--, a.PrintRates , a.LocationID , a.ProviderID

                           FROM            HIS.ServiceEvent AS se INNER JOIN
                                                    HIS.Admission AS a ON se.AdmissionID = a.Id INNER JOIN
                                                    HIS.Insurer AS i1 ON a.InsurerID = i1.Id INNER JOIN
                                                    HIS.Insurer AS i2 ON a.InsurerID2 = i2.Id INNER JOIN
                                                    HIS.Patient AS p ON a.PatientID = p.Id INNER JOIN 
													HIS.Doctors d ON a.DoctorID = d.Id INNER JOIN
													UIS.AppUsers au ON a.InsertedBy = au.Id  


                           WHERE        (se.IsActive = 1) AND (a.IsActive = 1) AND (a.Id = @AdmissionId)

		   
		   
		   ) AS X

GROUP BY FullName, NationalCode, PersianDateIn, PVisitDate,
--InsurerName, InsurerName2, 
X.ServiceName , X.LocationName , X.ParentDisplayLocationName 
--, X.FamilyRelationName,X.Isargar
,X.DoctorName , X.AdmitUser , X.AdmissionId 
--, X.PrintRates , X.LocationID , X.ProviderID
--, X.TurnNo


)m

END
");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only the column is dropped. The view, procedures and function that Up created or
            // altered stay as they are after rollback.
            migrationBuilder.DropColumn(
                name: "DrugForm",
                schema: "HIS",
                table: "MasterService");
        }
    }
}
