/*
 * Exercises the drug store's catalogue screens through a signed-in Browser: companies and dosage
 * types by form posts, and drugs as MasterServices with a drug group and subcategory. The drug
 * groups are seeded directly by AddDrugGroup, and PostMedicine builds the full medicine form so
 * tests vary only name, Id and description. Each test checks the hidden IsValid marker or the
 * error text in the returned page, then reads the stored rows through factory.Query. Names carry a
 * per-test word so tests sharing the database do not collide.
 */
using System.Net;
using Entities.HIS;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The drug store's catalogues: drug companies, drug dosage types and the drug and supply list
/// (MasterServices marked as drugs).
/// </summary>
public class DrugstoreCataloguesTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// A fresh browser signed in at the first centre for each test.
    /// </summary>
    private async Task<Browser> AdminAtWork()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        return browser;
    }

    /// <summary>
    /// A drug group with one subcategory, as the HISAdmin group screens would make them.
    /// </summary>
    private (int Group, int Sub) AddDrugGroup(string name)
    {
        // The group is marked as a drug group, and the subcategory is added after it so it can
        // refer to the group's Id.
        var group = factory.Add(new MasterServiceGroupCategory { GroupCategoryName = "دارو " + name, ServiceType = "12", IsDrugGroup = true });
        var sub = factory.Add(new MasterServiceSubCategory { SubCategoryName = "زیرگروه " + name, GroupCategoryId = group.Id });
        return (group.Id, sub.Id);
    }

    private async Task PostMedicine(Browser browser, (int Group, int Sub) group, string name, long id = 0, string description = null)
    {
        // Id and MasterServiceId both carry the drug's Id, zero for a new one; DrugForm "1" is
        // read back as TabletOral in the medicine test, and every post sends the same national
        // code.
        var form = new Dictionary<string, string>
        {
            ["Id"] = id.ToString(), ["MasterServiceId"] = id.ToString(), ["ServiceName"] = name, ["DisplayServiceName"] = name + " نمایشی",
            ["GroupCategoryId"] = group.Group.ToString(), ["SubCategoryId"] = group.Sub.ToString(), ["DrugForm"] = "1",
            ["NationalCode"] = "12345", ["IsActive"] = "true"
        };
        // Description is left out of the form unless given, so a creating post sends none.
        if (description != null)
            form["Description"] = description;
        await browser.Post("/Drugstore/Medicine/CreateOrUpdate", form);
    }

    [Fact]
    public async Task AdminAddsADrugCompanyAndEditsIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/DrugCompany")).StatusCode);
        Assert.Contains("/Drugstore/DrugCompany/GetData", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/DrugCompany/Render?id=0", ajax: true)).StatusCode);
        await browser.Post("/Drugstore/DrugCompany/CreateOrUpdate", new()
        {
            ["Id"] = "0", ["Name"] = "داروسازی سها", ["PhoneNumber"] = "02166001122", ["Manager"] = "احمدی", ["SaleMan"] = "رضایی"
        });
        // The returned form holds IsValid True when the save succeeded.
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var company = factory.Query(db => db.DrugCompany.Single(c => c.Name == "داروسازی سها"));
        // No IsActive was posted, yet the new company is active.
        Assert.True(company.IsActive);
        await browser.Get("/Drugstore/DrugCompany/GetData?offset=0&limit=50&search=سها", ajax: true);
        Assert.Contains("\"Name\":\"داروسازی سها\"", browser.LastPage);
        Assert.Contains("\"SaleMan\":\"رضایی\"", browser.LastPage);

        // The edit form shows the company as it is, its state included.
        await browser.Get($"/Drugstore/DrugCompany/Render?id={company.Id}", ajax: true);
        Assert.Contains("02166001122", browser.LastPage);
        // The checked attribute may come before or after the name, so both orders are accepted.
        Assert.Matches("checked=\"checked\"[^>]*name=\"IsActive\"|name=\"IsActive\"[^>]*checked=\"checked\"", browser.LastPage);
        // The edit posts IsActive false and a new accounting contact, and the stored row must show
        // both with the new phone.
        await browser.Post("/Drugstore/DrugCompany/CreateOrUpdate", new()
        {
            ["Id"] = company.Id.ToString(), ["Name"] = "داروسازی سها", ["PhoneNumber"] = "02166003344", ["Accounting"] = "کریمی", ["IsActive"] = "false"
        });
        var edited = factory.Query(db => db.DrugCompany.Single(c => c.Id == company.Id));
        Assert.Equal(("02166003344", "کریمی", false), (edited.PhoneNumber, edited.Accounting, edited.IsActive));
    }

    [Fact]
    public async Task AdminAddsADosageTypeAndEditsIt()
    {
        var browser = await AdminAtWork();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/DrugDosage")).StatusCode);
        Assert.Contains("/Drugstore/DrugDosage/GetData", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/DrugDosage/Render?id=0", ajax: true)).StatusCode);
        await browser.Post("/Drugstore/DrugDosage/CreateOrUpdate", new() { ["Id"] = "0", ["Name"] = "هر هشت ساعت", ["Description"] = "پس از غذا" });
        var dosage = factory.Query(db => db.DrugDosageType.Single(d => d.Name == "هر هشت ساعت"));
        await browser.Get("/Drugstore/DrugDosage/GetData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"Name\":\"هر هشت ساعت\"", browser.LastPage);
        // The active flag is matched under the lowercase key isActive in this payload.
        Assert.Contains("\"isActive\":true", browser.LastPage);

        await browser.Get($"/Drugstore/DrugDosage/Render?id={dosage.Id}", ajax: true);
        Assert.Contains("پس از غذا", browser.LastPage);
        Assert.Matches("checked=\"checked\"[^>]*name=\"IsActive\"|name=\"IsActive\"[^>]*checked=\"checked\"", browser.LastPage);
        // The rename keeps IsActive true, and the stored row must show the new name and still be
        // active.
        await browser.Post("/Drugstore/DrugDosage/CreateOrUpdate", new() { ["Id"] = dosage.Id.ToString(), ["Name"] = "هر دوازده ساعت", ["IsActive"] = "true" });
        var edited = factory.Query(db => db.DrugDosageType.Single(d => d.Id == dosage.Id));
        Assert.Equal(("هر دوازده ساعت", true), (edited.Name, edited.IsActive));
    }

    [Fact]
    public async Task CompanyAndDosageFormsRefuseALongDescriptionAndAnUnknownId()
    {
        var browser = await AdminAtWork();
        // Both catalogues share the same form rules, so the same steps run on each.
        foreach (var controller in new[] { "DrugCompany", "DrugDosage" })
        {
            await browser.Get($"/Drugstore/{controller}/Render?id=0", ajax: true);
            // 501 characters is one more than the 500 the refusal message mentions.
            await browser.Post($"/Drugstore/{controller}/CreateOrUpdate", new() { ["Id"] = "0", ["Name"] = "بلند " + controller, ["Description"] = new string('ا', 501) });
            Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"False\"", browser.LastPage);
            Assert.Contains("500", browser.LastPage);

            // An Id that does not exist gives a read-error message on the form and a 404 on
            // posting.
            await browser.Get($"/Drugstore/{controller}/Render?id=987654", ajax: true);
            Assert.Contains("خطا در خواندن داده ها", browser.LastPage);
            var answer = await browser.Post($"/Drugstore/{controller}/CreateOrUpdate", new() { ["Id"] = "987654", ["Name"] = "ناموجود" });
            Assert.Equal(HttpStatusCode.NotFound, answer.StatusCode);
        }
        // Neither over-long entry was saved.
        Assert.False(factory.Query(db => db.DrugCompany.Any(c => c.Name == "بلند DrugCompany") || db.DrugDosageType.Any(d => d.Name == "بلند DrugDosage")));
    }

    [Fact]
    public async Task AdminAddsAMedicineAndEditsIt()
    {
        var browser = await AdminAtWork();
        var group = AddDrugGroup("قلبی");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/Medicine")).StatusCode);
        // The list page's group filter offers the new drug group.
        Assert.Contains($"<option value=\"{group.Group}\">دارو قلبی</option>", browser.LastPage);
        // Opening the page records a visit under the Medicine controller and Drugstore area.
        Assert.True(factory.Query(db => db.UserVisitedPageHistory.Any(h => h.ControllerName == "Medicine" && h.AreaName == "Drugstore")));

        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/Drugstore/Medicine/Render?id=0", ajax: true)).StatusCode);
        Assert.Contains("دارو قلبی", browser.LastPage);
        // Render returns only the form fragment, not a full page.
        Assert.DoesNotContain("<html", browser.LastPage);
        await browser.Get($"/Drugstore/Medicine/GetSubCategories?id={group.Group}&ignoreContract=true", ajax: true);
        // The subcategory lookup for the group returns the new subcategory.
        Assert.Contains($"\"SubCategoryId\":{group.Sub}", browser.LastPage);
        await browser.Get("/Drugstore/Medicine/Render?id=0", ajax: true);
        await PostMedicine(browser, group, "آتورواستاتین 20");
        Assert.Contains("name=\"IsValid\" type=\"hidden\" value=\"True\"", browser.LastPage);
        var drug = factory.Query(db => db.MasterServices.Single(s => s.ServiceName == "آتورواستاتین 20"));
        // The post saved a drug in the chosen subcategory with the tablet form.
        Assert.Equal((true, group.Sub, Entities.Drugstores.DrugForm.TabletOral), (drug.IsDrug, drug.SubCategoryId, drug.DrugForm));
        await browser.Get($"/Drugstore/Medicine/GetData?offset=0&limit=50&GroupCategoryId={group.Group}", ajax: true);
        // The list JSON uses the Persian column titles as keys.
        Assert.Contains("\"نام\":\"آتورواستاتین 20\"", browser.LastPage);
        Assert.Contains("\"دسته\":\"زیرگروه قلبی\"", browser.LastPage);

        await browser.Get($"/Drugstore/Medicine/Render?id={drug.Id}", ajax: true);
        Assert.Contains("آتورواستاتین 20 نمایشی", browser.LastPage);
        // The edit renames the drug and adds a description to the same row.
        await PostMedicine(browser, group, "آتورواستاتین 40", drug.Id, "پس از شام");
        var edited = factory.Query(db => db.MasterServices.Single(s => s.Id == drug.Id));
        Assert.Equal(("آتورواستاتین 40", "پس از شام"), (edited.ServiceName, edited.Description));
    }

    [Fact]
    public async Task TheMedicineListFiltersByGroupAndSortsByName()
    {
        var browser = await AdminAtWork();
        var group = AddDrugGroup("گوارش");
        var other = AddDrugGroup("پوست");
        // Two drugs in one group and one in another; the leading letters fix their alphabetical
        // order.
        foreach (var (g, name) in new[] { (group, "الف پنتوپرازول"), (group, "ب امپرازول"), (other, "ج کرم") })
            factory.Add(new MasterService { ServiceName = name, DisplayServiceName = name, NationalCode = "9", IsDrug = true, GroupCategoryId = g.Group, SubCategoryId = g.Sub });

        await browser.Get($"/Drugstore/Medicine/GetData?offset=0&limit=50&GroupCategoryId={group.Group}&sort=نام&order=desc", ajax: true);
        var page = browser.LastPage;
        // Filtering by group leaves two rows and drops the other group's drug.
        Assert.Contains("\"total\":2", page);
        Assert.DoesNotContain("ج کرم", page);
        // A descending sort by name puts the drug starting with the second letter first.
        Assert.True(page.IndexOf("ب امپرازول") < page.IndexOf("الف پنتوپرازول"));
        await browser.Get($"/Drugstore/Medicine/GetData?offset=0&limit=50&GroupCategoryId={group.Group}&sort=نام نمایشی&order=asc", ajax: true);
        // An ascending sort by display name puts the drug starting with the first letter first.
        Assert.True(browser.LastPage.IndexOf("الف پنتوپرازول") < browser.LastPage.IndexOf("ب امپرازول"));
    }

    [Fact]
    public async Task AMedicineNeedsANameThatNoOtherHas()
    {
        var browser = await AdminAtWork();
        var group = AddDrugGroup("عفونی");
        await browser.Get("/Drugstore/Medicine/Render?id=0", ajax: true);
        // An empty name is refused with the message asking for a name.
        await PostMedicine(browser, group, "");
        Assert.Contains("لطفا یک نام انتخاب نمایید", browser.LastPage);

        await PostMedicine(browser, group, "سفکسیم 400");
        // This name differs from the saved one only by a missing space and is still refused as a
        // duplicate, so the count of such names stays one.
        await PostMedicine(browser, group, "سفکسیم400");
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal(1, factory.Query(db => db.MasterServices.Count(s => s.ServiceName.StartsWith("سفکسیم"))));

        // Renaming another drug to a name in use is refused too, and leaves it as it was.
        await PostMedicine(browser, group, "آزیترومایسین");
        var second = factory.Query(db => db.MasterServices.Single(s => s.ServiceName == "آزیترومایسین"));
        await browser.Get($"/Drugstore/Medicine/Render?id={second.Id}", ajax: true);
        // Renaming the second drug to the first drug's name is refused, and its stored name is
        // unchanged.
        await PostMedicine(browser, group, "سفکسیم 400", second.Id);
        Assert.Contains("نام تکراری است", browser.LastPage);
        Assert.Equal("آزیترومایسین", factory.Query(db => db.MasterServices.Single(s => s.Id == second.Id).ServiceName));
    }
}
