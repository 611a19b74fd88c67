/*
 * Declares an abstract Entity Framework Core migration whose public constructor does nothing.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public abstract partial class isCompleteAdmInfo : Migration
    {
        public isCompleteAdmInfo()
        {
        }
    }
}
