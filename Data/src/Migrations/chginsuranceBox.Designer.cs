using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations;

/// <inheritdoc />
public partial class chginsuranceBox : Migration
{
}
