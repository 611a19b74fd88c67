using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Data;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class chg_InsHistory2 : Migration
    {
    }
}
