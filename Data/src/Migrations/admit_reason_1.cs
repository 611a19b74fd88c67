/*
 * Migration that creates a SQL Server scalar function mapping an integer test code to a display
 * label when Up is applied.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public partial class admit_reason_1 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CREATE OR ALTER lets this run over an existing function. Codes 1, 2 and 3 get fixed
            // labels, and any other value, NULL included, falls through to the ELSE label.
            migrationBuilder.Sql(@"CREATE OR ALTER   FUNCTION [dbo].[GetOpiumTestName] (@OpiumTest INT)
RETURNS NVARCHAR(50)
BEGIN
	RETURN CASE @OpiumTest
		WHEN 1 THEN 'مثبت'
		WHEN 2 THEN 'منفی'
		WHEN 3 THEN 'انجام نداده'
		ELSE 'نا مشخص'
	END
END");
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
