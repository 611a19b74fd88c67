/*
 * Reverts the add_edu_fields migration in the HIS schema when Entity Framework Core rolls the
 * database back past it. It drops the EducationLevels table, removes thirteen columns from
 * FamillyRelation, and rewrites one row's RelationName. Data held in the dropped table and columns
 * is lost.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Data;

namespace Data.Migrations
{
    public partial class add_edu_fields: Migration
    {
        /// <summary>
        /// Every step names the HIS schema explicitly; without it EF Core would target the default
        /// schema.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "EducationLevels", schema: "HIS");

            // Each column gets its own DropColumn call, and both the InsertBy and InsertedBy and
            // the UpdateBy and UpdatedBy spellings are removed.
            migrationBuilder.DropColumn(
            name: "DeleteBy",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "DeleteDate",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "Description",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "GuidClient",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "GuidController",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "InsertBy",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "InsertDate",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "InsertedBy",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "IsActive",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "RowVersion",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "UpdateBy",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "UpdateDate",
            table: "FamillyRelation",
            schema: "HIS");

            migrationBuilder.DropColumn(
            name: "UpdatedBy",
            table: "FamillyRelation",
            schema: "HIS");

            // The arguments are table, key column, key value, target column, new value and schema,
            // so the row with Id 1 gets its RelationName set to the given text.
            migrationBuilder.UpdateData("FamillyRelation", "Id", 1, "RelationName", "خودش", "HIS");
        }
    }
}
