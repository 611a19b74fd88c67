using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public abstract partial class init_AdmissInfo : Migration
    {
    }
}
