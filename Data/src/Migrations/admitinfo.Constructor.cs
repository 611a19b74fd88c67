/*
 * Gives the admitinfo migration an empty parameterless constructor that adds no setup.
 */
#nullable enable
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;

namespace Data.Migrations
{
    public partial class admitinfo: Migration
    {
        public admitinfo()
        {

        }
    }
}
