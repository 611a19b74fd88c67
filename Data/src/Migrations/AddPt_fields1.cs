using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class AddPt_fields1 : Migration
    {
    }
}
