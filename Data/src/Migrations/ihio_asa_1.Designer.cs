using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20231115082243_ihio_asa_1")]
    public partial class ihio_asa_1 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IhioPassword",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IhioUserName",
                table: "Doctors",
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "DeleteBy",
                table: "LocationsDoctors",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<DateTime>(
                name: "DeleteDate",
                table: "LocationsDoctors",
                type: "datetime2",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "LocationsDoctors",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidClient",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "GuidController",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "IhioCpartyItemId",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "IhioPassword",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "IhioUserName",
                table: "LocationsDoctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "InsertBy",
                table: "LocationsDoctors",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<DateTime>(
                name: "InsertDate",
                table: "LocationsDoctors",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "InsertIpAddress",
                table: "LocationsDoctors",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "InsertedBy",
                table: "LocationsDoctors",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                table: "LocationsDoctors",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "HIS");

            migrationBuilder.AddColumn<byte[]>(
                name: "RowVersion",
                table: "LocationsDoctors",
                type: "rowversion",
                rowVersion: true,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "UpdateBy",
                table: "LocationsDoctors",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdateDate",
                table: "LocationsDoctors",
                type: "datetime2",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "UpdateIpAddress",
                table: "LocationsDoctors",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "LocationsDoctors",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "IhioPartnerItemId",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DeleteBy",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "DeleteDate",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidClient",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "GuidController",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IhioCpartyItemId",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IhioPassword",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IhioUserName",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsertBy",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsertDate",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsertIpAddress",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "InsertedBy",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IsActive",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "RowVersion",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "UpdateBy",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "UpdateDate",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "UpdateIpAddress",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "LocationsDoctors",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "IhioPartnerItemId",
                table: "Locations");

            migrationBuilder.AddColumn<string>(
                name: "IhioPassword",
                table: "Doctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");

            migrationBuilder.AddColumn<string>(
                name: "IhioUserName",
                table: "Doctors",
                type: "nvarchar(max)",
                nullable: true,
                schema: "HIS");
        }
    }
}
