/*
 * Gives the ward1 migration an empty public constructor that adds nothing beyond the base
 * Migration constructor.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class ward1 : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        public ward1()
        {
        }
    }
}
