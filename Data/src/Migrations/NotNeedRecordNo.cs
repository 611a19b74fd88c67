/*
 * Extends the database schema with three nullable columns: a bit flag on Locations in the default
 * schema and two time columns on HIS.AdmissionInfo. Down drops exactly those three columns again.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace Data.Migrations
{
    public partial class NotNeedRecordNo : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing Locations rows get NULL and need no default
            // value.
            migrationBuilder.AddColumn<bool>(
                name: "NotNeedRecordNo",
                table: "Locations",
                type: "bit",
                nullable: true);

            // TimeSpan maps to SQL Server time. The HIS schema must be named here and again in
            // Down, or the default schema's table is targeted.
            migrationBuilder.AddColumn<TimeSpan>(
                name: "InfoEndTime",
                table: "AdmissionInfo",
                type: "time",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<TimeSpan>(
                name: "InfoStartTime",
                table: "AdmissionInfo",
                type: "time",
                schema: "HIS",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them.
            migrationBuilder.DropColumn(
                name: "NotNeedRecordNo",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "InfoEndTime",
                table: "AdmissionInfo",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InfoStartTime",
                table: "AdmissionInfo",
                schema: "HIS");
        }
    }
}
