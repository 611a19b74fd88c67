/*
 * An Entity Framework Core migration that adds a family-relation lookup table to the HIS schema,
 * seeds it with ten rows, and ties the existing Patient.RelationId column to it with an index and
 * a foreign key. Down reverses these steps.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations {
    public partial class d2 : Migration {
        #region Protected Methods

        protected override void Up(MigrationBuilder migrationBuilder) {
            // Id is an identity column starting at 1 and stepping by 1, and RelationName holds at
            // most 10 characters.
            migrationBuilder.CreateTable(
                name: "FamillyRelation",
                columns: table => new {
                    Id = table.Column<Int32>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RelationName = table.Column<String>(type: "nvarchar(10)", maxLength: 10, nullable: true),
                    RelationCode = table.Column<Int32>(type: "int", maxLength: 10, nullable: false)
                },
                schema: "HIS",
                constraints: table => { table.PrimaryKey("PK_FamillyRelation", x => x.Id); });

            // Each seed row gives an explicit Id equal to its RelationCode, 1 through 10. The rows
            // exist before the foreign key below is added, which fails if any Patient row holds a
            // non-null RelationId outside these Ids.
            migrationBuilder.InsertData(
                table: "FamillyRelation",
                columns: new[] { "Id", "RelationCode", "RelationName" },
                values: new Object[,] {
                    { 1, 1, "خودش" },
                    { 2, 2, "پدر" },
                    { 3, 3, "مادر" },
                    { 4, 4, "همسر" },
                    { 5, 5, "پسر" },
                    { 6, 6, "دختر" },
                    { 7, 7, "برادر" },
                    { 8, 8, "خواهر" },
                    { 9, 9, "عروس" },
                    { 10, 10, "داماد" }
                },
                schema: "HIS");

            migrationBuilder.CreateIndex(
                name: "IX_Patient_RelationId",
                table: "Patient",
                column: "RelationId",
                schema: "HIS");

            // With Restrict, a relation row cannot be deleted while any Patient row still
            // references it.
            migrationBuilder.AddForeignKey(
                name: "FK_Patient_FamillyRelation_RelationId",
                table: "Patient",
                column: "RelationId",
                principalTable: "FamillyRelation",
                schema: "HIS",
                principalColumn: "Id",
                principalSchema: "HIS",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // The foreign key must go before the table it points to can be dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Patient_FamillyRelation_RelationId",
                table: "Patient",
                schema: "HIS");

            migrationBuilder.DropTable(
                name: "FamillyRelation",
                schema: "HIS");

            // The index lives on Patient, so dropping the relation table leaves it in place.
            migrationBuilder.DropIndex(
                name: "IX_Patient_RelationId",
                table: "Patient",
                schema: "HIS");
        }

        #endregion
    }
}
