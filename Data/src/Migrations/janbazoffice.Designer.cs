using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations {
    public partial class janbazoffice : Migration
    {
    }
}
