/*
 * Applies one-off data corrections through raw SQL, setting national codes on matching doctor rows
 * in HIS.Doctors and on user rows in UIS.AppUsers.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240710105137_updt_Doctor_Reg")]
    public partial class updt_Doctor_Reg : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(
                "UPDATE HIS.Doctors\r\nSET NationalCode = '99909990'\r\nWHERE NationalCode = '2222222222'\r\nAND RegisterationNo = '9990'");
            // UserName and NormalizedUserName change together with NationalCode, so the user name
            // stays equal to the new code.
            migrationBuilder.Sql(
                "UPDATE UIS.AppUsers\r\nSET NationalCode = '99909990' , NormalizedUserName = '99909990' , UserName = '99909990' \r\nWHERE NationalCode = '2222222222' AND UserName = '2222222222'");

            // These two updates match on registration number alone, so every doctor row with that
            // number gets the new code.
            migrationBuilder.Sql(
                "UPDATE HIS.Doctors SET NationalCode = '1000000001' WHERE RegisterationNo = 83750");
            migrationBuilder.Sql(
                "UPDATE HIS.Doctors SET NationalCode = '8375008375' WHERE RegisterationNo = 837500");

            migrationBuilder.Sql(
                "UPDATE UIS.AppUsers\r\nSET NationalCode = '14000229'\r\nWHERE NationalCode = '1111111111' AND UserName = '14000229'");
        }

        /// <summary>
        /// Down is empty, so rolling back this migration leaves the updated values in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
