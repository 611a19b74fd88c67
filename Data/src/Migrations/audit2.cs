using System;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class audit2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 because the column is non-nullable; adding it without a
            // default would fail once the table holds rows.
            migrationBuilder.AddColumn<int>(
                name: "LocationId",
                table: "ChangeLogs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ParentLocationId",
                table: "ChangeLogs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // SQL binds AND tighter than OR, so the WHERE has three alternatives: the admission's
            // own rows, or ServiceEvent rows whose new or old values contain "AdmissionId":
            // followed by the key and a non-digit. CREATE OR ALTER replaces an existing procedure instead of
            // failing.
            migrationBuilder.Sql(
                """
                CREATE OR ALTER PROCEDURE [dbo].GetChangeLogsById
                @IdKey VARCHAR(MAX) -- 1

                AS 
                BEGIN

                SELECT cl.CommitValue [تغییرات انجام شده] , dbo.ToShamsiFull(cl.DateTime,1) زمان , au.FirstName + ' ' + au.LastName کاربر
                , cl.PersianTableName [نوع], cl.IdKey شناسه , cl.NewValues [اضافه شده]
                FROM ChangeLogs cl
                INNER JOIN UIS.AppUsers au ON cl.UserId = au.Id
                WHERE cl.TableName = 'Admission'
                AND cl.IdKey = @IdKey

                OR cl.TableName = 'ServiceEvent'
                AND cl.NewValues like '%"AdmissionId":' + @IdKey + '[^0-9]%'


                OR cl.TableName = 'ServiceEvent'
                AND cl.oldValues like '%"AdmissionId":' + @IdKey + '[^0-9]%'

                ORDER BY cl.DateTime desc

                END
                """
                );
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "LocationId",
                table: "ChangeLogs");

            migrationBuilder.DropColumn(
                name: "ParentLocationId",
                table: "ChangeLogs");
        }
    }
}
