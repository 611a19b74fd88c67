using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class chg_ins_detail_fixedCost : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
