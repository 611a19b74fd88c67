using Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using ViewModels;

#nullable disable

namespace Data.Migrations
{
    public abstract partial class add_srvfish : Migration
    {
    }
}
