using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class chg_InsHistory2 : Migration
    {
#if REPEATED_MEMBER
        /// <summary>
        /// Creates the join table linking insurer contract history entries to the master services
        /// they cover. No Down is shown here, so rolling back needs the table dropped by hand.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "MasterServiceInsuranceContract",
                schema: "HIS",
                columns: table => new
                {
                    InsurerHisrotyId = table.Column<int>(type: "int", nullable: false),
                    MasterServiceId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Composite key means a service can be linked to a given history entry at most
                    // once; a duplicate pair fails on insert.
                    table.PrimaryKey("PK_MasterServiceInsuranceContract", x => new { x.InsurerHisrotyId, x.MasterServiceId });
                    // Deleting an insurer history row removes its links, and deleting a master
                    // service below does too, so links never outlive either side.
                    table.ForeignKey(
                        name: "FK_MasterServiceInsuranceContract_InsurerHistory_InsurerHisrotyId",
                        column: x => x.InsurerHisrotyId,
                        principalSchema: "HIS",
                        principalTable: "InsurerHistory",
                        principalColumn: "InsurerHistoryId",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_MasterServiceInsuranceContract_MasterService_MasterServiceId",
                        column: x => x.MasterServiceId,
                        principalSchema: "HIS",
                        principalTable: "MasterService",
                        principalColumn: "MasterServiceId",
                        onDelete: ReferentialAction.Cascade);
                });
        }
#endif
    }
}
