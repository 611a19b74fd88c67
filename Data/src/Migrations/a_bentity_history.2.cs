using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class a_bentity_history : Migration
    {
    }
}
