/*
 * An Entity Framework Core migration against PortalDbContext. Up installs or replaces a home-care
 * patient report procedure, lets patient FatherName and BirthDate be NULL, and adds Ihio user name
 * and password columns to HIS.Doctors and UIS.AppUsers. Down drops those four columns and makes
 * the two patient columns required again.
 */
using System;
using Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231017135940_rmv_birthdate_fathername_mandatory")]
    public partial class rmv_birthdate_fathername_mandatory : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
			// CREATE OR ALTER lets this run whether or not the procedure already exists. Of its
			// many parameters, only @DoctorIds and @LocationIds filter rows. Each is a
			// comma-separated list split with STRING_SPLIT, and NULL means no filter: @DoctorIds =
			// '3,7' keeps admissions with DoctorID 3 or 7. The inner join on FamillyRelation drops
			// patients with no matching relation row. The outer query groups by patient, doctor
			// and office fields, keeps the MAX Shamsi visit date per group, and sorts by it
			// descending.
			migrationBuilder.Sql(@"CREATE OR ALTER     PROCEDURE [dbo].[rpt_GetAllPatientsOfDoctorsHomeCare]
-- لیست بیماران یک پزشک را برمیگرداند
-- برای فرم DoctorPatientList ایجاد شده است
-- مخصوص درمان در منزل ولی برای همه جا قابل تعمیم است

--@doctorId BIGINT,  --f1
--@locationId INT, --f2
--@nationalCode NVARCHAR(12) --f3


@FromDate NVARCHAR(MAX)  --f1
,@ToDate NVARCHAR(MAX) --f2
,@PStartDate NVARCHAR(MAX) --f3
,@PEndDate NVARCHAR(MAX) --f4
,@PrintByUser NVARCHAR(MAX) --f5
,@LocationIds NVARCHAR(MAX)  --f6

,@AccountStatusType INT = NULL --f7

,@Insurer1Ids NVARCHAR(MAX) = NULL --f8
,@Insurer2Ids NVARCHAR(MAX) = NULL --f9

,@OfficeId NVARCHAR(MAX) = NULL --f10

,@DoctorIds NVARCHAR(MAX) = NULL --f11

,@ProviderIds NVARCHAR(MAX) = NULL --f2
,@ProviderIds2 NVARCHAR(MAX) = NULL --f13

,@GroupIds NVARCHAR(10)= NULL--f14
,@SubIds NVARCHAR(10) = null--f15

,@UserIds NVARCHAR(MAX)= NULL --f16


,@F17 NVARCHAR(MAX)=NULL 
,@F18 NVARCHAR(MAX)=NULL
,@F19 NVARCHAR(MAX)=NULL
,@F20 NVARCHAR(MAX)=NULL

,@F21 NVARCHAR(MAX)=NULL
,@F22 NVARCHAR(MAX)=NULL
,@F23 NVARCHAR(MAX)=NULL
,@F24 NVARCHAR(MAX)=NULL
,@F25 NVARCHAR(MAX)=NULL
,@F26 NVARCHAR(MAX)=NULL
,@F27 NVARCHAR(MAX)=NULL
,@F28 NVARCHAR(MAX)=NULL
,@F29 NVARCHAR(MAX)=NULL
,@F30 NVARCHAR(MAX)=NULL
AS 
BEGIN
	SELECT DISTINCT x.FirstName , x.LastName , x.DoctorName , x.RegisterationNo , MAX(x.PersianVisitDate) PVisitDate ,x.NationalCode , x.PatientDescription VisitFamilyTypeName , x.RelationName FamilyRelationName, x.Address PatientAddress, x.PhoneNumber 
	, x.HomeTel , x.JanbazOfficeName , x.JanbazCode
	FROM (

		SELECT   p.FirstName, p.LastName, p.NationalCode, d.FirstName + ' ' +  d.LastName AS DoctorName  , D.RegisterationNo , fr.RelationName , p.HomeTel , p.PhoneNumber
		,p.Address , jo.JanbazOfficeName, p.JanbazCode
		,CASE p.IsDead 
			WHEN 1 THEN 'فوت'
			ELSE ''
		END IsDead
		,dbo.ToShamsi(P.DeathTime) PersianDeathTime
		,dbo.ToShamsi( a.VisitDate) AS PersianVisitDate , P.Description AS PatientDescription
		FROM            HIS.Doctors AS d  WITH (NOLOCK) INNER JOIN   
								 HIS.Admission AS a WITH (NOLOCK) ON d.Id = a.DoctorID 
								 INNER JOIN HIS.Patient AS p WITH (NOLOCK) ON  a.PatientID = p.Id
								 INNER JOIN HIS.FamillyRelation fr ON p.FamillyRelationId = fr.Id
								 LEFT JOIN HIS.AdmissionInformations ai ON a.Id = ai.AdmissionId
								 LEFT JOIN HIS.JanbazOffice jo ON ai.JanbazOfficeId = jo.Id
		WHERE 
				(@DoctorIds IS NULL OR a.DoctorID IN (SELECT value	FROM STRING_SPLIT(@DoctorIds, ',')))
			AND (@LocationIds IS NULL OR a.LocationID IN (SELECT value FROM STRING_SPLIT(@LocationIds, ',')))
			--AND (@nationalCode IS NULL OR p.NationalCode IN (SELECT value	FROM STRING_SPLIT(@nationalcode, ',')))
		)x

	GROUP BY x.FirstName , x.LastName , x.DoctorName , x.RegisterationNo , x.NationalCode ,  x.PatientDescription , x.RelationName , x.Address 
		, x.PhoneNumber , x.HomeTel , x.JanbazOfficeName , x.JanbazCode
	ORDER BY MAX(x.PersianVisitDate) DESC
END
");

			// oldClrType, oldType and oldMaxLength describe the current column so EF can generate
			// the change; only nullability changes here, and the type and length stay
			// nvarchar(50).
			migrationBuilder.AlterColumn<string>(
		     name: "FatherName",
		     table: "Patient",
		     type: "nvarchar(50)",
		     maxLength: 50,
		     schema: "HIS",
		     nullable: true,
		     oldClrType: typeof(string),
		     oldType: "nvarchar(50)",
		     oldMaxLength: 50);

            // Same change for BirthDate: the type stays datetime2 and only the NOT NULL constraint
            // is lifted.
            migrationBuilder.AlterColumn<DateTime>(
                name: "BirthDate",
                table: "Patient",
                type: "datetime2",
                schema: "HIS",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

			//Doctor
			migrationBuilder.AddColumn<string>(
			      name: "IhioPassword",
			      table: "Doctors",
			      type: "nvarchar(max)",
			      schema: "HIS",
			      nullable: true);

			// All four added columns are nullable nvarchar(max), so existing rows need no default
			// value.
			migrationBuilder.AddColumn<string>(
				name: "IhioUserName",
				table: "Doctors",
				type: "nvarchar(max)",
				schema: "HIS",
				nullable: true);


			// The same pair of columns goes on UIS.AppUsers, in a different schema from Doctors.
			migrationBuilder.AddColumn<string>(
			name: "IhioPassword",
			table: "AppUsers",
			type: "nvarchar(max)",
			schema: "UIS",
			nullable: true);

			// This is the last step of Up. Each AddColumn here is matched by a DropColumn in Down.
			migrationBuilder.AddColumn<string>(
				name: "IhioUserName",
				table: "AppUsers",
				type: "nvarchar(max)",
				schema: "UIS",
				nullable: true);
		}

		/// <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			// Down drops the added columns first, which deletes any stored Ihio values.
			migrationBuilder.DropColumn(
				name: "IhioPassword",
				table: "Doctors",
				schema: "HIS");

			// This drops the doctor user name column added in Up.
			migrationBuilder.DropColumn(
				name: "IhioUserName",
				table: "Doctors",
				schema: "HIS");

			// This drops the AppUsers password column.
			migrationBuilder.DropColumn(
				name: "IhioPassword",
				table: "AppUsers",
				schema: "UIS");

			// This drops the AppUsers user name column.
			migrationBuilder.DropColumn(
				name: "IhioUserName",
				table: "AppUsers",
				schema: "UIS");

			// This makes FatherName required again. defaultValue supplies the column default used
			// once NULL is no longer allowed. oldNullable: true records the state that Up left.
			migrationBuilder.AlterColumn<string>(
			   name: "FatherName",
			   table: "Patient",
			   type: "nvarchar(50)",
			   maxLength: 50,
			   schema: "HIS",
			   nullable: false,
			   defaultValue: "",
			   oldClrType: typeof(string),
			   oldType: "nvarchar(50)",
			   oldMaxLength: 50,
			   oldNullable: true);

			// BirthDate goes back to NOT NULL. Its default is DateTime's minimum value, 0001-01-01
			// at midnight, which gives the column a value when none is supplied.
			migrationBuilder.AlterColumn<DateTime>(
				name: "BirthDate",
				table: "Patient",
				type: "datetime2",
				schema: "HIS",
				nullable: false,
				defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
				oldClrType: typeof(DateTime),
				oldType: "datetime2",
				oldNullable: true);
        }
    }
}
