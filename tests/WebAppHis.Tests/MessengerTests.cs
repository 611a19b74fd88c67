/*
 * Exercises the internal messenger end to end over HTTP against the test host. Each test has an
 * admin at the first centre build a role with inbox access and a clerk who holds it, all through
 * the Admin screens. The browsers then compose, read, reply, edit and remove files. Assertions
 * check either the database, through factory.Query, or the page or JSON a browser last received.
 * Forms are filled by scraping hidden fields and the antiforgery token from a page fetched just
 * before the post.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;
using Entities.InternalMessenger;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace WebAppHis.Tests;

public class MessengerTests(WebAppFactory factory) : IClassFixture<WebAppFactory>
{
    /// <summary>
    /// Route prefix shared by every messenger action the tests call.
    /// </summary>
    private const string Messenger = "/InternalMessenger/Messenger";
    /// <summary>
    /// Attachment bytes that the tests expect to be stored and downloaded unchanged, in contrast to
    /// the plain text bytes in the validation test, which the app drops.
    /// </summary>
    private static readonly byte[] Png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3];

    /// <summary>
    /// The admin at the first centre, and a clerk made with the Admin screens: a role of the
    /// first centre that may open the inbox, and a user in it who works there.
    /// </summary>
    private async Task<(Browser Admin, Browser Clerk, string ClerkId)> AdminAndClerk(string userName, string lastName)
    {
        var admin = new Browser(factory);
        // The centre is reused twice: the role is bound to it, and the clerk later picks it as
        // workplace.
        var centre = await admin.SignInAtFirstCentre();
        // The role name is built from the user name so that each clerk gets its own role. The
        // Single lookup below throws if two roles share a name.
        var roleName = "پیام " + userName;
        // Each admin post is preceded by a GET of its form page, the same order PostWithFiles
        // relies on when it reads the token from the last page.
        await admin.Get("/Admin/RoleManager/RenderRole", ajax: true);
        await admin.Post("/Admin/RoleManager/CreateOrUpdate", new() { ["Name"] = roleName, ["Description"] = roleName });
        // The create post does not return the new id, so it is read from the database by name.
        var roleId = factory.Query(db => db.Roles.Single(r => r.Name == roleName).Id);
        await admin.Get($"/Admin/LocationRoles/Index?id={roleId}");
        // Without this binding the clerk's role would not be tied to the centre chosen at sign-in
        // below.
        await admin.Post("/Admin/LocationRoles/Index", new() { ["RoleID"] = roleId, ["LocationIDs"] = centre.Id.ToString() });
        await admin.Get($"/Admin/DynamicAccess/Index?id={roleId}");
        // Only the inbox action key is granted, yet the clerk later reaches Inbox, ViewMessage,
        // Reply and GetInboxData with it.
        await admin.Post("/Admin/DynamicAccess/Index", new() { ["RoleId"] = roleId, ["ActionIds"] = "InternalMessenger:Messenger:Inbox" });

        await admin.Get("/Admin/UserManager/RenderUser", ajax: true);
        await admin.Post("/Admin/UserManager/CreateOrUpdate", new()
        {
            ["UserName"] = userName, ["FirstName"] = "مریم", ["LastName"] = lastName, ["PhoneNumber"] = "09121234567",
            ["Gender"] = "2", ["PersianBirthDate"] = "1370/01/01", ["Password"] = "Clerk@123", ["ConfirmPassword"] = "Clerk@123", ["IsActive"] = "true"
        });
        // As with the role, the new user's id is looked up by its unique user name.
        var clerkId = factory.Query(db => db.Users.Single(u => u.UserName == userName).Id);
        await admin.Get($"/Admin/RoleManager/CreateOrChangeUserRoles?id={clerkId}");
        // The role is assigned by name, matching the roleName created above.
        await admin.Post("/Admin/RoleManager/CreateOrChangeUserRoles", new() { ["Id"] = clerkId, ["FirstName"] = "مریم", ["LastName"] = lastName, ["Roles"] = roleName });

        // A separate Browser keeps the clerk's sign-in apart from the admin's.
        var clerk = new Browser(factory);
        await clerk.SignIn(userName, "Clerk@123");
        await clerk.ChooseWorkPlace(centre.Id, centre.LocationName);
        return (admin, clerk, clerkId);
    }

    /// <summary>
    /// Posts a form with its files as multipart, with the antiforgery token of the browser's last page.
    /// </summary>
    private static async Task<HttpResponseMessage> PostWithFiles(Browser browser, string url, Dictionary<string, string> form, params (string Name, string Type, byte[] Bytes)[] files)
    {
        var content = new MultipartFormDataContent();
        // This overwrites any token in the caller's dictionary. If the last page has no token
        // field, Groups[1].Value is empty and the post goes out without a usable token.
        form["__RequestVerificationToken"] = Regex.Match(browser.LastPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        // Each form field becomes its own string part named by its key.
        foreach (var (key, value) in form)
            content.Add(new StringContent(value), key);
        foreach (var (name, type, bytes) in files)
        {
            // Every file goes under the same part name "Files", so the server receives them as one
            // collection, with each tuple's Name as its file name.
            var file = new ByteArrayContent(bytes);
            file.Headers.ContentType = new MediaTypeHeaderValue(type);
            content.Add(file, "Files", name);
        }
        // The raw response is returned so that callers can inspect the status or the redirect
        // Location themselves.
        return await browser.Client.PostAsync(url, content);
    }

    /// <summary>
    /// Composes a message to the receiver on the Create page, with the given files.
    /// </summary>
    private async Task<HttpResponseMessage> Compose(Browser sender, string receiverId, string subject, string button = "ارسال", params (string, string, byte[])[] files)
    {
        // Loading Create both checks access and supplies the page whose hidden fields and token
        // are scraped next.
        Assert.Equal(HttpStatusCode.OK, (await sender.Get($"{Messenger}/Create")).StatusCode);
        // The button text picks the action: the default sends, and the draft test passes its own
        // value.
        var form = new Dictionary<string, string> { ["Subject"] = subject, ["Content"] = "متن " + subject, ["submitButton"] = button };
        foreach (var name in new[] { "SenderUserId", "No1", "No2" })
            form[name] = Regex.Match(sender.LastPage, $"name=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value;
        // A null receiver leaves the field out entirely, which the validation test uses to trigger
        // the missing-receiver message.
        if (receiverId != null)
            form["ReceiverUserIds"] = receiverId;
        return await PostWithFiles(sender, $"{Messenger}/Create", form, files);
    }

    /// <summary>
    /// Finds the original message by subject. The ReplyId == null filter leaves out replies, which
    /// carry the same subject. Single throws on zero or several matches, so every test uses its own
    /// subject.
    /// </summary>
    private InternalMessage Message(string subject) =>
        factory.Query(db => db.InternalMessage.Include(m => m.InternalMessageReceiver).Include(m => m.InternalMessageFile).Single(m => m.Subject == subject && m.ReplyId == null));

    [Fact]
    public async Task AMessageWithAFileIsComposedAndThenEdited()
    {
        var (admin, _, clerkId) = await AdminAndClerk("0022334459", "رضایی");
        await admin.Get($"{Messenger}/Create");
        // The Create page lists the new clerk by last name then first name.
        Assert.Contains("رضایی مریم", admin.LastPage);

        var response = await Compose(admin, clerkId, "گزارش ماهانه", "ارسال", ("report.png", "image/png", Png));
        // A sent message redirects to the sender's Outbox.
        Assert.Equal("/InternalMessenger/Messenger/Outbox", response.Headers.Location!.OriginalString);
        var message = Message("گزارش ماهانه");
        Assert.Equal(MessageStatusType.Sent, message.StatusType);
        Assert.Equal(clerkId, message.InternalMessageReceiver.Single().ReceiverUserId);
        Assert.Equal(Png, message.InternalMessageFile.Single().DataBytes);

        await admin.Get($"{Messenger}/Details?id={message.Id}", ajax: true);
        // While the message is still unread, Details offers the sender a link to edit it.
        Assert.Contains($"{Messenger}/Edit/{message.Id}", admin.LastPage);
        await admin.Get($"{Messenger}/Edit?id={message.Id}");
        Assert.Contains("report", admin.LastPage);
        // The edit post carries no files, and the single receiver afterwards shows the same id is
        // not added twice.
        response = await admin.Post($"{Messenger}/Edit", new()
        {
            ["Id"] = message.Id.ToString(), ["Subject"] = "گزارش ماهانه اصلاحی", ["Content"] = "متن تازه", ["ReceiverUserIds"] = clerkId, ["submitButton"] = "ارسال"
        });
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        // The message is re-queried by its new subject, since the earlier entity is a snapshot.
        message = Message("گزارش ماهانه اصلاحی");
        Assert.Equal("متن تازه", message.Content);
        Assert.Single(message.InternalMessageReceiver);
    }

    [Fact]
    public async Task TheSentMessageIsInTheSendersOutboxAndTheReceiversInbox()
    {
        var (admin, clerk, clerkId) = await AdminAndClerk("0033445567", "کریمی");
        await Compose(admin, clerkId, "جلسه هفتگی");

        Assert.Equal(HttpStatusCode.OK, (await admin.Get($"{Messenger}/Outbox")).StatusCode);
        await admin.Get($"{Messenger}/GetOutboxData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"Subject\":\"جلسه هفتگی\"", admin.LastPage);
        // The outbox JSON names receivers by last name only.
        Assert.Contains("\"Receivers\":\"کریمی\"", admin.LastPage);

        Assert.Equal(HttpStatusCode.OK, (await clerk.Get($"{Messenger}/Inbox")).StatusCode);
        await clerk.Get($"{Messenger}/GetInboxData?offset=0&limit=50", ajax: true);
        // The total is 1 because this clerk is new and has received only this message.
        Assert.Contains("\"total\":1", clerk.LastPage);
        Assert.Contains("\"Subject\":\"جلسه هفتگی\"", clerk.LastPage);
        Assert.Contains("\"StatusName\":\"ارسال شده\"", clerk.LastPage);
        // GetMessages answers with a bare number rather than a page.
        await clerk.Get($"{Messenger}/GetMessages?id={clerkId}");
        Assert.Equal("1", clerk.LastPage);
    }

    [Fact]
    public async Task TheReceiverReadsDownloadsAndRepliesAndTheSenderFollowsIt()
    {
        var (admin, clerk, clerkId) = await AdminAndClerk("0044556675", "محمدی");
        await Compose(admin, clerkId, "درخواست دارو", "ارسال", ("list.png", "image/png", Png));
        var message = Message("درخواست دارو");
        var file = message.InternalMessageFile.Single();

        // Viewing as the receiver has side effects: the status becomes Read and the receiver row
        // gets a ReadDateTime. Both are checked on fresh queries.
        Assert.Equal(HttpStatusCode.OK, (await clerk.Get($"{Messenger}/ViewMessage?id={message.Id}", ajax: true)).StatusCode);
        Assert.Contains($"DownloadFileFromDatabase/{file.Id}?msgId={message.Id}", clerk.LastPage);
        Assert.Equal(MessageStatusType.Read, Message("درخواست دارو").StatusType);
        Assert.NotNull(Message("درخواست دارو").InternalMessageReceiver.Single().ReadDateTime);
        // The download goes through the raw client so that its content type and bytes can be read
        // directly.
        var download = await clerk.Client.GetAsync($"{Messenger}/DownloadFileFromDatabase?id={file.Id}&msgId={message.Id}");
        Assert.Equal("image/png", download.Content.Headers.ContentType!.MediaType);
        Assert.Equal(Png, await download.Content.ReadAsByteArrayAsync());

        await clerk.Get($"{Messenger}/Reply?id={message.Id}");
        Assert.Contains("متن درخواست دارو", clerk.LastPage);
        var form = new Dictionary<string, string> { ["Content"] = "ارسال شد", ["submitButton"] = "ارسال" };
        // The reply form's hidden ids are copied from the Reply page just loaded.
        foreach (var name in new[] { "Id", "MessageId", "SenderUserId", "ReceiverUserId" })
            form[name] = Regex.Match(clerk.LastPage, $"name=\"{name}\" value=\"([^\"]*)\"").Groups[1].Value;
        var response = await clerk.Post($"{Messenger}/Reply", form);
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        // Replying stamps ReplyDateTime on the original message's receiver row.
        Assert.NotNull(Message("درخواست دارو").InternalMessageReceiver.Single().ReplyDateTime);

        await admin.Get($"{Messenger}/GetInboxData?offset=0&limit=50", ajax: true);
        Assert.Contains("\"Subject\":\"درخواست دارو\"", admin.LastPage);
        // In the admin's inbox the reply shows its sender as last name, dash, first name.
        Assert.Contains("محمدی - مریم", admin.LastPage);
        // The search parameter filters the outbox. The matching message now carries the read
        // status name.
        await admin.Get($"{Messenger}/GetOutboxData?offset=0&limit=50&search=درخواست", ajax: true);
        Assert.Contains("\"StatusName\":\"خوانده شده\"", admin.LastPage);
        await admin.Get($"{Messenger}/GetMessageInfo?id={message.Id}", ajax: true);
        Assert.Contains("محمدی - مریم", admin.LastPage);
        Assert.DoesNotContain("خوانده نشده", admin.LastPage);
        // Read by every receiver: the sender is no longer offered the edit form.
        await admin.Get($"{Messenger}/Details?id={message.Id}", ajax: true);
        Assert.DoesNotContain($"Edit/{message.Id}", admin.LastPage);

        // RemoveFile answers "true" and only sets IsActive to false; the row stays, and Details
        // stops linking it.
        await admin.Post($"{Messenger}/RemoveFile?id={file.Id}&msgId={message.Id}", new());
        Assert.Equal("true", admin.LastPage);
        Assert.False(factory.Query(db => db.InternalMessageFiles.Single(f => f.Id == file.Id).IsActive));
        await admin.Get($"{Messenger}/Details?id={message.Id}", ajax: true);
        Assert.DoesNotContain("DownloadFileFromDatabase", admin.LastPage);
    }

    [Fact]
    public async Task TheOnlineSupportPageOpens()
    {
        var browser = new Browser(factory);
        // Any signed-in user at the first centre is enough to open this page.
        await browser.SignInAtFirstCentre();
        Assert.Equal(HttpStatusCode.OK, (await browser.Get("/InternalMessenger/OnlineSupport")).StatusCode);
        Assert.Contains("پشتیبانی آنلاین", browser.LastPage);
    }

    [Fact]
    public async Task AMessageNeedsReceiversAndASubjectDropsAFileThatIsNotWhatItSaysAndADraftStaysWithItsSender()
    {
        var (admin, clerk, clerkId) = await AdminAndClerk("0055667783", "نوری");
        // A null receiver and an empty subject make the app re-render the page with status 200
        // instead of redirecting. The page shows both validation messages.
        var response = await Compose(admin, null, "");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var page = await response.Content.ReadAsStringAsync();
        Assert.Contains("لطفا گیرنده / گیرندگان را مشخص نمایید", page);
        Assert.Contains("لطفا موضوع را تعیین نمایید", page);

        // Bytes that do not match the declared image type are dropped, but the message is still
        // sent: it appears in the clerk's inbox below.
        await Compose(admin, clerkId, "پیوست نادرست", "ارسال", ("note.png", "image/png", "not a picture"u8.ToArray()));
        Assert.Empty(Message("پیوست نادرست").InternalMessageFile);

        // The draft button stores the message as Draft, and it stays out of the receiver's inbox.
        await Compose(admin, clerkId, "پیش نویس نامه", "پیش نویس");
        Assert.Equal(MessageStatusType.Draft, Message("پیش نویس نامه").StatusType);
        await clerk.Get($"{Messenger}/GetInboxData?offset=0&limit=50", ajax: true);
        Assert.Contains("پیوست نادرست", clerk.LastPage);
        Assert.DoesNotContain("پیش نویس نامه", clerk.LastPage);
    }

    [Fact]
    public async Task AMessageOfAnotherUserIsRefused()
    {
        var (admin, clerk, clerkId) = await AdminAndClerk("0066778891", "صالحی");
        await Compose(admin, clerkId, "محرمانه", "ارسال", ("a.png", "image/png", Png));
        var message = Message("محرمانه");
        // A second, unrelated clerk is used to try to reach a message addressed to someone else.
        var other = await AdminAndClerk("0012345679", "امینی");

        // ViewMessage answers 404 to someone who is not a receiver, while Reply shows an
        // invalid-message text.
        Assert.Equal(HttpStatusCode.NotFound, (await other.Clerk.Get($"{Messenger}/ViewMessage?id={message.Id}", ajax: true)).StatusCode);
        await other.Clerk.Get($"{Messenger}/Reply?id={message.Id}");
        Assert.Contains("پیام معتبر نیست  / پیدا نشد ...", other.Clerk.LastPage);
        await clerk.Get($"{Messenger}/Reply?id={message.Id}");
        // A reply with Id 0 and no sender or receiver fields is refused with the invalid-message
        // text, even from the real receiver.
        await clerk.Post($"{Messenger}/Reply", new() { ["Id"] = "0", ["MessageId"] = message.Id.ToString(), ["Content"] = "x" });
        Assert.Contains("پیام معتبر نیست", clerk.LastPage);
        // Only the sender may edit, so the receiver gets 404.
        Assert.Equal(HttpStatusCode.NotFound, (await clerk.Get($"{Messenger}/Edit?id={message.Id}")).StatusCode);

        await admin.Get($"{Messenger}/Details?id=0", ajax: true);
        Assert.Contains("پیام معتبر نیست", admin.LastPage);
        // A file id paired with another message id makes RemoveFile answer "false".
        await admin.Post($"{Messenger}/RemoveFile?id={message.InternalMessageFile.Single().Id}&msgId={message.Id + 1}", new());
        Assert.Equal("false", admin.LastPage);
    }

    [Fact]
    public async Task AMessageOfAnotherUserIsNeitherShownNorItsFileGiven()
    {
        // NationalCodes.New supplies fresh user names, so the role and user lookups by name stay
        // unique.
        var (admin, _, clerkId) = await AdminAndClerk(NationalCodes.New(), "کاظمی");
        await Compose(admin, clerkId, "سری", "ارسال", ("b.png", "image/png", Png));
        var message = Message("سری");
        var other = await AdminAndClerk(NationalCodes.New(), "حسینی");

        // Details, GetMessageInfo and the download each answer 404 to a user who is neither sender
        // nor receiver.
        Assert.Equal(HttpStatusCode.NotFound, (await other.Clerk.Get($"{Messenger}/Details?id={message.Id}", ajax: true)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await other.Clerk.Get($"{Messenger}/GetMessageInfo?id={message.Id}", ajax: true)).StatusCode);
        var download = await other.Clerk.Client.GetAsync($"{Messenger}/DownloadFileFromDatabase?id={message.InternalMessageFile.Single().Id}&msgId={message.Id}");
        Assert.Equal(HttpStatusCode.NotFound, download.StatusCode);

        // Nor may another user take the file off the message, with a form or with a plain link.
        await other.Clerk.Get($"{Messenger}/Inbox");
        var removeFile = $"{Messenger}/RemoveFile?id={message.InternalMessageFile.Single().Id}&msgId={message.Id}";
        await other.Clerk.Post(removeFile, new());
        Assert.Equal("false", other.Clerk.LastPage);
        await other.Clerk.Get(removeFile);
        // After both attempts, the database still shows the file as active.
        Assert.True(factory.Query(db => db.InternalMessageFiles.Single(f => f.MessageId == message.Id).IsActive));
    }
}
