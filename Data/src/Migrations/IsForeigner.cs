/*
 * Changes the schema of the HIS.Patient table. Up widens the required NationalCode column from 10
 * to 12 characters and adds a nullable IsForeigners bit column. Down undoes both steps in reverse
 * order.
 */
namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    /// <summary>
    /// Defines the <see cref="IsForeigner" />.
    /// </summary>
    [DbContext(typeof(PortalDbContext))]
    [Migration("20220522092202_IsForeigner")]
    public class IsForeigner : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column stays non-nullable. Widening it keeps every existing value intact.
            migrationBuilder.AlterColumn<string>(
                        name: "NationalCode",
                        table: "Patient",
                        type: "nvarchar(12)",
                        maxLength: 12,
                        schema: "HIS",
                        nullable: false,
                        oldClrType: typeof(string),
                        oldType: "nvarchar(10)",
                        oldMaxLength: 10);

            // Because the column is nullable and has no default, existing patient rows get NULL
            // rather than false.
            migrationBuilder.AddColumn<bool>(
                         name: "IsForeigners",
                         table: "Patient",
                         type: "bit",
                         schema: "HIS",
                         nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IsForeigners",
                table: "Patient",
                schema: "HIS");

            // Values longer than 10 characters, such as a 12-character code stored after Up, will
            // not fit the narrowed column.
            migrationBuilder.AlterColumn<string>(
                name: "NationalCode",
                table: "Patient",
                type: "nvarchar(10)",
                maxLength: 10,
                schema: "HIS",
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(12)",
                oldMaxLength: 12);
        }
    }
}
