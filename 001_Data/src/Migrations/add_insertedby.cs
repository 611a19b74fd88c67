using Microsoft.EntityFrameworkCore.Migrations;
namespace Data.Migrations
{
    public partial class add_insertedby : Migration
    {

    }
}
