using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class ins1percent : Migration
    {
    }
}
