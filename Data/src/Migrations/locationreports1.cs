using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public abstract partial class locationreports1 : Migration
    {
    }
}
