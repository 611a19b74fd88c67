using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class locationreports1 : Migration
    {
    }
}
