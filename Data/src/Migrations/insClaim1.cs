using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class insClaim1 : Migration
    {
    }
}
