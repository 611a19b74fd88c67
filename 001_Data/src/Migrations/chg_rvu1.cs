using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

namespace Data.Migrations
{
    public partial class chg_rvu1 : Migration
    {
    }
}
