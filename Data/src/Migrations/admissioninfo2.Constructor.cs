/*
 * Gives the admissioninfo2 migration an empty public parameterless constructor; only the base
 * Migration constructor runs.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Data.Migrations
{
    public partial class admissioninfo2 : Migration
    {
        public admissioninfo2()
        {
        }
    }
}
