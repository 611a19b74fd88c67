/*
 * Declares an abstract partial Entity Framework Core migration with an empty parameterless
 * constructor.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class crm1 : Migration
    {
        public crm1()
        {
        }
    }
}
