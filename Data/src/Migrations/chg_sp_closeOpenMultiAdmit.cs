/*
 * Applies an Entity Framework Core migration that creates or replaces a SQL Server stored
 * procedure, which bulk-updates admissions in one call. It targets active admissions at a single
 * location whose visit date falls between the two given dates. Each matching row gets the new
 * account status, the insurance comment and the month enum, plus an appended note with the current
 * time and the changer's name. Down does nothing, so rolling back leaves the procedure in place.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations;

/// <inheritdoc />

[DbContext(typeof(PortalDbContext))]
[Migration("20221231140955_chg_sp_closeOpenMultiAdmit")]
public partial class chg_sp_closeOpenMultiAdmit : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Only rows not already in the target status are updated, so a repeated call skips them
        // and does not append the note twice. When @InsurerIds is non-null, rows must have a null
        // InsurerID or one in the comma-split list; for example '3,7' matches 3, 7 or null. The
        // ELSE branch drops the insurer filter entirely. Null @DoctorIds or @UserIds disables
        // those filters, and rows with a null DoctorID always pass the doctor filter. Passing
        // false lets the script run inside the migration transaction.
        migrationBuilder.Sql(@"             CREATE OR ALTER PROCEDURE[dbo].[OpenOrCloseMultipeAdmissionStatus]

                         @FromDate NVARCHAR(MAX) --f1
                        ,@ToDate NVARCHAR(MAX) --f2

                        ,@ChangeStatusBy NVARCHAR(MAX)
                        ,@LocationIds INT

                        , @AccountStatusType INT

                        ,@InsuranceSectionComment NVARCHAR(MAX) = null
                        ,@InsuranceSectionMonthEnum INT

                        , @InsurerIds NVARCHAR(MAX)

                        ,@UserIds NVARCHAR(MAX) = NULL
                        ,@DoctorIds NVARCHAR(MAX) = NULL

                        AS
                        BEGIN


                            IF(@InsurerIds IS NOT NULL)

                                UPDATE HIS.Admission
                                    SET AccountStatusType = @AccountStatusType ,
			                        InsuranceSystemSectionComment = ISNULL(InsuranceSystemSectionComment, '') + ' + Close : ' + CAST(GETDATE() AS VARCHAR(MAX)) + ' By : ' + @ChangeStatusBy ,
			                        InsuranceSectionComment = @InsuranceSectionComment ,
			                        InsuranceSectionMonthEnum = @InsuranceSectionMonthEnum

                                --WHERE Id IN(
                                --SELECT id FROM HIS.Admission a

                                        WHERE LocationID = @LocationIds

                                        AND IsActive = 1

                                        AND AccountStatusType != @AccountStatusType

                                        AND VisitDate >= @FromDate

                                        AND VisitDate <= @ToDate


                                        AND(InsurerID IS NULL OR InsurerID IN(SELECT value    FROM STRING_SPLIT(@InsurerIds, ',')))


                                        AND(@DoctorIds IS NULL OR DoctorID IS NULL OR DoctorID IN(SELECT value  FROM STRING_SPLIT(@DoctorIds, ',')))


                                        AND(@UserIds IS NULL OR InsertedBy IN(SELECT value    FROM STRING_SPLIT(@UserIds, ',')))

                                --)


                            ELSE
                                UPDATE HIS.Admission
                                    SET AccountStatusType = @AccountStatusType ,
			                        InsuranceSystemSectionComment = ISNULL(InsuranceSystemSectionComment, '') + ' + Close : ' + CAST(GETDATE() AS VARCHAR(MAX)) + ' By : ' + @ChangeStatusBy ,
			                        InsuranceSectionComment = @InsuranceSectionComment ,
			                        InsuranceSectionMonthEnum = @InsuranceSectionMonthEnum

                                    --WHERE Id IN(
                                --SELECT id FROM HIS.Admission a

                                        WHERE LocationID = @LocationIds

                                        AND IsActive = 1

                                        AND AccountStatusType != @AccountStatusType

                                        AND VisitDate >= @FromDate

                                        AND VisitDate <= @ToDate
                                    --AND(InsurerID IS NULL OR InsurerID IN(SELECT value  FROM STRING_SPLIT(@InsurerIds, ',')))


                                        AND(@DoctorIds IS NULL OR DoctorID IS NULL OR DoctorID IN(SELECT value  FROM STRING_SPLIT(@DoctorIds, ',')))


                                        AND(@UserIds IS NULL OR InsertedBy IN(SELECT value    FROM STRING_SPLIT(@UserIds, ',')))

                                --)

                        END", false);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {

    }
}
