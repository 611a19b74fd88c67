using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations;
/// <inheritdoc />
public partial class chg_rpt_getdruglist2 : Migration
{

}
