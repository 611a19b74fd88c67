using Microsoft.EntityFrameworkCore.Metadata;
using Data;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class removemtdWeb : Migration
    {
    }
}
