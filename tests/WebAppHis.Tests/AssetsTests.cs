/*
 * Tests the Assets screens as a signed-in admin. The catalogue forms (categories, goods, types,
 * units, shops) are opened with Render and saved with CreateOrUpdate. The incoming and issued
 * document screens are covered, as are the scaffolded document and line pages. Setup rows go in
 * through factory.Add and AddGoods; results are read back with factory.Query and, for forms, with
 * Field. Refused catalogue saves are recognised by their message and a hidden IsValid input set to
 * False. Dates are typed in the Persian calendar and compared with the stored DateTime. The last
 * tests check that duplicate names, missing fields and another centre's rows are refused.
 */
using System.Net;
using System.Text.RegularExpressions;
using Entities.AssetsEntities;
using Entities.LocationsEntities;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The Assets screens: goods categories, goods, goods types and units, shops, incoming and issued
/// documents with their goods, and the scaffolded document and document-line pages.
/// </summary>
public class AssetsTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Returns the centre the admin signed in at, so tests can check that saved rows are stamped
    /// with its id.
    /// </summary>
    private async Task<(Browser Browser, Locations Centre)> AdminAtWork()
    {
        var browser = new Browser(factory);
        var centre = await browser.SignInAtFirstCentre();
        return (browser, centre);
    }

    /// <summary>
    /// A goods item of the centre with its category, type and unit (made by the other goods screens).
    /// </summary>
    private Goods AddGoods(int centreId, string name) => factory.Add(new Goods
    {
        Name = name, Code = "G" + name.Length, GoodsKind = GoodsKind.concum,
        AssestsCategory = new GoodsCategory { CategoryName = "دسته " + name, LocationID = centreId },
        AssetsType = new GoodsType { TypeName = "نوع " + name }, GoodsUnit = new GoodsUnit { UnitName = "واحد " + name }
    });

    /// <summary>
    /// Pulls the value of an input whose name attribute is directly followed by its value
    /// attribute, HTML-decoded. If no input matches, the failed match gives an empty string.
    /// Example: name="DocNo" value="IN-EDIT" yields IN-EDIT.
    /// </summary>
    private static string Field(string page, string name) =>
        WebUtility.HtmlDecode(Regex.Match(page, $"name=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value);

    /// <summary>
    /// Creates a category without any location field and checks that the action stamps the
    /// signed-in centre. It then renames the category through the same CreateOrUpdate by sending
    /// its CategoryID.
    /// </summary>
    [Fact]
    public async Task AdminAddsAGoodsCategoryAndRenamesIt()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/GoodsCategories")).StatusCode);
        Assert.Contains("/Assets/GoodsCategories/GetData", browser.LastPage);

        await browser.Get("/Assets/GoodsCategories/Render?id=0", ajax: true);
        await browser.Post("/Assets/GoodsCategories/CreateOrUpdate", new() { ["CategoryName"] = "لوازم اداری" });
        var category = factory.Query(db => db.GoodsCategories.Single(c => c.CategoryName == "لوازم اداری"));
        Assert.Equal(centre.Id, category.LocationID);
        // GetData is the paged list the index page loads; offset 0 with limit 50 asks for the
        // first page.
        await browser.Get("/Assets/GoodsCategories/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("لوازم اداری", browser.LastPage);

        await browser.Get($"/Assets/GoodsCategories/Render?id={category.CategoryID}", ajax: true);
        Assert.Contains("لوازم اداری", browser.LastPage);
        await browser.Post("/Assets/GoodsCategories/CreateOrUpdate", new()
        {
            ["CategoryID"] = category.CategoryID.ToString(), ["CategoryName"] = "لوازم التحریر", ["IsActive"] = "true"
        });
        Assert.Equal("لوازم التحریر", factory.Query(db => db.GoodsCategories.Single(c => c.CategoryID == category.CategoryID).CategoryName));
    }

    /// <summary>
    /// Goods made by the form keep the chosen category, type and unit. GoodsKind 2 is stored as
    /// GoodsKind.fund, and the list shows that kind's label.
    /// </summary>
    [Fact]
    public async Task AdminAddsAGoodsItemAndEditsIt()
    {
        var (browser, centre) = await AdminAtWork();
        var category = factory.Add(new GoodsCategory { CategoryName = "تجهیزات پزشکی", LocationID = centre.Id });
        var type = factory.Add(new GoodsType { TypeName = "الکترونیکی" });
        var unit = factory.Add(new GoodsUnit { UnitName = "دستگاه" });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/Goods")).StatusCode);
        Assert.Contains("/Assets/Goods/GetData", browser.LastPage);

        await browser.Get("/Assets/Goods/Render?id=0", ajax: true);
        // The empty form offers the category added above.
        Assert.Contains("تجهیزات پزشکی", browser.LastPage);
        await browser.Post("/Assets/Goods/CreateOrUpdate", new()
        {
            ["Name"] = "فشارسنج", ["Code"] = "1001", ["CategoryID"] = category.CategoryID.ToString(), ["TypeID"] = type.TypeID.ToString(),
            ["UnitID"] = unit.Id.ToString(), ["GoodsKind"] = "2", ["Model"] = "M-1", ["SerialNo"] = "SN1"
        });
        var goods = factory.Query(db => db.Goods.Single(g => g.Name == "فشارسنج"));
        Assert.Equal((category.CategoryID, type.TypeID, unit.Id, GoodsKind.fund), (goods.CategoryID, goods.TypeID, goods.UnitID, goods.GoodsKind));
        await browser.Get("/Assets/Goods/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("فشارسنج", browser.LastPage);
        Assert.Contains("سرمایه ای", browser.LastPage);

        await browser.Get($"/Assets/Goods/Render?id={goods.GoodsID}", ajax: true);
        Assert.Equal("فشارسنج", Field(browser.LastPage, "Name"));
        Assert.Contains("checked=\"checked\"", browser.LastPage);
        // Sending GoodsID makes CreateOrUpdate update the existing row instead of adding one;
        // name, model and IsActive change together.
        await browser.Post("/Assets/Goods/CreateOrUpdate", new()
        {
            ["GoodsID"] = goods.GoodsID.ToString(), ["Name"] = "فشارسنج دیجیتال", ["Code"] = "1001", ["CategoryID"] = category.CategoryID.ToString(),
            ["TypeID"] = type.TypeID.ToString(), ["UnitID"] = unit.Id.ToString(), ["GoodsKind"] = "2", ["Model"] = "M-2", ["IsActive"] = "true"
        });
        var edited = factory.Query(db => db.Goods.Single(g => g.GoodsID == goods.GoodsID));
        Assert.Equal(("فشارسنج دیجیتال", "M-2", true), (edited.Name, edited.Model, edited.IsActive));
    }

    [Fact]
    public async Task AdminAddsAGoodsTypeAndRenamesIt()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/GoodsTypes")).StatusCode);
        Assert.Contains("/Assets/GoodsTypes/GetData", browser.LastPage);

        await browser.Get("/Assets/GoodsTypes/Render?id=0", ajax: true);
        // A new type needs only TypeName.
        await browser.Post("/Assets/GoodsTypes/CreateOrUpdate", new() { ["TypeName"] = "مبلمان" });
        var type = factory.Query(db => db.GoodsTypes.Single(t => t.TypeName == "مبلمان"));
        await browser.Get("/Assets/GoodsTypes/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("مبلمان", browser.LastPage);

        await browser.Get($"/Assets/GoodsTypes/Render?id={type.TypeID}", ajax: true);
        Assert.Contains("checked=\"checked\"", browser.LastPage);
        // TypeID selects the row to rename, and IsActive true is stored with the new name.
        await browser.Post("/Assets/GoodsTypes/CreateOrUpdate", new() { ["TypeID"] = type.TypeID.ToString(), ["TypeName"] = "مبلمان اداری", ["IsActive"] = "true" });
        var edited = factory.Query(db => db.GoodsTypes.Single(t => t.TypeID == type.TypeID));
        Assert.Equal(("مبلمان اداری", true), (edited.TypeName, edited.IsActive));
    }

    /// <summary>
    /// The search word matches the three types added, so total is 3. Offset 1 with limit 1 returns
    /// only the middle one of them.
    /// </summary>
    [Fact]
    public async Task TheGoodsTypesListGivesOnlyTheAskedPage()
    {
        var (browser, _) = await AdminAtWork();
        foreach (var name in new[] { "صفحه الف", "صفحه ب", "صفحه پ" })
            factory.Add(new GoodsType { TypeName = name });

        await browser.Get("/Assets/GoodsTypes/GetData?search=صفحه&offset=1&limit=1", ajax: true);
        Assert.Contains("\"total\":3", browser.LastPage);
        Assert.Contains("صفحه ب", browser.LastPage);
        Assert.DoesNotContain("صفحه الف", browser.LastPage);
        Assert.DoesNotContain("صفحه پ", browser.LastPage);
    }

    [Fact]
    public async Task AdminAddsAGoodsUnitAndRenamesIt()
    {
        var (browser, _) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/GoodsUnits")).StatusCode);
        Assert.Contains("/Assets/GoodsUnits/GetData", browser.LastPage);
        // The index links each row to Render with its id, which opens the unit's form.
        Assert.Contains("/Assets/GoodsUnits/Render?id=", browser.LastPage);

        await browser.Get("/Assets/GoodsUnits/Render?id=0", ajax: true);
        await browser.Post("/Assets/GoodsUnits/CreateOrUpdate", new() { ["UnitName"] = "بسته" });
        var unit = factory.Query(db => db.GoodsUnits.Single(u => u.UnitName == "بسته"));
        await browser.Get("/Assets/GoodsUnits/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("بسته", browser.LastPage);

        await browser.Get($"/Assets/GoodsUnits/Render?id={unit.Id}", ajax: true);
        Assert.Contains("checked=\"checked\"", browser.LastPage);
        // Id selects the unit, so the post renames it in place.
        await browser.Post("/Assets/GoodsUnits/CreateOrUpdate", new() { ["Id"] = unit.Id.ToString(), ["UnitName"] = "کارتن", ["IsActive"] = "true" });
        Assert.Equal("کارتن", factory.Query(db => db.GoodsUnits.Single(u => u.Id == unit.Id).UnitName));
    }

    /// <summary>
    /// A new shop gets the signed-in centre and starts active. The edit sets a new phone number, a
    /// description and IsActive false.
    /// </summary>
    [Fact]
    public async Task AdminAddsAShopAndEditsIt()
    {
        var (browser, centre) = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/Shops")).StatusCode);
        Assert.Contains("/Assets/Shops/GetData", browser.LastPage);

        await browser.Get("/Assets/Shops/Render?id=0", ajax: true);
        await browser.Post("/Assets/Shops/CreateOrUpdate", new() { ["ShopName"] = "فروشگاه نور", ["PhoneNumber"] = "02133445566", ["Address"] = "خیابان آزادی" });
        var shop = factory.Query(db => db.Shops.Single(s => s.ShopName == "فروشگاه نور"));
        Assert.Equal((centre.Id, true), (shop.LocationID, shop.IsActive));
        await browser.Get("/Assets/Shops/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("خیابان آزادی", browser.LastPage);

        await browser.Get($"/Assets/Shops/Render?id={shop.ShopID}", ajax: true);
        Assert.Contains("02133445566", browser.LastPage);
        await browser.Post("/Assets/Shops/CreateOrUpdate", new()
        {
            ["ShopID"] = shop.ShopID.ToString(), ["ShopName"] = "فروشگاه نور", ["PhoneNumber"] = "02177889900", ["Description"] = "تامین کننده اصلی", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.Shops.Single(s => s.ShopID == shop.ShopID));
        Assert.Equal(("02177889900", "تامین کننده اصلی", false), (edited.PhoneNumber, edited.Description, edited.IsActive));
    }

    /// <summary>
    /// For every catalogue controller, the empty form and a save posted with an empty Name field
    /// both come back as bare modal markup, beginning with the modal div rather than the site
    /// layout.
    /// </summary>
    [Fact]
    public async Task TheCatalogueFormsComeIntoTheModalWithoutTheLayout()
    {
        var (browser, _) = await AdminAtWork();
        foreach (var controller in new[] { "GoodsCategories", "Goods", "GoodsTypes", "GoodsUnits", "Shops" })
        {
            await browser.Get($"/Assets/{controller}/Render?id=0", ajax: true);
            Assert.StartsWith("<div class=\"modal", browser.LastPage.TrimStart());
            await browser.Post($"/Assets/{controller}/CreateOrUpdate", new() { ["Name"] = "" });
            Assert.StartsWith("<div class=\"modal", browser.LastPage.TrimStart());
        }
    }

    [Fact]
    public async Task TheIncomingTablesAddLeadsToANewDocumentAndARowsEditIsSaved()
    {
        var (browser, centre) = await AdminAtWork();
        var shop = factory.Add(new Shops { ShopName = "فروشگاه ویرایش", LocationID = centre.Id });
        var document = factory.Add(new AssetsDocuments { DocNo = "IN-EDIT", DocDate = new DateTime(2024, 4, 29), LocationID = centre.Id, ShopID = shop.ShopID, AssetsDocumentKind = AssetsDocumentKind.InCome });

        // Render with no id answers a redirect to the Create page instead of a form.
        var response = await browser.Get("/Assets/IncomeAssetsDocuments/Render", ajax: true);
        Assert.Equal("/Assets/IncomeAssetsDocuments/Create", response.Headers.Location!.OriginalString);
        // Edit is opened with row=undefined, as the table's row button sends it. The form shows
        // the stored number and the stored date in the Persian calendar.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/IncomeAssetsDocuments/Edit?id={document.AssetsDocumentsID}&row=undefined", ajax: true)).StatusCode);
        Assert.Equal(("IN-EDIT", "1403/02/10"), (Field(browser.LastPage, "DocNo"), Field(browser.LastPage, "DocDate")));
        // The document's stored shop is the selected option of the shop list.
        Assert.Contains($"<option selected=\"selected\" value=\"{shop.ShopID}\">فروشگاه ویرایش</option>", browser.LastPage);
        // The post changes the number and moves the date one day later, stored as the next
        // Gregorian day. Type 2 becomes Permanent, and the cleared shop is saved as null.
        await browser.Post($"/Assets/IncomeAssetsDocuments/Edit/{document.AssetsDocumentsID}", new()
        {
            ["AssetsDocumentsID"] = document.AssetsDocumentsID.ToString(), ["DocNo"] = "IN-EDIT2", ["DocDate"] = "1403/02/11", ["AssetsDocumentType"] = "2", ["ShopID"] = ""
        });
        var saved = factory.Query(db => db.AssetsDocuments.Single(d => d.AssetsDocumentsID == document.AssetsDocumentsID));
        Assert.Equal(("IN-EDIT2", new DateTime(2024, 4, 30), AssetsDocumentType.Permanent, (int?)null), (saved.DocNo, saved.DocDate.Date, saved.AssetsDocumentType, saved.ShopID));
    }

    [Fact]
    public async Task AdminRegistersAnIncomingDocumentThenDeletesIt()
    {
        var (browser, centre) = await AdminAtWork();
        var shop = factory.Add(new Shops { ShopName = "فروشگاه سپید", LocationID = centre.Id });
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/IncomeAssetsDocuments")).StatusCode);
        Assert.Contains("/Assets/IncomeAssetsDocuments/GetData", browser.LastPage);

        await browser.Get("/Assets/IncomeAssetsDocuments/Create");
        Assert.Contains("فروشگاه سپید", browser.LastPage);
        // The form has no kind or location. The action sets InCome and the signed-in centre, and
        // stores the Persian date as its Gregorian equivalent.
        var response = await browser.Post("/Assets/IncomeAssetsDocuments/Create", new()
        {
            ["DocNo"] = "IN-100", ["DocDate"] = "1403/02/10", ["AssetsDocumentType"] = "2", ["ShopID"] = shop.ShopID.ToString(), ["Description"] = "خرید سالانه"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        var document = factory.Query(db => db.AssetsDocuments.Single(d => d.DocNo == "IN-100"));
        Assert.Equal((AssetsDocumentKind.InCome, AssetsDocumentType.Permanent, centre.Id, shop.ShopID, new DateTime(2024, 4, 29)),
            (document.AssetsDocumentKind, document.AssetsDocumentType, document.LocationID, document.ShopID.Value, document.DocDate));
        await browser.Get("/Assets/IncomeAssetsDocuments/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("IN-100", browser.LastPage);
        Assert.Contains("فروشگاه سپید", browser.LastPage);

        // The details page shows the date back in the Persian calendar, as it was typed.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/IncomeAssetsDocuments/Details/{document.AssetsDocumentsID}")).StatusCode);
        Assert.Contains("1403/02/10", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/IncomeAssetsDocuments/Indexold")).StatusCode);
        Assert.Contains("IN-100", browser.LastPage);
        // The GET delete page shows the document; the POST removes it and redirects.
        await browser.Get($"/Assets/IncomeAssetsDocuments/Delete/{document.AssetsDocumentsID}");
        Assert.Contains("IN-100", browser.LastPage);
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/Assets/IncomeAssetsDocuments/Delete/{document.AssetsDocumentsID}", new())).StatusCode);
        Assert.False(factory.Query(db => db.AssetsDocuments.Any(d => d.DocNo == "IN-100")));
    }

    [Fact]
    public async Task AdminIssuesADocumentToASectionWithTwoGoods()
    {
        var (browser, centre) = await AdminAtWork();
        // A ward under the first centre, which the Create page must offer as the destination.
        var ward = factory.Add(new Locations { LocationName = "انبار بخش اموال", ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 });
        var chair = AddGoods(centre.Id, "صندلی");
        var desk = AddGoods(centre.Id, "میز تحریر");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/IssuedAssetsDocuments")).StatusCode);
        Assert.Contains("/Assets/IssuedAssetsDocuments/GetData", browser.LastPage);

        await browser.Get("/Assets/IssuedAssetsDocuments/Create");
        Assert.Contains("انبار بخش اموال", browser.LastPage);
        // documentid=0 opens the goods form for a document that does not exist yet.
        await browser.Get("/Assets/IssuedAssetsDocuments/AddGoods?documentid=0", ajax: true);
        Assert.Contains("صندلی", browser.LastPage);
        // Posting AssetsDocumentID 0 saves the header and its first line, four chairs, together.
        // The destination is the ward, and DocDescription becomes the document's Description.
        var response = await browser.Post("/Assets/IssuedAssetsDocuments/AddGoods", new()
        {
            ["AssetsDocumentID"] = "0", ["DocNo"] = "OUT-7", ["DocDate"] = "1403/03/01", ["AssetsDocumentType"] = "1", ["LocationID"] = ward.Id.ToString(),
            ["UserID"] = "", ["DocDescription"] = "تجهیز بخش", ["GoodsID"] = chair.GoodsID.ToString(), ["Qty"] = "4", ["InPrice"] = "1500000", ["OutPrice"] = "0"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        var document = factory.Query(db => db.AssetsDocuments.Single(d => d.DocNo == "OUT-7"));
        Assert.Equal((AssetsDocumentKind.Issued, ward.Id, "تجهیز بخش"), (document.AssetsDocumentKind, document.LocationID, document.Description));

        // Following the redirect shows the new header with its number and Persian date.
        await browser.Get(response.Headers.Location!.ToString());
        Assert.Equal(("OUT-7", "1403/03/01"), (Field(browser.LastPage, "DocNo"), Field(browser.LastPage, "DocDate")));
        await browser.Get($"/Assets/IssuedAssetsDocuments/AddGoods?documentid={document.AssetsDocumentsID}", ajax: true);
        // With the real document id the same action adds only a line and redirects to IndexDoc for
        // that document.
        response = await browser.Post("/Assets/IssuedAssetsDocuments/AddGoods", new()
        {
            ["AssetsDocumentID"] = document.AssetsDocumentsID.ToString(), ["DocNo"] = "OUT-7", ["DocDate"] = "1403/03/01",
            ["GoodsID"] = desk.GoodsID.ToString(), ["Qty"] = "2", ["persianManufactureDate"] = "1402/12/01"
        });
        Assert.Equal($"/Assets/IssuedAssetsDocuments/IndexDoc?docId={document.AssetsDocumentsID}", response.Headers.Location!.ToString());
        await browser.Get(response.Headers.Location!.ToString());
        // The line's manufacture date is shown in the Persian calendar, as posted.
        Assert.Contains("1402/12/01", browser.LastPage);
        Assert.Contains("<td>میز تحریر</td>", browser.LastPage);
        // In DetailID order the chair line comes first, then the desk line.
        var lines = factory.Query(db => db.AssetsDocumentsDetails.Where(l => l.AssetsDocumentID == document.AssetsDocumentsID).OrderBy(l => l.DetailID).Select(l => l.GoodsID).ToList());
        Assert.Equal(new[] { chair.GoodsID, desk.GoodsID }, lines);

        await browser.Get("/Assets/IssuedAssetsDocuments/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("OUT-7", browser.LastPage);
        Assert.Contains("انبار بخش اموال", browser.LastPage);

        // the table's row buttons, and the document's page
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/IssuedAssetsDocuments/Details/{document.AssetsDocumentsID}")).StatusCode);
        // Render with a document id redirects to that document's page instead of returning a
        // modal.
        response = await browser.Get($"/Assets/IssuedAssetsDocuments/Render?id={document.AssetsDocumentsID}&row=undefined", ajax: true);
        Assert.Equal($"/Assets/IssuedAssetsDocuments/IndexDoc?docId={document.AssetsDocumentsID}", response.Headers.Location!.ToString());
        // Both the details partial and the print menu list the chair line with quantity 4. They
        // are given the document as AssetsDocumentsID and locationid 0.
        foreach (var action in new[] { "RenderDeatils", "PrintMenu" })
        {
            await browser.Get($"/Assets/IssuedAssetsDocuments/{action}?AssetsDocumentsID={document.AssetsDocumentsID}&locationid=0", ajax: true);
            Assert.Contains("<td>صندلی</td><td>4</td>", browser.LastPage);
        }

        // Another centre's document takes no goods from here.
        var other = factory.Add(new Locations { LocationName = "مرکز دیگر اموال", LocationTypeID = 1, LocationActivityTypeID = 1 });
        var foreign = factory.Add(new AssetsDocuments { AssetsDocumentKind = AssetsDocumentKind.Issued, DocNo = "OUT-19", DocDate = DateTime.Today, LocationID = other.Id });
        await browser.Get($"/Assets/IssuedAssetsDocuments/AddGoods?documentid={foreign.AssetsDocumentsID}", ajax: true);
        await browser.Post("/Assets/IssuedAssetsDocuments/AddGoods", new()
        {
            ["AssetsDocumentID"] = foreign.AssetsDocumentsID.ToString(), ["DocNo"] = "OUT-19", ["DocDate"] = "1403/03/01", ["LocationID"] = other.Id.ToString(),
            ["GoodsID"] = chair.GoodsID.ToString(), ["Qty"] = "1"
        });
        // No line joins the foreign document, and no further document appears for the other
        // centre.
        Assert.False(factory.Query(db => db.AssetsDocumentsDetails.Any(l => l.AssetsDocumentID == foreign.AssetsDocumentsID) || db.AssetsDocuments.Count(d => d.LocationID == other.Id) > 1));
    }

    /// <summary>
    /// A header saved through Create without goods gets kind Issued and the signed-in centre, shows
    /// its Persian date on the details page, and can be deleted.
    /// </summary>
    [Fact]
    public async Task AnIssuedHeaderSavedAloneIsShownAndDeleted()
    {
        var (browser, centre) = await AdminAtWork();
        await browser.Get("/Assets/IssuedAssetsDocuments/Create");
        var response = await browser.Post("/Assets/IssuedAssetsDocuments/Create", new() { ["DocNo"] = "OUT-8", ["DocDate"] = "1403/04/05", ["AssetsDocumentType"] = "1", ["Description"] = "بدون کالا" });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        var document = factory.Query(db => db.AssetsDocuments.Single(d => d.DocNo == "OUT-8"));
        Assert.Equal((AssetsDocumentKind.Issued, centre.Id), (document.AssetsDocumentKind, document.LocationID));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/IssuedAssetsDocuments/Details/{document.AssetsDocumentsID}")).StatusCode);
        Assert.Contains("1403/04/05", browser.LastPage);
        await browser.Get($"/Assets/IssuedAssetsDocuments/Delete/{document.AssetsDocumentsID}");
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/Assets/IssuedAssetsDocuments/Delete/{document.AssetsDocumentsID}", new())).StatusCode);
        Assert.False(factory.Query(db => db.AssetsDocuments.Any(d => d.DocNo == "OUT-8")));
    }

    [Fact]
    public async Task TheDocumentAndLinePagesCreateEditAndDelete()
    {
        var (browser, centre) = await AdminAtWork();
        var goods = AddGoods(centre.Id, "پرینتر");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/AssetsDocuments")).StatusCode);
        await browser.Get("/Assets/AssetsDocuments/Create");
        // These scaffolded pages take DocDate in ISO date-time form, not Persian, and take kind,
        // location and totals as plain fields.
        var response = await browser.Post("/Assets/AssetsDocuments/Create", new()
        {
            ["DocNo"] = "DOC-1", ["DocDate"] = "2024-05-01T10:00", ["AssetsDocumentType"] = "1", ["AssetsDocumentKind"] = "1",
            ["TotalInPrice"] = "0", ["TotalOutPrice"] = "0", ["LocationID"] = centre.Id.ToString(), ["ShopID"] = "", ["UserID"] = ""
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        var created = factory.Query(db => db.AssetsDocuments.Single(d => d.DocNo == "DOC-1"));
        var id = created.AssetsDocumentsID;
        await browser.Get("/Assets/AssetsDocuments");
        Assert.Contains("DOC-1", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/AssetsDocuments/Details/{id}")).StatusCode);

        await browser.Get($"/Assets/AssetsDocuments/Edit/{id}");
        // InsertBy, InsertDate and RowVersion are copied from the edit page into the post, so the
        // saved row keeps its insert stamp; InsertBy is compared with the created row below.
        var form = new Dictionary<string, string>
        {
            ["AssetsDocumentsID"] = id.ToString(), ["DocNo"] = "DOC-2", ["DocDate"] = "2024-05-01T10:00", ["AssetsDocumentType"] = "2", ["AssetsDocumentKind"] = "1",
            ["TotalInPrice"] = "500", ["TotalOutPrice"] = "0", ["LocationID"] = centre.Id.ToString(), ["IsActive"] = "true",
            ["InsertBy"] = Field(browser.LastPage, "InsertBy"), ["InsertDate"] = Field(browser.LastPage, "InsertDate"), ["RowVersion"] = Field(browser.LastPage, "RowVersion")
        };
        Assert.Equal(HttpStatusCode.Redirect, (await browser.Post($"/Assets/AssetsDocuments/Edit/{id}", form)).StatusCode);
        var edited = factory.Query(db => db.AssetsDocuments.Single(d => d.AssetsDocumentsID == id));
        Assert.Equal(("DOC-2", 500m, created.InsertBy), (edited.DocNo, edited.TotalInPrice, edited.InsertBy));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Assets/AssetsDocumentsDetails")).StatusCode);
        await browser.Get("/Assets/AssetsDocumentsDetails/Create");
        // The line create takes the document id and goods id directly as form fields.
        await browser.Post("/Assets/AssetsDocumentsDetails/Create", new()
        {
            ["AssetsDocumentID"] = id.ToString(), ["GoodsID"] = goods.GoodsID.ToString(), ["Qty"] = "3", ["InPrice"] = "100", ["OutPrice"] = "0"
        });
        var line = factory.Query(db => db.AssetsDocumentsDetails.Single(l => l.AssetsDocumentID == id));
        await browser.Get("/Assets/AssetsDocumentsDetails");
        Assert.Contains("پرینتر", browser.LastPage);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/Assets/AssetsDocumentsDetails/Details/{line.DetailID}")).StatusCode);
        await browser.Get($"/Assets/AssetsDocumentsDetails/Edit/{line.DetailID}");
        // Quantity goes from 3 to 5, with the insert stamps and RowVersion again copied from the
        // line's edit page.
        await browser.Post($"/Assets/AssetsDocumentsDetails/Edit/{line.DetailID}", new()
        {
            ["DetailID"] = line.DetailID.ToString(), ["AssetsDocumentID"] = id.ToString(), ["GoodsID"] = goods.GoodsID.ToString(), ["Qty"] = "5", ["InPrice"] = "100", ["OutPrice"] = "0",
            ["IsActive"] = "true", ["InsertBy"] = Field(browser.LastPage, "InsertBy"), ["InsertDate"] = Field(browser.LastPage, "InsertDate"), ["RowVersion"] = Field(browser.LastPage, "RowVersion")
        });
        Assert.Equal(5m, factory.Query(db => db.AssetsDocumentsDetails.Single(l => l.DetailID == line.DetailID).Qty));

        // The line is deleted first, then its document; afterwards neither may remain.
        await browser.Get($"/Assets/AssetsDocumentsDetails/Delete/{line.DetailID}");
        await browser.Post($"/Assets/AssetsDocumentsDetails/Delete/{line.DetailID}", new());
        await browser.Get($"/Assets/AssetsDocuments/Delete/{id}");
        await browser.Post($"/Assets/AssetsDocuments/Delete/{id}", new());
        Assert.False(factory.Query(db => db.AssetsDocuments.Any(d => d.AssetsDocumentsID == id) || db.AssetsDocumentsDetails.Any(l => l.DetailID == line.DetailID)));
    }

    /// <summary>
    /// For each catalogue controller, renaming one row to another row's name answers the
    /// duplicate-name message with IsValid False. The final check shows every renamed row kept its
    /// old name.
    /// </summary>
    [Fact]
    public async Task RenamingToANameInUseIsRefused()
    {
        var (browser, centre) = await AdminAtWork();
        factory.Add(new GoodsCategory { CategoryName = "دسته تکراری", LocationID = centre.Id });
        var category = factory.Add(new GoodsCategory { CategoryName = "دسته دیگر", LocationID = centre.Id });
        factory.Add(new GoodsType { TypeName = "نوع تکراری" });
        var type = factory.Add(new GoodsType { TypeName = "نوع دیگر" });
        factory.Add(new GoodsUnit { UnitName = "واحد تکراری" });
        var unit = factory.Add(new GoodsUnit { UnitName = "واحد دیگر" });
        factory.Add(new Shops { ShopName = "فروشگاه تکراری", LocationID = centre.Id });
        var shop = factory.Add(new Shops { ShopName = "فروشگاه دیگر", LocationID = centre.Id });
        var taken = AddGoods(centre.Id, "کالای تکراری");
        var goods = AddGoods(centre.Id, "کالای دیگر");

        // Each form carries the row's own id, so these are updates, not inserts; the goods form
        // also sends its code, category, type, unit and kind besides the taken name.
        foreach (var (controller, form) in new (string, Dictionary<string, string>)[]
        {
            ("GoodsCategories", new() { ["CategoryID"] = category.CategoryID.ToString(), ["CategoryName"] = "دسته تکراری" }),
            ("GoodsTypes", new() { ["TypeID"] = type.TypeID.ToString(), ["TypeName"] = "نوع تکراری" }),
            ("GoodsUnits", new() { ["Id"] = unit.Id.ToString(), ["UnitName"] = "واحد تکراری" }),
            ("Shops", new() { ["ShopID"] = shop.ShopID.ToString(), ["ShopName"] = "فروشگاه تکراری" }),
            ("Goods", new()
            {
                ["GoodsID"] = goods.GoodsID.ToString(), ["Name"] = taken.Name, ["Code"] = "9", ["CategoryID"] = goods.CategoryID.ToString(),
                ["TypeID"] = goods.TypeID.ToString(), ["UnitID"] = goods.UnitID.ToString(), ["GoodsKind"] = "1"
            })
        })
        {
            await browser.Get($"/Assets/{controller}/Render?id=0", ajax: true);
            await browser.Post($"/Assets/{controller}/CreateOrUpdate", form);
            Assert.Contains("نام تکراری است", browser.LastPage);
            Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        }
        Assert.Equal(("دسته دیگر", "نوع دیگر", "واحد دیگر", "فروشگاه دیگر", "کالای دیگر"), factory.Query(db => (
            db.GoodsCategories.Single(c => c.CategoryID == category.CategoryID).CategoryName, db.GoodsTypes.Single(t => t.TypeID == type.TypeID).TypeName,
            db.GoodsUnits.Single(u => u.Id == unit.Id).UnitName, db.Shops.Single(s => s.ShopID == shop.ShopID).ShopName, db.Goods.Single(g => g.GoodsID == goods.GoodsID).Name)));
    }

    /// <summary>
    /// A goods item with empty name and code gets both required messages. An issued line posted
    /// with an empty number and date answers 200 with the form and its messages instead of a
    /// redirect, and adds no document.
    /// </summary>
    [Fact]
    public async Task GoodsAndIssuedLinesWithoutTheirRequiredFieldsAreRefused()
    {
        var (browser, _) = await AdminAtWork();
        await browser.Get("/Assets/Goods/Render?id=0", ajax: true);
        await browser.Post("/Assets/Goods/CreateOrUpdate", new() { ["Name"] = "", ["Code"] = "", ["GoodsKind"] = "1" });
        Assert.Contains("مقدار نام ضروری است", browser.LastPage);
        Assert.Contains("مقدار کد ضروری است", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);

        await browser.Get("/Assets/IssuedAssetsDocuments/AddGoods?documentid=0", ajax: true);
        // Document count before the refused post, compared after it to show nothing was saved.
        var count = factory.Query(db => db.AssetsDocuments.Count());
        var response = await browser.Post("/Assets/IssuedAssetsDocuments/AddGoods", new() { ["AssetsDocumentID"] = "0", ["DocNo"] = "", ["DocDate"] = "", ["Qty"] = "2" });
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("شماره سند شماره سند", browser.LastPage);
        Assert.Contains("تاریخ نمیتواند خالی باشد", browser.LastPage);
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
        Assert.Equal(count, factory.Query(db => db.AssetsDocuments.Count()));
    }

    /// <summary>
    /// A shop and an incoming document belong to another centre. The lists omit them and the shop's
    /// form does not show it. Saving the shop, deleting the document and opening either details
    /// page all answer 404, and both rows stay as they were.
    /// </summary>
    [Fact]
    public async Task TheShopsAndDocumentsOfAnotherCentreStayOutOfReach()
    {
        var (browser, _) = await AdminAtWork();
        var other = factory.Add(new Locations { LocationName = "مرکز دیگر اموال", LocationTypeID = 1, LocationActivityTypeID = 1 });
        var shop = factory.Add(new Shops { ShopName = "فروشگاه بیگانه", LocationID = other.Id });
        var document = factory.Add(new AssetsDocuments { DocNo = "FOREIGN-1", DocDate = DateTime.Today, LocationID = other.Id, AssetsDocumentKind = AssetsDocumentKind.InCome });

        await browser.Get("/Assets/Shops/GetData?offset=0&limit=50", ajax: true);
        Assert.DoesNotContain("فروشگاه بیگانه", browser.LastPage);
        await browser.Get($"/Assets/Shops/Render?id={shop.ShopID}", ajax: true);
        Assert.DoesNotContain("فروشگاه بیگانه", browser.LastPage);
        var response = await browser.Post("/Assets/Shops/CreateOrUpdate", new() { ["ShopID"] = shop.ShopID.ToString(), ["ShopName"] = "ربوده" });
        Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);

        await browser.Get("/Assets/IncomeAssetsDocuments/GetData?offset=0&limit=50", ajax: true);
        Assert.DoesNotContain("FOREIGN-1", browser.LastPage);
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/Assets/IncomeAssetsDocuments/Details/{document.AssetsDocumentsID}")).StatusCode);
        await browser.Get("/Assets/IncomeAssetsDocuments/Create");
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Post($"/Assets/IncomeAssetsDocuments/Delete/{document.AssetsDocumentsID}", new())).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await browser.Get($"/Assets/IssuedAssetsDocuments/Details/{document.AssetsDocumentsID}")).StatusCode);
        Assert.True(factory.Query(db => db.AssetsDocuments.Any(d => d.DocNo == "FOREIGN-1") && db.Shops.Any(s => s.ShopID == shop.ShopID && s.ShopName == "فروشگاه بیگانه")));
    }
}
