using Microsoft.EntityFrameworkCore.Migrations;
using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Data.Migrations
{
    public partial class cr_appchangelog : Migration
    {
    }
}
