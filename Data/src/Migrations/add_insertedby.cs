using Microsoft.EntityFrameworkCore.Migrations;
namespace Data.Migrations
{
    public abstract partial class add_insertedby : Migration
    {

    }
}
