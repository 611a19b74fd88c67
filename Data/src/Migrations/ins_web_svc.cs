/*
 * A schema migration that moves web-service settings off the Locations table into HIS-schema
 * tables. Up drops two five-column credential groups from Locations, adds a service code column to
 * MasterService, four web-service columns to InsurersLocations, and an address column to Insurer.
 * Down reverses this. No values are copied between the old and new columns in either direction, so
 * applying either method discards whatever the dropped columns held.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20211201142304_ins_web_svc")]
    public partial class ins_web_svc : Migration
    {
        /// <summary>
        /// Drops run before adds, but the tables don't overlap, so the order only matters for
        /// readability. Locations calls pass no schema, so the model's default schema applies,
        /// unlike the explicit HIS schema used for the added columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
   
            // First of five Rasa columns removed from Locations. Economic code, active flag,
            // password, user name and address are dropped together as one group.
            migrationBuilder.DropColumn(
                name: "RasaEconomicCode",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "RasaIsActive",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "RasaPassword",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "RasaUserName",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "RasaWebServiceAddress",
                table: "Locations");

            // The Sada group mirrors the Rasa group column for column, so both vendors' settings
            // leave Locations in the same step.
            migrationBuilder.DropColumn(
                name: "SadaEconomicCode",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SadaIsActive",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SadaPassword",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SadaUserName",
                table: "Locations");

            migrationBuilder.DropColumn(
                name: "SadaWebServiceAddress",
                table: "Locations");

            // Every added column is nullable with no default value, which lets the ALTER succeed
            // on tables that already have rows. Those rows get NULL.
            migrationBuilder.AddColumn<string>(
                name: "RasaServiceCode",
                table: "MasterService",
                type: "nvarchar(max)",
                schema: "HIS",
                nullable: true);

            // The four WebService columns on InsurersLocations match the economic code, active
            // flag, password and user name of each dropped group. This makes the settings per
            // insurer-and-location row instead of per location.
            migrationBuilder.AddColumn<string>(
                name: "WebServiceEconomicCode",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                schema: "HIS",
                nullable: true);

            // Nullable bit, so the active flag has three states: NULL on existing rows until
            // something writes true or false.
            migrationBuilder.AddColumn<bool>(
                name: "WebServiceIsActive",
                table: "InsurersLocations",
                type: "bit",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "WebServicePassword",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                schema: "HIS",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "WebServiceUserName",
                table: "InsurersLocations",
                type: "nvarchar(max)",
                schema: "HIS",
                nullable: true);

            // The address goes on Insurer rather than InsurersLocations, so one address is shared
            // by every location of that insurer.
            migrationBuilder.AddColumn<string>(
                name: "WebServiceAddress",
                table: "Insurer",
                type: "nvarchar(max)",
                schema: "HIS",
                nullable: true);

        }

        /// <summary>
        /// Undoes Up in reverse: removes the six HIS columns, then recreates the ten Locations
        /// columns. Credentials held in the new columns are lost, and the recreated columns start
        /// empty.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Down must pass schema "HIS" here, since these columns were created under that schema
            // in Up. Without it, the drop would target the default schema.
            migrationBuilder.DropColumn(
                name: "RasaServiceCode",
                table: "MasterService",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "WebServiceEconomicCode",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "WebServiceIsActive",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "WebServicePassword",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "WebServiceUserName",
                table: "InsurersLocations",
                schema: "HIS");

            migrationBuilder.DropColumn(
                name: "WebServiceAddress",
                table: "Insurer",
                schema: "HIS");

            // Recreated without a schema argument, matching how Up dropped them from the
            // default-schema Locations table.
            migrationBuilder.AddColumn<string>(
                name: "RasaEconomicCode",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "RasaIsActive",
                table: "Locations",
                type: "bit",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RasaPassword",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RasaUserName",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RasaWebServiceAddress",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SadaEconomicCode",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            // Like the other recreated flags, this comes back as a nullable bit, so restored rows
            // hold NULL rather than false.
            migrationBuilder.AddColumn<bool>(
                name: "SadaIsActive",
                table: "Locations",
                type: "bit",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SadaPassword",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SadaUserName",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "SadaWebServiceAddress",
                table: "Locations",
                type: "nvarchar(max)",
                nullable: true);

        }
    }
}
