/*
 * Checks that saving through PortalDbContext normalises Persian text, stamps the signed-in user
 * and audits the change, and that its SQLite views can be read. CreateContext builds a context
 * over a SQLite file owned by this test instance, with an HTTP context whose user carries the
 * claims the stamps are compared against. The test writes with one context and reads with a fresh
 * one, so the values come from the database and not from the first context's tracked entity.
 * Dispose clears the connection pools and then deletes the file.
 */
using System.Security.Claims;
using Data;
using Entities.PublicEntities;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using ViewModels.HIS;
using Xunit;

namespace WebAppHis.Tests;

public class PortalDbContextTests : IDisposable
{
    /// <summary>
    /// A new GUID per instance, and xUnit creates a new class instance for each test, so each test
    /// gets its own database file.
    /// </summary>
    private readonly string _file = Path.Combine(Path.GetTempPath(), $"portal-{Guid.NewGuid():N}.db");

    private PortalDbContext CreateContext()
    {
        // The context is given this accessor for the current user: the NameIdentifier claim is
        // what InsertedBy is expected to hold and the Name claim is what InsertBy is expected to
        // hold.
        var accessor = new HttpContextAccessor
        {
            HttpContext = new DefaultHttpContext
            {
                User = new ClaimsPrincipal(new ClaimsIdentity(
                    [new Claim(ClaimTypes.NameIdentifier, "user-1"), new Claim(ClaimTypes.Name, "tester")], "test"))
            }
        };
        var options = new DbContextOptionsBuilder<PortalDbContext>().UseSqlite($"Data Source={_file}").Options;
        return new PortalDbContext(options, accessor, NullLogger<PortalDbContext>.Instance);
    }

    [Fact]
    public async Task SaveNormalisesStampsAndAuditsThenViewsRead()
    {
        var added = new Bank { BankName = "بانك ملي ۱۲" };
        int logsBefore;
        using (var context = CreateContext())
        {
            // EnsureCreated builds the tables from the model first, then SqliteViews.Create runs,
            // so the ReceptionTableView set read at the end can be queried.
            context.Database.EnsureCreated();
            SqliteViews.Create(context);
            // Counted before the insert, so the assertion below checks for exactly one new entry
            // whatever rows the setup left.
            logsBefore = await context.ChangeLogs.CountAsync();
            context.Banks.Add(added);
            await context.SaveChangesAsync();
        }

        using (var context = CreateContext())
        {
            var bank = await context.Banks.SingleAsync(b => b.Id == added.Id);
            // The Arabic kaf and yeh in the saved name come back as their Persian forms, and the
            // Persian digits ۱۲ come back as 12.
            Assert.Equal("بانک ملی 12", bank.BankName);
            Assert.Equal("user-1", bank.InsertedBy);
            Assert.Equal("tester", bank.InsertBy);
            Assert.True(bank.IsActive);
            Assert.NotEqual(default, bank.InsertDate);
            // One bank was saved, so exactly one change log entry is expected.
            Assert.Equal(logsBefore + 1, await context.ChangeLogs.CountAsync());
            // No receptions exist, so the view answers an empty list; the query proves only that
            // the view can be read.
            Assert.Empty(await context.Set<ReceptionTableView>().ToListAsync());
        }
    }

    public void Dispose()
    {
        // Pooled connections keep the file open, and without clearing them File.Delete can fail.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(_file);
    }
}
