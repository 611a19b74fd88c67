using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class billAmount : Migration
    {
    }
}
