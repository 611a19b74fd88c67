/*
 * Entity Framework Core migration that adds a required ReportNo column to the HIS.Reports table
 * and, in the same Up step, runs a raw SQL script that alters the stored procedure
 * OpenOrCloseMultipeAdmissionStatus. Both changes are applied together when the migration runs.
 * Down drops that column.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240220051258_reportNo")]
    public partial class reportNo : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so rows already in Reports need a value when it is added;
            // the empty-string default supplies one. Text is limited to 10 characters.
            migrationBuilder.AddColumn<string>(
                name: "ReportNo",
                schema: "HIS",
                table: "Reports",
                type: "nvarchar(10)",
                maxLength: 10,
                nullable: false,
                defaultValue: "");

			// The procedure bulk-sets AccountStatusType on active admissions at one location whose
			// VisitDate falls in the given range and whose status differs from the target. On each
			// matched row it appends a note with the current time and @ChangeStatusBy to
			// InsuranceSystemSectionComment, and it overwrites InsuranceSectionComment and
			// InsuranceSectionMonthEnum. @InsurerIds '0' means any insurer. Otherwise it is a
			// comma-separated list; for example '3,5' keeps insurers 3 and 5 plus admissions with
			// no insurer. A NULL @DoctorIds or @UserIds skips that filter, and admissions with no
			// doctor always pass the doctor filter.
			migrationBuilder.Sql(
			@"
GO
/****** Object:  StoredProcedure [dbo].[OpenOrCloseMultipeAdmissionStatus]    Script Date: 2/21/2024 8:40:22 AM ******/
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
-- =============================================
-- Author:		<Author,,Name>
-- Create date: <Create Date,,>
-- Description:	<Description,,>
-- =============================================
ALTER   PROCEDURE [dbo].[OpenOrCloseMultipeAdmissionStatus]

@FromDate NVARCHAR(MAX) --f1
,@ToDate NVARCHAR(MAX) --f2

,@ChangeStatusBy NVARCHAR(MAX)
,@LocationIds INT

,@AccountStatusType INT 

,@InsuranceSectionComment NVARCHAR(MAX) = null
,@InsuranceSectionMonthEnum INT 

,@InsurerIds NVARCHAR(MAX) 

,@UserIds NVARCHAR(MAX) = NULL
,@DoctorIds NVARCHAR(MAX) = NULL

AS
BEGIN
	
	IF(@InsurerIds='0')
		UPDATE HIS.Admission
			SET AccountStatusType = @AccountStatusType ,
			InsuranceSystemSectionComment = ISNULL(InsuranceSystemSectionComment,'') +  ' + Close : ' + CAST( GETDATE() AS VARCHAR(MAX) ) + ' By : ' + @ChangeStatusBy ,
			InsuranceSectionComment = @InsuranceSectionComment ,
			InsuranceSectionMonthEnum = @InsuranceSectionMonthEnum 

		WHERE Id IN (
				SELECT id FROM HIS.Admission a
				WHERE a.LocationID = @LocationIds
				AND a.IsActive = 1
				AND a.AccountStatusType != @AccountStatusType
				AND a.VisitDate >= @FromDate 
				AND a.VisitDate <= @ToDate
											
				AND (@InsurerIds = '0' OR a.InsurerID IS NULL OR a.InsurerID IN (SELECT value	FROM STRING_SPLIT(@InsurerIds, ',')))

				AND (@DoctorIds IS NULL OR a.DoctorID IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))

				AND (@UserIds IS NULL OR a.InsertedBy IN (SELECT value	FROM STRING_SPLIT(@UserIds, ',')))

		)
	
	ELSE
		UPDATE HIS.Admission
			SET AccountStatusType = @AccountStatusType ,
			InsuranceSystemSectionComment = ISNULL(InsuranceSystemSectionComment,'') +  ' + Close : ' + CAST( GETDATE() AS VARCHAR(MAX) ) + ' By : ' + @ChangeStatusBy ,
			InsuranceSectionComment = @InsuranceSectionComment ,
			InsuranceSectionMonthEnum = @InsuranceSectionMonthEnum 

		WHERE Id IN (
				SELECT id FROM HIS.Admission a
				WHERE a.LocationID = @LocationIds
				AND a.IsActive = 1
				AND a.AccountStatusType != @AccountStatusType
				AND a.VisitDate >= @FromDate 
				AND a.VisitDate <= @ToDate
				
				AND (a.InsurerID IS NULL OR a.InsurerID IN (SELECT value	FROM STRING_SPLIT(@InsurerIds, ',')))

				AND (@DoctorIds IS NULL OR a.DoctorID IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))

				AND (@UserIds IS NULL OR a.InsertedBy IN (SELECT value	FROM STRING_SPLIT(@UserIds, ',')))
		)

END"
			);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every ReportNo value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ReportNo",
                schema: "HIS",
                table: "Reports");
        }
    }
}
