using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable 219, 612, 618

namespace Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PortalDbContext))]
    [Migration("20240412211145_drug1")]
    public abstract partial class drug1 : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
