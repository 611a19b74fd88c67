using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;


namespace Data.Migrations
{
    /// <inheritdoc />
    public partial class drug4 : Migration
    {
#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {

           
        }
#endif

#if REPEATED_MEMBER
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
           

           
        }
#endif
    }
}
