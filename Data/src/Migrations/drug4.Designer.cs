using System;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System.Diagnostics.CodeAnalysis;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240428044732_drug4")]
    public partial class drug4 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<DateTime>(
                name: "ExpireDate",
                schema: "HIS",
                table: "DrugDocDetails",
                type: "datetime2",
                nullable: true,
                oldClrType: typeof(DateTime),
                oldType: "datetime2");

            migrationBuilder.AddColumn<long>(
                name: "DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails",
                type: "bigint",
                nullable: false,
                defaultValue: 0L);

            migrationBuilder.AddColumn<string>(
                name: "PersianExpireDate",
                schema: "HIS",
                table: "DrugDocDetails",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PersianManufactureDate",
                schema: "HIS",
                table: "DrugDocDetails",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DrugDocStatusType",
                schema: "HIS",
                table: "DrugDoc",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.CreateIndex(
                name: "IX_DrugDocDetails_DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails",
                column: "DrugDocId");

            migrationBuilder.AddForeignKey(
                name: "FK_DrugDocDetails_DrugDoc_DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails",
                column: "DrugDocId",
                principalSchema: "HIS",
                principalTable: "DrugDoc",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_DrugDocDetails_DrugDoc_DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails");

            migrationBuilder.DropIndex(
                name: "IX_DrugDocDetails_DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails");

            migrationBuilder.DropColumn(
                name: "DrugDocId",
                schema: "HIS",
                table: "DrugDocDetails");

            migrationBuilder.DropColumn(
                name: "PersianExpireDate",
                schema: "HIS",
                table: "DrugDocDetails");

            migrationBuilder.DropColumn(
                name: "PersianManufactureDate",
                schema: "HIS",
                table: "DrugDocDetails");

            migrationBuilder.DropColumn(
                name: "DrugDocStatusType",
                schema: "HIS",
                table: "DrugDoc");

            migrationBuilder.AlterColumn<DateTime>(
                name: "ExpireDate",
                schema: "HIS",
                table: "DrugDocDetails",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified),
                oldClrType: typeof(DateTime),
                oldType: "datetime2",
                oldNullable: true);
        }
    }
}
