using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Data;

namespace Data.Migrations
{
    public partial class insurerdemands_add_insboxid : Migration
    {
    }
}
