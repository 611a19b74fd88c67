using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

namespace Data.Migrations
{
    public abstract partial class chg_rvu1 : Migration
    {
    }
}
