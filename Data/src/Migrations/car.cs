/*
 * Undoes the car-related schema change in the HIS schema: it unlinks AdmissionInformations from
 * Car, drops the CarDriver, Car and CarType tables, then removes the CarId index and column from
 * AdmissionInformations.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public abstract partial class car : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key goes first, because Car cannot be dropped while
            // AdmissionInformations still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_AdmissionInformations_Car_CarId",
                schema: "HIS",
                table: "AdmissionInformations");

            migrationBuilder.DropTable(
                name: "CarDriver",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "Car",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "CarType",
                schema: "HIS");

            // The index over CarId is dropped before the column it covers.
            migrationBuilder.DropIndex(
                name: "IX_AdmissionInformations_CarId",
                schema: "HIS",
                table: "AdmissionInformations");

            migrationBuilder.DropColumn(
                name: "CarId",
                schema: "HIS",
                table: "AdmissionInformations");
        }
    }
}
