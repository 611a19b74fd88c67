using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    /// <inheritdoc />
    public abstract partial class chg_ncode : Migration
    {
    }
}
