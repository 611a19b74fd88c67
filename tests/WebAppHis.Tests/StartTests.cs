/*
 * Starts the application in a factory of its own rather than the shared fixture, and checks that
 * the first request answers without a server error and that startup seeded the admin user in the
 * Admin role.
 */
using Entities.IdentityEntities;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

public class StartTests
{
    [Fact]
    public async Task StartSeedsTheAdminInItsRoleAndAnswers()
    {
        using var factory = new WebAppFactory();
        var response = await factory.CreateClient().GetAsync("/");
        // Any code below 500 passes, so a redirect to sign-in counts as an answer just as a page
        // does.
        Assert.True((int)response.StatusCode < 500);

        using var scope = factory.Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<User>>();
        var admin = await users.FindByNameAsync("admin");
        Assert.NotNull(admin);
        Assert.True(await users.IsInRoleAsync(admin, "Admin"));
    }
}
