using Microsoft.EntityFrameworkCore.Migrations;
using Data;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class loc_default_gender : Migration
    {
    }
}
