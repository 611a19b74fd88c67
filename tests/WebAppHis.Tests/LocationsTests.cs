/*
 * Drives the Admin location screens as a signed-in admin, then reads the database through
 * factory.Query to check what each form post stored. The first test creates a top-level centre and
 * a ward under it, picks the centre as work place, renames the ward and deletes it. The second
 * test shows that the same name under the same parent is refused.
 */
using System.Net;
using Data;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

public class LocationsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    [Fact]
    public async Task AdminMakesACentreWithAWardAndWorksThere()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Admin/Locations")).StatusCode);

        await browser.Get("/Admin/Locations/RenderLocations?locationID=0", ajax: true);
        // A post without ParentLocationName creates a top-level location, so ParentLocationID
        // stays null.
        await browser.Post("/Admin/Locations/CreateOrUpdate", new() { ["LocationName"] = "بیمارستان نمونه" });
        var centre = factory.Query(db => db.Locations.Single(l => l.LocationName == "بیمارستان نمونه"));
        Assert.Null(centre.ParentLocationID);

        await browser.Get("/Admin/Locations/RenderLocations?locationID=0", ajax: true);
        await browser.Post("/Admin/Locations/CreateOrUpdate", new()
        {
            ["LocationName"] = "بخش داخلی",
            ["ParentLocationName"] = $"{centre.LocationName}`{centre.Id}",
            ["LocationReceptionType"] = "Ward"
        });
        var ward = factory.Query(db => db.Locations.Single(l => l.LocationName == "بخش داخلی"));
        Assert.Equal(centre.Id, ward.ParentLocationID);

        await browser.ChooseWorkPlace(centre.Id, centre.LocationName);
        // This only passes once the new centre is the chosen work place, because the listing for
        // locationId=0 must then include the ward.
        await browser.Get("/Admin/Locations/GetData?offset=0&limit=10&locationId=0", ajax: true);
        Assert.Contains("بخش داخلی", browser.LastPage);

        await browser.Get($"/Admin/Locations/RenderLocations?locationID={ward.Id}", ajax: true);
        await browser.Post("/Admin/Locations/CreateOrUpdate", new()
        {
            ["Id"] = ward.Id.ToString(),
            ["LocationName"] = "بخش جراحی",
            ["ParentLocationName"] = $"{centre.LocationName}`{centre.Id}"
        });
        Assert.Equal("بخش جراحی", factory.Query(db => db.Locations.Single(l => l.Id == ward.Id).LocationName));

        // The GET loads the delete form, and the POST removes the row outright rather than
        // flagging it.
        await browser.Get($"/Admin/Locations/Delete?categoryId={ward.Id}", ajax: true);
        await browser.Post("/Admin/Locations/Delete", new() { ["Id"] = ward.Id.ToString() });
        Assert.False(factory.Query(db => db.Locations.Any(l => l.Id == ward.Id)));
    }

    [Fact]
    public async Task AWardWithTheNameOfASiblingIsRefused()
    {
        var browser = new Browser(factory);
        var first = await browser.SignInAtFirstCentre();
        var parent = $"{first.LocationName}`{first.Id}";
        foreach (var _ in new[] { 1, 2 })
        {
            await browser.Get("/Admin/Locations/RenderLocations?locationID=0", ajax: true);
            await browser.Post("/Admin/Locations/CreateOrUpdate", new() { ["LocationName"] = "آزمایشگاه", ["ParentLocationName"] = parent });
        }
        // The second pass posts the same name under the same parent. The page shows the
        // duplicate-name text, and only the first row exists.
        Assert.Contains("نام قسمت تکراری است.", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.Locations.Count(l => l.LocationName == "آزمایشگاه")));
    }
}
