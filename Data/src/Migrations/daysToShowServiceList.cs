namespace Data.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    public abstract partial class daysToShowServiceList : Migration
    {
    }
}
