/*
 * Reverts this migration by dropping the WebServiceInsurance2Response table and the TurnNo column
 * of Admission, both in the HIS schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <summary>
    /// 加入診號碼
    /// </summary>
    public partial class admission_turnno : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "WebServiceInsurance2Response",
                schema: "HIS");

            // Dropping TurnNo discards every stored turn number, so that data is lost on rollback.
            migrationBuilder.DropColumn(
                name: "TurnNo",
                schema: "HIS",
                table: "Admission");
        }
    }
}
