/*
 * Abstract partial Entity Framework Core migration whose constructor just calls Migration's
 * parameterless base constructor.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    /// <inheritdoc />
    public abstract partial class opAdmis1 : Migration
    {
        public opAdmis1() : base()
        {
        }
    }
}
