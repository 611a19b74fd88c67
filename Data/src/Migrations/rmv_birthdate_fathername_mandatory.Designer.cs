using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
namespace Data.Migrations {
    public partial class rmv_birthdate_fathername_mandatory : Migration {
    }
}
