/*
 * EF Core migration that creates or replaces a SQL Server scalar function turning an integer
 * admission type code into an NVARCHAR(50) label.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations;

/// <inheritdoc />
[DbContext(typeof(PortalDbContext))]
[Migration("20240518184223_view_1")]
public partial class view_1 : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // CREATE OR ALTER lets this run whether or not the function already exists. Codes 1 to 5,
        // 7 and 8 get fixed labels, and any other input, such as 6 or NULL, falls to the ELSE
        // label. Passing false keeps the statement inside the migration transaction.
        migrationBuilder.Sql("CREATE or alter   FUNCTION [dbo].[GetAdmissionTypeName] (@job int  )\r\n \r\nRETURNS NVARCHAR(50)\r\n\r\nBEGIN\r\n\tRETURN CASE @job\r\n\t\tWHEN  1 THEN 'سرپایی'\r\n\t\tWHEN  2 THEN 'بستری'\r\n\t\tWHEN  3 THEN 'انتقالی'\r\n\t\tWHEN  4 THEN 'تحت نظر اورژانس'\r\n\t\tWHEN  5 THEN 'بستری از اورژانس'\r\n\t\tWHEN  7 THEN 'در منزل'\r\n\t\tWHEN  8 THEN 'مجازی'\r\n\r\n\t\tELSE 'نا مشخص'\r\n\tEND \r\nEND", false);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
    }
}
