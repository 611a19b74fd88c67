/*
 * Reshapes the UIS schema for per-user settings. It drops seven setting columns from AppUsers and
 * creates a separate AdditionalUserSetting table, whose Id is both its own key and a reference to
 * an AppUsers row. EF Core finds this class through its Migration attribute. It runs Up when the
 * database is migrated past this step, applying the builder calls in the order they appear.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Data.Migrations;

[DbContext(typeof(PortalDbContext))]
[Migration("20231021053854_user_add_setting1")]
public partial class user_add_setting1 : Migration
{
    /// <summary>
    /// Each builder call below records one schema operation. EF Core turns them into SQL for the
    /// provider and runs them in sequence.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Dropping a column also discards the values it holds. Nothing in this method copies them
        // into the new table, so once Up runs, those per-user figures are no longer stored
        // anywhere this migration writes.
        migrationBuilder.DropColumn(
            name: "IhioPassword",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "IhioUserName",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "InsurerPercentage",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "MoeenCode",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "SharePercentage",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "TafzilCode",
            schema: "UIS",
            table: "AppUsers");

        migrationBuilder.DropColumn(
            name: "TaxPercentage",
            schema: "UIS",
            table: "AppUsers");

        // CreatedDate's default formats GetDate() as text with style 120 and converts it back,
        // which cuts off fractional seconds; for example, 10:15:30.457 is stored as 10:15:30.
        // Concurrency is a rowversion column that SQL Server changes on every write to the row.
        // The rowVersion flag has EF Core compare it on updates.
        migrationBuilder.CreateTable(
            name: "AdditionalUserSetting",
            schema: "UIS",
            columns: table => new
            {
                Id = table.Column<string>(type: "nvarchar(450)", nullable: false),
                Bimeh_MoeenCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Bimeh_TafzilCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Bazaryab = table.Column<bool>(type: "bit", nullable: false),
                First_Acc_BankSubTreeTitle = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Second_Acc_BankSubTreeTitle = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Bimeh_InsurerPercentage = table.Column<double>(type: "float", nullable: true),
                Bimeh_SharePercentage = table.Column<double>(type: "float", nullable: true),
                Bimeh_TaxPercentage = table.Column<double>(type: "float", nullable: true),
                First_Acc_TafzilCode = table.Column<int>(type: "int", nullable: true),
                Second_Acc_TafzilCode = table.Column<int>(type: "int", nullable: true),
                Bimeh_BankSubTreeTitle = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                Bimeh_BankTitle = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                First_Acc_BankTitle = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                Second_Acc_BankTitle = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                CreatedDate = table.Column<DateTime>(type: "datetime2", nullable: false, defaultValueSql: "CONVERT(DATETIME, CONVERT(VARCHAR(20),GetDate(), 120))"),
                CreatedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                LastModifiedDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                LastModifiedBy = table.Column<string>(type: "nvarchar(450)", maxLength: 450, nullable: true),
                DeletedAt = table.Column<DateTime>(type: "datetime2", nullable: true),
                IsActive = table.Column<bool>(type: "bit", nullable: false),
                Concurrency = table.Column<byte[]>(type: "rowversion", rowVersion: true, nullable: true),
                Tarefe_BankTitle = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Tarefe_BankSubTreeTitle = table.Column<string>(type: "nvarchar(max)", nullable: true),
                Tarefe_TafzilCode = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                IhioUserName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true)
            },
            constraints: table =>
            {
                // Because Id is the primary key and also the foreign key, each AppUsers row can
                // have at most one settings row.
                table.PrimaryKey("PK_AdditionalUserSetting", x => x.Id);
                // With Restrict, deleting an AppUsers row that still has a settings row fails in
                // the database, so the settings row must be removed first.
                table.ForeignKey(
                    name: "FK_AdditionalUserSetting_AppUsers_Id",
                    column: x => x.Id,
                    principalSchema: "UIS",
                    principalTable: "AppUsers",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });
    }
}
