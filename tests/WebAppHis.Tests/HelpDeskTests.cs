/*
 * Follows help-desk requests through their states using the RequestWards and RoleTaskworks pages.
 * MakeDesk writes each test's wards, role, performer and task straight into PortalDbContext; Raise
 * files a request from the asking ward to the answering ward, Refer posts the answering ward's
 * referral to a performer, and Row reads the request back with its referral rows. The tests chain
 * these in order, since a request must be referred and marked ready before the requester may
 * complete it. They check both the stored status and the messages shown when a step is taken out
 * of turn or a required field is missing.
 */
using System.Net;
using Data;
using Entities.HelpDesk;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace WebAppHis.Tests;

/// <summary>
/// The help desk (RequestWards): a ward of the first centre asks another ward for a job, the
/// answering ward rejects it or refers it to a performer of one of its roles, the performer marks
/// it ready, and the requester completes it and scores the work.
/// </summary>
public class HelpDeskTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// An asking ward and an answering ward of the first centre; the answering ward's role (made
    /// on the roles screen, tested elsewhere, so here directly) with one performer and one task.
    /// </summary>
    private record Desk(int AskingWardId, int AnsweringWardId, string RoleId, string PerformerId, int TaskId);

    /// <summary>
    /// Builds the data in its own DI scope; the first save gives keys to the wards, role and user,
    /// which the location-role link, the user-role link and the task of the second save need.
    /// </summary>
    private Desk MakeDesk(string name)
    {
        using var scope = factory.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<PortalDbContext>();
        // Both wards sit under the first centre, found by its name.
        var centre = db.Locations.Single(l => l.LocationName == DatabaseStartup.FirstCentreName);
        var asking = new Locations { LocationName = "بخش " + name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 };
        var answering = new Locations { LocationName = "فاوا " + name, ParentLocationID = centre.Id, LocationTypeID = 1, LocationActivityTypeID = 1 };
        // NormalizedName is set explicitly, to the same text as the name.
        var role = new Role("پشتیبانی " + name) { NormalizedName = "پشتیبانی " + name };
        var performer = new User { UserName = "it-" + name, FirstName = "علی", LastName = "کارشناس " + name, IsActive = true };
        db.AddRange(asking, answering, role, performer);
        db.SaveChanges();
        // Score 7 is the value later shown beside the task's title and returned by GetTaskWork.
        var task = new RoleTaskwork { Title = "نصب چاپگر " + name, Description = "نصب", RoleID = role.Id, Score = 7 };
        db.AddRange(new LocationRoles { LocationId = answering.Id, RoleID = role.Id }, new UserRole { UserId = performer.Id, RoleId = role.Id }, task);
        db.SaveChanges();
        return new Desk(asking.Id, answering.Id, role.Id, performer.Id, task.RoleTaskworkId);
    }

    /// <summary>
    /// Opens the create form, then posts it with priority 3 and part number 214; the create answers
    /// with a redirect, and the request is found by its title, which each test keeps unique.
    /// </summary>
    private async Task<int> Raise(Browser browser, Desk desk, string title)
    {
        await browser.Get("/HelpDesk/RequestWards/Create");
        var response = await browser.Post("/HelpDesk/RequestWards/Create", new()
        {
            ["Title"] = title, ["Description"] = "شرح " + title, ["DemanderWardID"] = desk.AskingWardId.ToString(),
            ["RecepterWardID"] = desk.AnsweringWardId.ToString(), ["RequestPriorityType"] = "3", ["PartNo"] = "214"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        return factory.Query(db => db.Set<RequestWard>().Single(r => r.Title == title).RequestWardID);
    }

    /// <summary>
    /// ready decides IsComplete and the description; the referral page is opened first for the same
    /// request and answering ward, and a successful post redirects.
    /// </summary>
    private async Task Refer(Browser browser, Desk desk, int id, string performerId, bool ready)
    {
        await browser.Get($"/HelpDesk/RequestWards/ReceptRequest?id={id}&recepterid={desk.AnsweringWardId}");
        var response = await browser.Post("/HelpDesk/RequestWards/ReceptRequest", new()
        {
            ["RequestWardID"] = id.ToString(), ["RecepterWardID"] = desk.AnsweringWardId.ToString(), ["RoleID"] = desk.RoleId,
            ["PerformerID"] = performerId, ["RequestDescription"] = ready ? "انجام شد" : "بررسی شود", ["IsComplete"] = ready ? "true" : "false"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
    }

    /// <summary>
    /// Includes the referral rows, which most assertions count or inspect.
    /// </summary>
    private RequestWard Row(int id) =>
        factory.Query(db => db.Set<RequestWard>().Include(r => r.RequestWardRefers).Single(r => r.RequestWardID == id));

    [Fact]
    public async Task AWardRaisesARequestAndFollowsIt()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("یک");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HelpDesk/RequestWards")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HelpDesk/RequestWards/Create")).StatusCode);
        Assert.Contains($"<option value=\"{desk.AskingWardId}\">بخش یک</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.AnsweringWardId}\">فاوا یک</option>", browser.LastPage);

        var id = await Raise(browser, desk, "چاپگر خراب است");
        var row = Row(id);
        // The posted priority 3 is stored as High, the status starts as Requested and the asking
        // ward is the demander.
        Assert.Equal((RequestStatusType.Requested, RequestPriorityType.High, 214, desk.AskingWardId), (row.RequestStatusType, row.RequestPriorityType, row.PartNo, row.DemanderWardID));
        await browser.Get("/HelpDesk/RequestWards");
        Assert.Contains("چاپگر خراب است", browser.LastPage);
        Assert.Contains("درخواست شده", browser.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HelpDesk/RequestWards/Details/{id}", ajax: true)).StatusCode);
        Assert.Contains("شرح چاپگر خراب است", browser.LastPage);
        Assert.Null(Row(id).VisitDate); // the requester's own look is no visit

        await browser.Get($"/HelpDesk/RequestWards/Edit/{id}");
        Assert.Contains("سیستم مدیر", browser.LastPage);
        await browser.Post($"/HelpDesk/RequestWards/Edit/{id}", new()
        {
            ["RequestWardID"] = id.ToString(), ["Title"] = "چاپگر اتاق خراب است", ["Description"] = "کاغذ گیر می کند",
            ["RecepterWardID"] = desk.AnsweringWardId.ToString(), ["DemanderWardID"] = desk.AskingWardId.ToString(), ["PartNo"] = "214"
        });
        Assert.Equal(("چاپگر اتاق خراب است", "کاغذ گیر می کند"), (Row(id).Title, Row(id).Description));
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HelpDesk/RequestWards/Reports")).StatusCode);
        // Delete_x is only opened, never posted.
        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HelpDesk/RequestWards/Delete_x/{id}")).StatusCode);
    }

    [Fact]
    public async Task TheAnsweringWardRejectsARequest()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("دو");
        var id = await Raise(browser, desk, "تعویض مانیتور");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HelpDesk/RequestWards/RejectRequest/{id}")).StatusCode);
        Assert.Contains("شرح تعویض مانیتور", browser.LastPage);
        // The rejection note becomes the request's single referral row.
        await browser.Post("/HelpDesk/RequestWards/RejectRequest", new() { ["RequestWardID"] = id.ToString(), ["RequestDescription"] = "مانیتور سالم است" });
        var row = Row(id);
        Assert.Equal(RequestStatusType.Rejected, row.RequestStatusType);
        Assert.Equal("مانیتور سالم است", row.RequestWardRefers.Single().Description);
        // The list filtered with RequestStatusTypes=5 still shows the rejected request.
        await browser.Get("/HelpDesk/RequestWards?RequestStatusTypes=5");
        Assert.Contains("تعویض مانیتور", browser.LastPage);
    }

    [Fact]
    public async Task TheAnsweringWardAcceptsAndRefersARequestToAPerformerOfItsRole()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("سه");
        var id = await Raise(browser, desk, "نصب نرم افزار");

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HelpDesk/RequestWards/ReceptRequest?id={id}&recepterid={desk.AnsweringWardId}")).StatusCode);
        // The referral form offers the answering ward's role and that role's user, named last name
        // first.
        Assert.Contains($"<option value=\"{desk.RoleId}\">پشتیبانی سه</option>", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.PerformerId}\">کارشناس سه علی</option>", browser.LastPage);
        await browser.Get($"/HelpDesk/RequestWards/GetUserInRole?roleid={desk.RoleId}", ajax: true);
        // The whole JSON array is compared, so the new role must have exactly one user: the
        // performer, with its id and full name.
        Assert.Equal($"[{{\"PersonId\":\"{desk.PerformerId}\",\"FullName\":\"کارشناس سه علی\"}}]", browser.LastPage);

        await Refer(browser, desk, id, desk.PerformerId, ready: false);
        var row = Row(id);
        // A referral not marked ready moves the request to Doing with IsComplete false, and its
        // row records the performer, the role and IsReferd.
        Assert.Equal((RequestStatusType.Doing, false), (row.RequestStatusType, row.IsComplete));
        var refer = row.RequestWardRefers.Single();
        Assert.Equal((desk.PerformerId, desk.RoleId, true), (refer.PerformerID, refer.RoleID, refer.IsReferd));
        await browser.Get("/HelpDesk/RequestWards");
        // The list then shows the role the request was referred to.
        Assert.Contains("پشتیبانی سه", browser.LastPage);
    }

    [Fact]
    public async Task TheRequesterCompletesTheReadyWorkAndScoresIt()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("چهار");
        var id = await Raise(browser, desk, "شبکه قطع است");
        await Refer(browser, desk, id, desk.PerformerId, ready: false);
        // A second referral, marked ready, sets IsComplete, which the completion page requires.
        await Refer(browser, desk, id, desk.PerformerId, ready: true);
        Assert.True(Row(id).IsComplete);

        Assert.Equal(HttpStatusCode.OK, (await browser.Get($"/HelpDesk/RequestWards/ReceptRequestDone/{id}")).StatusCode);
        // The task option's text is its title, " --- " and its score.
        Assert.Contains($"<option value=\"{desk.TaskId}\">نصب چاپگر چهار --- 7</option>", browser.LastPage);
        Assert.Contains("کارشناس چهار علی", browser.LastPage);
        await browser.Get($"/HelpDesk/RequestWards/GetTaskWork/{desk.TaskId}", ajax: true);
        // GetTaskWork returns the task's score alone.
        Assert.Equal("7", browser.LastPage);
        await browser.Get($"/HelpDesk/RequestWards/ReceptRequestDone/{id}");
        // CatchScore 6 is the requester's own score, stored apart from the task's score of 7.
        await browser.Post("/HelpDesk/RequestWards/ReceptRequestDone", new()
        {
            ["RequestWardID"] = id.ToString(), ["RoleTaskworkId"] = desk.TaskId.ToString(), ["CatchScore"] = "6",
            ["RequestDescription"] = "راضی هستیم", ["IsComplete"] = "true"
        });
        var row = Row(id);
        Assert.Equal(RequestStatusType.Done, row.RequestStatusType);
        // With several referral rows, the completion is the one with the highest ReferID; it keeps
        // the performer and role and records the task and the score 6.
        var last = row.RequestWardRefers.OrderBy(r => r.ReferID).Last();
        Assert.Equal((desk.PerformerId, desk.RoleId, desk.TaskId, 6), (last.PerformerID, last.RoleID, last.RoleTaskworkId, last.CatchScore));
    }

    [Fact]
    public async Task ARoleTaskMadeOnItsScreenIsOfferedWhenTheRequestIsCompleted()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("هشت");
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/HelpDesk/RoleTaskworks")).StatusCode);
        Assert.Contains("/HelpDesk/RoleTaskworks/GetData", browser.LastPage);
        await browser.Get("/HelpDesk/RoleTaskworks/Render?id=0", ajax: true);
        Assert.Contains($"<option value=\"{desk.RoleId}\">پشتیبانی هشت</option>", browser.LastPage);
        // The task is created on its own screen with id 0 and score 9.
        await browser.Post("/HelpDesk/RoleTaskworks/CreateOrUpdate", new() { ["RoleTaskworkId"] = "0", ["RoleID"] = desk.RoleId, ["Title"] = "راه اندازی شبکه", ["Description"] = "کابل و سوئیچ", ["Score"] = "9" });
        var task = factory.Query(db => db.Set<RoleTaskwork>().Single(t => t.Title == "راه اندازی شبکه"));
        await browser.Get("/HelpDesk/RoleTaskworks/GetData?offset=0&limit=50", ajax: true);
        // This list's JSON uses camelCase property names, unlike the lists in the other tests.
        Assert.Contains("\"title\":\"راه اندازی شبکه\",\"roleName\":\"پشتیبانی هشت\",\"score\":9", browser.LastPage);

        var id = await Raise(browser, desk, "شبکه اتاق");
        await Refer(browser, desk, id, desk.PerformerId, ready: true);
        await browser.Get($"/HelpDesk/RequestWards/ReceptRequestDone/{id}");
        // The task made on the screen is offered on the completion page with its score of 9.
        Assert.Contains($"<option value=\"{task.RoleTaskworkId}\">راه اندازی شبکه --- 9</option>", browser.LastPage);

        await browser.Get($"/HelpDesk/RoleTaskworks/Delete?id={task.RoleTaskworkId}", ajax: true);
        // Delete is opened, then posted, and the row must be gone afterwards.
        await browser.Post($"/HelpDesk/RoleTaskworks/Delete?id={task.RoleTaskworkId}", new() { ["RoleTaskworkId"] = task.RoleTaskworkId.ToString() });
        Assert.False(factory.Query(db => db.Set<RoleTaskwork>().Any(t => t.RoleTaskworkId == task.RoleTaskworkId)));
    }

    [Fact]
    public async Task AFormWithoutItsRequiredFieldsComesBackWithItsMessages()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("پنج");
        await browser.Get("/HelpDesk/RequestWards/Create");
        // Title, answering ward and priority are left out, and the form returns with the title
        // message.
        await browser.Post("/HelpDesk/RequestWards/Create", new() { ["Description"] = "بی عنوان", ["DemanderWardID"] = desk.AskingWardId.ToString() });
        Assert.Contains("وارد کردن عنوان : اجباری است", browser.LastPage);

        var id = await Raise(browser, desk, "برق اتاق");
        await browser.Get($"/HelpDesk/RequestWards/RejectRequest/{id}");
        // Rejecting without a description is refused with its message.
        await browser.Post("/HelpDesk/RequestWards/RejectRequest", new() { ["RequestWardID"] = id.ToString() });
        Assert.Contains("وارد کردن توضیحات اجباری است", browser.LastPage);

        await browser.Get($"/HelpDesk/RequestWards/ReceptRequest?id={id}&recepterid={desk.AnsweringWardId}");
        // Without description, role and performer, three messages come back, and the role list is
        // filled again for the redisplayed form.
        await browser.Post("/HelpDesk/RequestWards/ReceptRequest", new() { ["RequestWardID"] = id.ToString(), ["RecepterWardID"] = desk.AnsweringWardId.ToString() });
        Assert.Contains("وارد کردن توضیحات : اجباری است", browser.LastPage);
        Assert.Contains("وارد کردن نقش انجام دهنده : اجباری است", browser.LastPage);
        Assert.Contains("وارد کردن کاربر انجام دهنده : اجباری است", browser.LastPage);
        Assert.Contains($"<option value=\"{desk.RoleId}\">پشتیبانی پنج</option>", browser.LastPage);

        await Refer(browser, desk, id, desk.PerformerId, ready: true);
        await browser.Get($"/HelpDesk/RequestWards/ReceptRequestDone/{id}");
        // Completing without a description is refused: the request stays Doing with only the one
        // referral row that Refer added.
        await browser.Post("/HelpDesk/RequestWards/ReceptRequestDone", new() { ["RequestWardID"] = id.ToString(), ["RoleTaskworkId"] = desk.TaskId.ToString() });
        Assert.Contains("وارد کردن توضیحات اجباری است", browser.LastPage);
        Assert.Equal((RequestStatusType.Doing, 1), (Row(id).RequestStatusType, Row(id).RequestWardRefers.Count));
    }

    [Fact]
    public async Task ARequestOutOfTurnIsSentBackToTheListWithItsMessage()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("شش");
        // Id 0 redirects to the list, and the message is read by following the Location header.
        var response = await browser.Get("/HelpDesk/RequestWards/ReceptRequest?id=0&recepterid=0");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        await browser.Get(response.Headers.Location!.ToString());
        Assert.Contains("درخواست معتبر نیست. مجددا بررسی نمایید....", browser.LastPage);

        var notReady = await Raise(browser, desk, "کلید برق");
        // A request just raised and never marked ready cannot be completed; the redirect carries
        // the message.
        response = await browser.Get($"/HelpDesk/RequestWards/ReceptRequestDone/{notReady}");
        await browser.Get(response.Headers.Location!.ToString());
        Assert.Contains("درخواست معتبر نیست یا آماده تحویل نشده است", browser.LastPage);

        var rejected = await Raise(browser, desk, "پریز برق");
        await browser.Get($"/HelpDesk/RequestWards/RejectRequest/{rejected}");
        await browser.Post("/HelpDesk/RequestWards/RejectRequest", new() { ["RequestWardID"] = rejected.ToString(), ["RequestDescription"] = "تکراری" });
        // After the rejection, a referral is refused with its message, and the request keeps
        // Rejected and its single rejection row.
        await browser.Get($"/HelpDesk/RequestWards/ReceptRequest?id={rejected}&recepterid={desk.AnsweringWardId}");
        response = await browser.Post("/HelpDesk/RequestWards/ReceptRequest", new()
        {
            ["RequestWardID"] = rejected.ToString(), ["RoleID"] = desk.RoleId, ["PerformerID"] = desk.PerformerId, ["RequestDescription"] = "ارجاع"
        });
        await browser.Get(response.Headers.Location!.ToString());
        Assert.Contains("درخواست رد شده است . امکان ارجاع وجود ندارد.", browser.LastPage);
        Assert.Equal((RequestStatusType.Rejected, 1), (Row(rejected).RequestStatusType, Row(rejected).RequestWardRefers.Count));
    }

    [Fact]
    public async Task AReferredRequestKeepsItsPerformerAndAnotherUsersLookIsAVisit()
    {
        var browser = new Browser(factory);
        await browser.SignInAtFirstCentre();
        var desk = MakeDesk("هفت");
        var id = await Raise(browser, desk, "کابل شبکه");
        await Refer(browser, desk, id, desk.PerformerId, ready: false);
        var admin = factory.Query(db => db.Users.Single(u => u.UserName == "Admin").Id);
        // The second referral names the admin as performer, yet every referral row keeps the first
        // performer.
        await Refer(browser, desk, id, admin, ready: true);
        Assert.All(Row(id).RequestWardRefers, r => Assert.Equal(desk.PerformerId, r.PerformerID));

        // Stored directly, not raised through the signed-in browser.
        var foreign = factory.Add(new RequestWard
        {
            Title = "درخواست دیگری", Description = "از کاربر دیگر", DemanderWardID = desk.AskingWardId, RecepterWardID = desk.AnsweringWardId,
            RequestPriorityType = RequestPriorityType.Low, RequestStatusType = RequestStatusType.Requested
        });
        await browser.Get($"/HelpDesk/RequestWards/Details/{foreign.RequestWardID}", ajax: true);
        // Opening this request's details sets VisitDate, unlike the look at the requester's own
        // request in the first test.
        Assert.NotNull(Row(foreign.RequestWardID).VisitDate);
    }
}
