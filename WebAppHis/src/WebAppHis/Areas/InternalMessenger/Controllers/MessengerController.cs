/*
 * Runs an internal messaging area: inbox and outbox grids filled by JSON paging endpoints, plus
 * composing, editing and replying to messages with attachments stored as bytes, and endpoints for
 * details, read tracking and downloads. Each message is one InternalMessage row with one
 * InternalMessageReceiver row per recipient. The receiver row holds that recipient's read and
 * reply times, while the status and send time sit on the shared message. Pages render through the
 * IndexPublic1 view, and ViewBag carries a TableFieldsViewModel that names the partial to show and
 * holds the form model. The posted submitButton value decides between sending and saving a draft,
 * and drafts never appear in an inbox.
 */
using Common.Utilities;
using Data;
using Entities.InternalMessenger;
using Entities.IdentityEntities;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using Service.Contracts;
using System.ComponentModel;
using System.Linq.Dynamic.Core;
using ViewModels.InternalMessenger;
using WebAppHis.Controllers;
using Microsoft.AspNetCore.SignalR;
using WebAppHis.Areas.VELTEVEX.Controllers;
using ViewModels.ReportRequiermentsViewModels;
namespace WebAppHis.Areas.InternalMessenger.Controllers
{
    /// <summary>
    /// Most actions scope their queries to the signed-in user's id, either as sender or as a
    /// receiver. The other checks go through CanAccessMessage.
    /// </summary>
    [Area("InternalMessenger")]
    [DisplayName("پیامرسان|پیام رسان داخلی")]

    public class MessengerController : BaseController
    {
        #region PropertySection

        /// <summary>
        /// The same context and user manager are also passed to BaseController, so base helpers and
        /// this class share one context per request.
        /// </summary>
        private readonly PortalDbContext _context;
        private readonly IApplicationUserManager _userManager;
        #endregion

        public MessengerController(PortalDbContext context, IApplicationUserManager userManager) : base(userManager, context)
        {
            _context = context;
            _userManager = userManager;
        }

        /// <summary>
        /// Inbox is the only shown action that carries the DynamicPermission policy. It renders the
        /// empty shell, and the grid then loads its rows from GetInboxData.
        /// </summary>
        [HttpGet]
        [DisplayName("مشاهده")]
        [Authorize(Policy = "DynamicPermission")]
        public ActionResult Inbox()
        {
            // A missing user id sends the browser to the Admin sign-in page instead of rendering
            // an empty inbox.
            var userId = User?.Identity!.GetUserId()!;
            if (userId == null)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });
            // Route values identify this controller to the shared IndexPublic1 view so that its
            // grid can build URLs back to the data endpoints.
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
            string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
            string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;

            // The title comes from the InternalMessage class description, and "_InboxTable" is the
            // partial the shell renders.
            ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, typeof(Entities.InternalMessenger.InternalMessage).GetClassDescription(), 0, "", "", "_InboxTable", "");
            return View("IndexPublic1");
        }

        /// <summary>
        /// Grid data endpoint. It returns the total count of matches plus one page of rows, so the
        /// client pager knows how many pages exist.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> GetInboxData(string? search, string? order, int offset, int limit, string? sort)
        {
            List<InternalMessengerInboxViewmodel> model = new List<InternalMessengerInboxViewmodel>();

            var userId = User?.Identity!.GetUserId()!;
            // A null, empty or whitespace-only search becomes "". Contains("") is true for every
            // row, so no filter is applied.
            search = string.IsNullOrWhiteSpace(search) ? "" :search.CleanString();
            // The count uses the same filter as GetInboxDataAsync: drafts are excluded, the
            // current user must be the receiver, and the search term may match the message number
            // No2, the subject or the sender's last name. Keep the two filters identical, or the
            // total will not match the rows paged.
            int total = await _context.InternalMessageReceiver.Include(i => i.InternalMessage).Where(w=>w.InternalMessage.StatusType != Entities.InternalMessenger.MessageStatusType.Draft).Include(i => i.InternalMessage.SenderUser).Where(w => w.ReceiverUserId == userId && (w.InternalMessage.No2.ToString().Contains(search) || w.InternalMessage.Subject.Contains(search) || w.InternalMessage.SenderUser.LastName.Contains(search))).CountAsync();

            // The column name and direction sent by the client are turned into a fixed
            // System.Linq.Dynamic.Core ordering string. Only known values are mapped, so no raw
            // client text reaches OrderBy.
            if (sort == "Subject")
            {
                if (order == "asc")
                    model = await GetInboxDataAsync(offset, limit, "Subject", search, userId);
                else
                    model = await GetInboxDataAsync(offset, limit, "Subject desc", search, userId);
            }
            else if (sort == "SenderUser")
            {
                if (order == "asc")
                    model = await GetInboxDataAsync(offset, limit, "InternalMessage.SenderUser.LastName", search, userId);
                else
                    model = await GetInboxDataAsync(offset, limit, "InternalMessage.SenderUser.LastName desc", search, userId);
            }
            else
                model = await GetInboxDataAsync(offset, limit, "InternalMessage.SendDateTime desc", search, userId);

            if (limit == 0)
                limit = total;
            return Json(new { total, model });
        }
        /// <summary>
        /// Pages over receiver rows rather than messages, so a message sent to several people
        /// yields one row per recipient. Each row carries that recipient's read and reply times,
        /// converted to Shamsi strings.
        /// </summary>
        private async Task<List<InternalMessengerInboxViewmodel>> GetInboxDataAsync(int offset, int limit, string orderBy, string? search, string userId)
        {

            // The ordering string is parsed at runtime by System.Linq.Dynamic.Core. Skip and Take
            // come after OrderBy so that paging is stable.
            var model = await _context.InternalMessageReceiver.Include(i => i.InternalMessage).Include(i => i.InternalMessage.SenderUser).Where(w => w.InternalMessage.StatusType != Entities.InternalMessenger.MessageStatusType.Draft).Where(w => w.ReceiverUserId == userId && (w.InternalMessage.No2.ToString().Contains(search) || w.InternalMessage.Subject.Contains(search) || w.InternalMessage.SenderUser.LastName.Contains(search))).
                    OrderBy(orderBy)
                  .Skip(offset)
                  .Take(limit)
                  .Select(s => new InternalMessengerInboxViewmodel()
                  {
                      Id = s.Id,
                      MessageId = s.MessageId,
                      Subject = s.InternalMessage.Subject,
                      MessageNo = s.InternalMessage.No1 + "-" + s.InternalMessage.No2,
                      SenderName = s.InternalMessage.SenderUser.LastName + " - " + s.InternalMessage.SenderUser.FirstName,
                      StatusType = s.InternalMessage.StatusType,
                      StatusTypeName = EnumExtensions.GetEnumDisplayName(s.InternalMessage.StatusType),
                      PersianSendDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.InternalMessage.SendDateTime, "yyyy/MM/dd HH:mm"),
                      PersianReadDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.ReadDateTime, "yyyy/MM/dd HH:mm"),
                      PersianReplyDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.ReplyDateTime, "yyyy/MM/dd HH:mm"),
                      ReceiverUserId = s.ReceiverUserId,
                      SenderUserId = s.InternalMessage.SenderUserId,
                      Status = (int)s.InternalMessage.StatusType
                  })
                  .ToListAsync();

            // Rows are numbered from the page offset. With offset 20 and five rows, Row runs from
            // 21 to 25.
            foreach (var item in model)
                item.Row = ++offset;

            return model;
        }

        /// <summary>
        /// Outbox shell. Its grid rows come from GetOutboxData through the "_OutboxTable" partial.
        /// </summary>
        public ActionResult Outbox()
        {
            var userId = User?.Identity!.GetUserId()!;
            if (userId == null)
                return RedirectToAction("SignIn", "User", new { area = "Admin" });

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;

			ViewBag.TableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, typeof(Entities.InternalMessenger.InternalMessage).GetClassDescription(), 0, "", "", "_OutboxTable", "");
			return View("IndexPublic1");
        }

        [HttpGet]
        public async Task<JsonResult> GetOutboxData(string? search, string? order, int offset, int limit, string? sort)
        {
            // Lists messages the current user sent, including drafts, since this query applies no
            // status filter.
            List<InternalMessengerViewmodel> model = new List<InternalMessengerViewmodel>();

            var userId = User?.Identity!.GetUserId()!;
            // Only null or empty input skips CleanString here. Whitespace is passed to
            // CleanString.
            search = !string.IsNullOrEmpty(search) ? search.CleanString() : "";
            // The search matches the subject or the last name of the first receiver row only. A
            // match on a later recipient's name is not counted.
            int total = await _context.InternalMessage.Include(i => i.InternalMessageReceiver).ThenInclude(i => i.ReceiverUser).Include(i => i.SenderUser).Where(w => w.SenderUserId == userId && (w.Subject.Contains(search) || w.InternalMessageReceiver.FirstOrDefault().ReceiverUser.LastName.Contains(search))).CountAsync();

            // Two fixed sort keys map to a Subject ordering and a No1 then No2 ordering. Every
            // other value falls back to the newest send time first.
            if (sort == "فرستنده")
            {
                if (order == "asc")
                    model = await GetOutboxDataAsync(offset, limit, "Subject", search, userId);
                else
                    model = await GetOutboxDataAsync(offset, limit, "Subject desc", search, userId);
            }

            else if (sort == "شماره")
            {
                if (order == "asc")
                    model = await GetOutboxDataAsync(offset, limit, "No1 , No2", search, userId);
                else
                    model = await GetOutboxDataAsync(offset, limit, "No1 , No2 desc", search, userId);
            }

            else
                model = await GetOutboxDataAsync(offset, limit, "SendDateTime desc", search, userId);

            if (limit == 0)
                limit = total;
            return Json(new { total, model });
        }
        /// <summary>
        /// Works like GetInboxDataAsync but over InternalMessage. Receivers is the comma-joined
        /// list of recipient last names, built in the projection.
        /// </summary>
        private async Task<List<InternalMessengerViewmodel>> GetOutboxDataAsync(int offset, int limit, string orderBy, string? search, string userId)
        {

            var model = await _context.InternalMessage.Include(i => i.InternalMessageReceiver).ThenInclude(i => i.ReceiverUser).Include(i => i.SenderUser).Where(w => w.SenderUserId == userId && (w.Subject.Contains(search) || w.InternalMessageReceiver.FirstOrDefault().ReceiverUser.LastName.Contains(search))).
                    OrderBy(orderBy)
                  .Skip(offset)
                  .Take(limit)
                  .Select(s => new InternalMessengerViewmodel()
                  {
                      Id = s.Id,
                      Subject = s.Subject,
                      MessageNo = s.No1 + "-" + s.No2,
                      SenderName = s.SenderUser.LastName + " - " + s.SenderUser.FirstName,
                      StatusType = s.StatusType,
                      StatusTypeName = EnumExtensions.GetEnumDisplayName(s.StatusType),
                      PersianSendDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.SendDateTime, "yyyy/MM/dd HH:mm"),
                      SenderUserId = s.SenderUserId,
                      Status = (int)s.StatusType,
                      Receivers = string.Join(",", s.InternalMessageReceiver.Select(s => s.ReceiverUser.LastName).ToArray()),
                  })
                  .ToListAsync();

            // Same offset-based row numbering as the inbox.
            foreach (var item in model)
                item.Row = ++offset;

            return model;
        }

        /// <summary>
        /// Prepares a new message form with a proposed number. No1 is the current Shamsi year and
        /// month as yyyyMM, and No2 is one past the highest No2 already stored for that No1.
        /// </summary>
        public async Task<IActionResult> Create()
        {

            var no1 = DateTime.Now.ConvertMiladiToShamsi("yyyyMM") ?? "";
            // If the highest stored No2 for this month's No1 is 17, the form proposes 18. Nothing
            // is reserved at this point; the number is only saved when the form posts back.
            var no2 = await _context.InternalMessage.Where(w => w.No1 == no1).OrderByDescending(o => o.No2).Select(s => s.No2).FirstOrDefaultAsync();

            var userId = User?.Identity?.GetUserId()!;
            InternalMessengerCreateViewmodel vm = new InternalMessengerCreateViewmodel() { SenderUserId = userId , No1 = no1 ,No2 = ++no2 };
            // Recipients are offered as a select list keyed by user id (PersonId) and showing
            // FullName.
            var users = await GetUserCanReceiveMessage();

            ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName");

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
            // "Create" is the partial rendered inside IndexPublic1, and FieldObject carries the
            // prefilled view model.
            TableFieldsViewModel tableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, "پیام جدید", 0, "", "", "Create", "");
			tableFieldsViewModel.FieldObject = vm;
			ViewBag.TableFieldsViewModel = tableFieldsViewModel;

			return View("IndexPublic1");
        }

        /// <summary>
        /// RequestSizeLimit caps the whole request body at 27,000,000 bytes, which includes every
        /// attached file together.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [RequestSizeLimit(27000000L)]
        public async Task<IActionResult> Create(InternalMessengerCreateViewmodel vm, string submitButton)
        {
            // Valid input builds the message, its receivers and its files in memory, then saves
            // them in one SaveChangesAsync. Invalid input redisplays the form.
            if (this.ModelState.IsValid)
            {
                List<InternalMessageFile> files = new List<InternalMessageFile>();

                // A null Files collection is treated as no attachments.
                foreach (var file in vm.Files ?? new List<IFormFile>())
                {
                    byte[]? tempData = null;
                    if (file.Length < 1 || file == null)
                        continue;

                    // Each upload is buffered fully in memory so FileExtensions.IsValidFile can
                    // inspect the bytes with the declared content type. Files it rejects are
                    // skipped without any error to the user.
                    using (var stream = new MemoryStream())
                    {
                        await file.CopyToAsync(stream);
                        var _file = FileExtensions.IsValidFile(stream.ToArray(), FileExtensions.FileType.Draw, file.ContentType);
                        if (!_file)
                            continue;

                        tempData = stream.ToArray();

                        // The name and extension are stored separately. DownloadFileFromDatabase
                        // joins them again around a date stamp.
                        InternalMessageFile internalMessageFile = new InternalMessageFile

                        {
                            Extension = Path.GetExtension(file.FileName),
                            DataBytes = tempData,
                            FileName = Path.GetFileNameWithoutExtension(file.FileName),
                            FileType = file.ContentType
                        };
                        files.Add(internalMessageFile);
                    }

                    tempData = null;
                }



                // One receiver row is created per selected user id. MessageId is filled in by EF
                // from the InternalMessageReceiver navigation when the message is saved.
                List<InternalMessageReceiver> receiverIds = new List<InternalMessageReceiver>();

                foreach (var item in vm.ReceiverUserIds)
                {
                    InternalMessageReceiver rc = new InternalMessageReceiver() { ReceiverUserId = item };
                    receiverIds.Add(rc);
                }

                // When submitButton equals the send label, the message is Sent and SendDateTime is
                // now. Any other value stores a Draft with no send time, which keeps it out of
                // every inbox.
                InternalMessage newMsg = new InternalMessage()
                {
                    No1 = vm.No1,
                    No2 = vm.No2,
                    StatusType = submitButton == "ارسال" ? Entities.InternalMessenger.MessageStatusType.Sent : Entities.InternalMessenger.MessageStatusType.Draft,
                    SendDateTime = (submitButton == "ارسال") ? System.DateTime.Now : null,
                    Subject = vm.Subject,
                    Content = vm.Content,
                    InternalMessageReceiver = receiverIds,
                    SenderUserId = User?.Identity?.GetUserId()
                };

                // The file collection is assigned only when at least one upload passed validation.
                if (files.Count > 0)
                    newMsg.InternalMessageFile = files;

                await _context.AddAsync(newMsg);
                // This one save inserts the message, its receivers and its files together.
                await _context.SaveChangesAsync();

                return RedirectToAction("Outbox");
            }


            // On a validation failure the recipient list and the view model have to be rebuilt,
            // because ViewBag does not survive the post.
            var users = await GetUserCanReceiveMessage();
            ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName");

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
			TableFieldsViewModel tableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, "پیام جدید", 0, "", "", "Create", "");
			tableFieldsViewModel.FieldObject = vm;
			ViewBag.TableFieldsViewModel = tableFieldsViewModel;
			return View("IndexPublic1");
        }

        /// <summary>
        /// Returns the message detail partial. Both the sender and any receiver may open it, as
        /// checked by CanAccessMessage.
        /// </summary>
        [HttpGet]
        [Description("نمایش پیام ارسالی")]
        public async Task<IActionResult> Details(long id)
        {
            var currentUserId = User?.Identity?.GetUserId()!;
            if (currentUserId == null)
                return RedirectToAction("LogOff", "User", new { area = "Admin" });

            // An id of 0 returns the partial with an error and an empty model instead of a 404.
            if (id == 0)
            {
                this.ModelState.AddModelError("", "پیام معتبر نیست");
                return PartialView("_Details", new InternalMessengerDetailViewmodel());
            }


            InternalMessage model = await _context.InternalMessage.Where(w => w.Id == id).Include(i => i.SenderUser).FirstOrDefaultAsync();
            // A message that does not exist and a message the user may not access both give the
            // same NotFound.
            if (model == null || !await CanAccessMessage(id, currentUserId))
                return NotFound();

     
            List<InternalMessageReceiver> receivers = await _context.InternalMessageReceiver.Where(w => w.MessageId == id).Include(i => i.ReceiverUser).ToListAsync();
            // A message with no receiver rows is treated as not found.
            if (!receivers.Any())
                return NotFound();

            // Editing stays enabled while at least one receiver has not read the message. With
            // three receivers of whom two have read it, EnableEdit is true. Once all three have
            // read it, EnableEdit is false.
            bool enableEdit = receivers.All(w => w.ReadDateTime.HasValue);
            ViewBag.EnableEdit = !enableEdit;

            InternalMessengerDetailViewmodel vm = new InternalMessengerDetailViewmodel() { Id = model.Id, MessageNo = model.No1 + "-" + model.No2, Subject = model.Subject, Content = model.Content, SenderName = model.SenderUser.FirstName + " " + model.SenderUser.LastName, Receivers = string.Join(",", receivers.Select(s => s.ReceiverUser.LastName + "-" + s.ReceiverUser.FirstName).ToArray()) };

            // Only active attachments are listed, because RemoveFile deactivates files rather than
            // deleting them.
            var files = await _context.InternalMessageFiles.Where(w => (w.MessageId == id || w.MessageId == model.Id) && w.IsActive).Select(s => new FileAttachmentViewmodel() { Id = s.Id, FileName = s.FileName, FileType = s.FileType }).ToListAsync();
            if (files.Any())
                vm.Attachment = files;


            return PartialView("_Details", vm);
        }

        /// <summary>
        /// Loads one of the current user's own sent messages into the edit form. Messages the user
        /// did not send give NotFound.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Edit(long id)
        {
            if (id == 0)
                return NotFound();

            var currentUserId = User?.Identity?.GetUserId()!;

            InternalMessage model = await _context.InternalMessage.Where(w => w.SenderUserId == currentUserId).Include(i => i.SenderUser).Where(w => w.Id == id).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();


            var users = await GetUserCanReceiveMessage();
            ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName");

            // The current recipients are passed as a comma-separated string so the view can
            // preselect them.
            string[] currentReceiverUserIds = await _context.InternalMessageReceiver.Where(w => w.MessageId == id).Select(s => s.ReceiverUserId).ToArrayAsync();
            ViewBag.CurrentReceiverUserIds = string.Join(',', currentReceiverUserIds);


            // Attachment names are cut to their first 10 characters for display only. The stored
            // name is unchanged.
            var files = await _context.InternalMessageFiles.Where(w => (w.MessageId == id) && w.IsActive).Select(s => new FileAttachmentViewmodel() { Id = s.Id, FileName = (s.FileName.Length > 10 ? s.FileName.Substring(0, 10) : s.FileName), FileType = s.FileType }).ToListAsync();


            InternalMessengerEditViewmodel vm = new InternalMessengerEditViewmodel() { Id = model.Id, MessageNo = model.No1 + "-" + model.No2, Subject = model.Subject, Content = model.Content, SenderName = model.SenderUser.FirstName + " " + model.SenderUser.LastName , Attachment = files };

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
			TableFieldsViewModel tableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, "ویرایش", 0, "", "", "_Edit", "");
			tableFieldsViewModel.FieldObject = vm;
			ViewBag.TableFieldsViewModel = tableFieldsViewModel;
			return View("IndexPublic1");
        }

        /// <summary>
        /// Saves edits to the user's own message. The TableFieldsViewModel is built first so that
        /// every return path renders the same "_Edit" partial with the posted values.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(InternalMessengerEditViewmodel vm, string submitButton)
        {
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
			TableFieldsViewModel tableFieldsViewModel = new TableFieldsViewModel(areaName!, controllerName!, "ویرایش", 0, "", "", "_Edit", "");
			tableFieldsViewModel.FieldObject = vm;
			ViewBag.TableFieldsViewModel = tableFieldsViewModel;
			if (vm.Id == 0)
            {
                this.ModelState.AddModelError("", "پیام معتبر نیست");
                return View("IndexPublic1");
            }


            if (this.ModelState.IsValid)
            {
                var currentUserId = User?.Identity?.GetUserId()!;
                // Ownership is checked again on post by filtering on SenderUserId. A message id
                // belonging to someone else is reported as invalid.
                InternalMessage model = await _context.InternalMessage.Where(w => w.SenderUserId == currentUserId).Include(i => i.SenderUser).Where(w => w.Id == vm.Id).FirstOrDefaultAsync();
                if (model == null)
                {
                    this.ModelState.AddModelError("", "پیام معتبر نیست");

                    string[] receivers = await _context.InternalMessageReceiver.Where(w => w.MessageId == vm.Id).Select(s => s.ReceiverUserId).ToArrayAsync();
                    var users = await GetUserCanReceiveMessage();
                    ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName", receivers);

                    return View("IndexPublic1");
                }

                model.Subject = vm.Subject;
                model.Content = vm.Content;
                // Saving the message again as a draft sets SendDateTime back to null. Sending
                // again sets it to the current time.
                model.StatusType = submitButton == "ارسال" ? Entities.InternalMessenger.MessageStatusType.Sent : Entities.InternalMessenger.MessageStatusType.Draft;
                model.SendDateTime = (submitButton == "ارسال") ? System.DateTime.Now : null;

                // New uploads carry MessageId explicitly because they are added directly rather
                // than through the message's navigation. Existing attachments stay unless
                // RemoveFile deactivates them.
                List<InternalMessageFile> files = new List<InternalMessageFile>();

                foreach (var file in vm.Files ?? new List<IFormFile>())
                {
                    byte[]? tempData = null;
                    if (file.Length < 1 || file == null)
                        continue;

                    using (var stream = new MemoryStream())
                    {
                        await file.CopyToAsync(stream);
                        var _file = FileExtensions.IsValidFile(stream.ToArray(), FileExtensions.FileType.Draw, file.ContentType);
                        if (!_file)
                            continue;



                        tempData = stream.ToArray();

                        InternalMessageFile internalMessageFile = new InternalMessageFile

                        {
                            MessageId = vm.Id,
                            Extension = Path.GetExtension(file.FileName),
                            DataBytes = tempData,
                            FileName = Path.GetFileNameWithoutExtension(file.FileName),
                            FileType = file.ContentType
                        };
                        files.Add(internalMessageFile);
                    }

                    tempData = null;
                }

                if (files.Count > 0)
                    await _context.AddRangeAsync(files);

                // Recipients are replaced entirely: every old receiver row is removed and a fresh
                // row is added for each selected id. ReadDateTime and ReplyDateTime from the old
                // rows are not carried over.
                List<InternalMessageReceiver> currentReceivers = await _context.InternalMessageReceiver.Where(w => w.MessageId == vm.Id).ToListAsync();
                List<InternalMessageReceiver> newReceivers = new List<InternalMessageReceiver>();
                foreach (var item in vm.ReceiverUserIds)
                {
                    InternalMessageReceiver receiver = new InternalMessageReceiver() { MessageId = vm.Id, ReceiverUserId = item };
                    newReceivers.Add(receiver);
                }

                _context.RemoveRange(currentReceivers);
                await _context.AddRangeAsync(newReceivers);

                _context.Update(model);
                // The field changes, the new files and the swapped receivers are all saved by this
                // one call.
                await _context.SaveChangesAsync();

                return RedirectToAction("Outbox");
            }
            else
            {
                // On invalid input the select list is rebuilt from the receivers currently stored,
                // not from the posted selection.
                string[] receivers = await _context.InternalMessageReceiver.Where(w => w.MessageId == vm.Id).Select(s => s.ReceiverUserId).ToArrayAsync();
                var users = await GetUserCanReceiveMessage();
                ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName", receivers);
            }

            return View("IndexPublic1");
        }


        /// <summary>
        /// Opens the reply form for a message the current user received. It is found through that
        /// user's receiver row for the message id.
        /// </summary>
        [HttpGet]
        public async Task<IActionResult> Reply(long id)
        {
            if (id == 0)
                return NotFound();

            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
            TableFieldsViewModel tableFieldsView = new TableFieldsViewModel(areaName!, controllerName!, "پاسخ دهی", 0, "", "", "_Reply", "");

			var currentUserId = User?.Identity?.GetUserId()!;

            // The receiver row is matched on both MessageId and ReceiverUserId. A message the user
            // did not receive shows an error in the form instead of a 404.
            InternalMessageReceiver model = await _context.InternalMessageReceiver.Include(i => i.InternalMessage).Include(i => i.InternalMessage.SenderUser).Where(w => w.ReceiverUserId == currentUserId).Where(w => w.MessageId == id).FirstOrDefaultAsync();
            if (model == null)
            {
                this.ModelState.AddModelError("", "پیام معتبر نیست  / پیدا نشد ...");
                tableFieldsView.FieldObject = new InternalMessengerReplyViewmodel();
				ViewBag.TableFieldsViewModel = tableFieldsView;
				return View("IndexPublic1");
            }

            var files = await _context.InternalMessageFiles.Where(w => (w.MessageId == id) && w.IsActive).Select(s => new FileAttachmentViewmodel() { Id = s.Id, FileName = s.FileName, FileType = s.FileType }).ToListAsync();
            // The roles are swapped for the reply: the reply's sender is the current receiver, and
            // its receiver is the original sender. Id holds the receiver row id, and MessageId
            // holds the original message id.
            InternalMessengerReplyViewmodel vm = new InternalMessengerReplyViewmodel() { Id = model.Id, MessageId = id, Subject = model.InternalMessage.Subject, SenderUserId = model.ReceiverUserId, MessageContent = model.InternalMessage.Content, ReceiverName = model.InternalMessage.SenderUser.FirstName + " " + model.InternalMessage.SenderUser.LastName,ReceiverUserId=model.InternalMessage.SenderUserId };
            if (files.Any())
                vm.MessageAttachment = files;


            tableFieldsView.FieldObject = vm;
            ViewBag.TableFieldsViewModel = tableFieldsView;
			return View("IndexPublic1");
        }

        /// <summary>
        /// Posts a reply as a new message linked to the original through ReplyId.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Reply(InternalMessengerReplyViewmodel vm, string submitButton)
        {
            string areaName = this.ControllerContext.RouteData.Values["area"]?.ToString()!;
			string actionName = this.ControllerContext.RouteData.Values["action"]?.ToString()!;
			string controllerName = ControllerContext.RouteData.Values["controller"]?.ToString()!;
			TableFieldsViewModel tableFieldsView = new TableFieldsViewModel(areaName!, controllerName!, "پاسخ دهی", 0, "", "", "_Reply", "");
			if (vm.Id == 0)
            {
                this.ModelState.AddModelError("", "پیام معتبر نیست");
				tableFieldsView.FieldObject = vm;
				ViewBag.TableFieldsViewModel = tableFieldsView;
				return View("IndexPublic1");
            }

        
            if (this.ModelState.IsValid)
            {
               

                var currentUserId = User?.Identity?.GetUserId()!;
                // The original is looked up again through the current user's receiver row, so a
                // user can only reply to messages addressed to them.
                InternalMessageReceiver baseMessage = await _context.InternalMessageReceiver.Where(w => w.MessageId == vm.MessageId).Include(i=>i.InternalMessage).Where(f=>f.ReceiverUserId == currentUserId).FirstOrDefaultAsync();
                if (baseMessage == null)
                {
					this.ModelState.AddModelError("", "پیام معتبر نیست");
                    tableFieldsView.FieldObject = vm;
					ViewBag.TableFieldsViewModel = tableFieldsView;
					return View("IndexPublic1");
                }

                // Only the first reply is stamped. Later replies leave the original ReplyDateTime
                // unchanged.
                if (baseMessage.ReplyDateTime == null)
                {
                    baseMessage.ReplyDateTime = DateTime.Now;
                    _context.Update(baseMessage);
                }

                List<InternalMessageFile> files = new List<InternalMessageFile>();
                foreach (var file in vm.Files ?? new List<IFormFile>())
                {
                    byte[]? tempData = null;
                    if (file.Length < 1 || file == null)
                        continue;

                    using (var stream = new MemoryStream())
                    {
                        await file.CopyToAsync(stream);
                        var _file = FileExtensions.IsValidFile(stream.ToArray(), FileExtensions.FileType.Draw, file.ContentType);
                        if (!_file)
                            continue;

                        tempData = stream.ToArray();

                        InternalMessageFile internalMessageFile = new InternalMessageFile

                        {
                            Extension = Path.GetExtension(file.FileName),
                            DataBytes = tempData,
                            FileName = Path.GetFileNameWithoutExtension(file.FileName),
                            FileType = file.ContentType
                        };
                        files.Add(internalMessageFile);
                    }

                    tempData = null;
                }

                List<InternalMessageReceiver> receiverIds = new List<InternalMessageReceiver>();
                // A reply always has exactly one recipient, which is the posted ReceiverUserId.
                InternalMessageReceiver receiverId = new InternalMessageReceiver() { ReceiverUserId = vm.ReceiverUserId};
                receiverIds.Add(receiverId);
                
                // The reply copies the original subject and leaves No1 and No2 unset. Its status
                // and send time follow the same submitButton rule as Create.
                InternalMessage newMsg = new InternalMessage()
                {
                    ReplyId = vm.MessageId,
                    StatusType = submitButton == "ارسال" ? Entities.InternalMessenger.MessageStatusType.Sent : Entities.InternalMessenger.MessageStatusType.Draft,
                    SendDateTime = (submitButton == "ارسال") ? System.DateTime.Now : null,

                    Subject = baseMessage.InternalMessage.Subject,
                    Content = vm.Content,

                    InternalMessageReceiver = receiverIds,
                    SenderUserId = User?.Identity?.GetUserId()
                };

                 if (files.Count > 0)
                    newMsg.InternalMessageFile = files;

                await _context.AddAsync(newMsg);
                await _context.SaveChangesAsync();

            return RedirectToAction("Outbox");
            }
            else
            {
                // Here the receivers are looked up by vm.Id, which holds the receiver row id set
                // by the GET action.
                string[] receivers = await _context.InternalMessageReceiver.Where(w => w.MessageId == vm.Id).Select(s => s.ReceiverUserId).ToArrayAsync();
                var users = await GetUserCanReceiveMessage();
                ViewBag.ReceiverUserIds = new SelectList(users, "PersonId", "FullName", receivers);
            }

			tableFieldsView.FieldObject = vm;
			ViewBag.TableFieldsViewModel = tableFieldsView;
			return View("IndexPublic1");
        }


        /// <summary>
        /// Shows a received message and records the first time the current user opens it.
        /// </summary>
        public async Task<IActionResult> ViewMessage(long id)
        {
            var currentUserId = User?.Identity?.GetUserId()!;
            if (currentUserId == null)
                return RedirectToAction("LogOff", "User", new { area = "Admin" });

            // Only the current user's receiver row for this message is matched, so a sender who
            // opens a message through this action gets NotFound.
            InternalMessageReceiver model = await _context.InternalMessageReceiver.Include(i=>i.InternalMessage).Include(i=>i.InternalMessage.SenderUser).Where(w => w.MessageId == id).Where(w => w.ReceiverUserId == currentUserId).FirstOrDefaultAsync();
            if (model == null)
                return NotFound();


            InternalMessengerDetailViewmodel vm = new InternalMessengerDetailViewmodel() { Id = model.Id,MessageId = model.MessageId, MessageNo = model.InternalMessage.No1 + "-" + model.InternalMessage.No2, Subject = model.InternalMessage.Subject, Content = model.InternalMessage.Content, SenderName = model.InternalMessage.SenderUser.FirstName + " " + model.InternalMessage.SenderUser.LastName };

            var files = await _context.InternalMessageFiles.Where(w => (w.MessageId == id) && w.IsActive).Select(s => new FileAttachmentViewmodel() { Id = s.Id, FileName = s.FileName, FileType = s.FileType }).ToListAsync();
            if (files.Any())
                vm.Attachment = files;


            // Opening the message again does not move ReadDateTime. StatusType is stored on the
            // shared message, so one recipient opening it marks the message Read for everyone.
            if (model.ReadDateTime ==  null)
            {
                model.ReadDateTime = DateTime.Now;
                model.InternalMessage.StatusType = Entities.InternalMessenger.MessageStatusType.Read;
                await _context.UpdateAsync(model);
            }
            return PartialView("_ViewMessage",vm);
        }

         /// <summary>
         /// Counts every receiver row addressed to the given id, whatever its read or draft state.
         /// A null id returns 0 without querying.
         /// </summary>
         public async Task<int> GetMessages(string id, CancellationToken cancellationToken)
        {
            if (id == null)
                return 0;

            return await _context.InternalMessageReceiver.Where(w => w.ReceiverUserId == id ).CountAsync(cancellationToken);
        }
        public async Task<IActionResult> DownloadFileFromDatabase(long id,long msgId)
        {
            // The user must be the sender or a receiver of msgId, and the file must belong to that
            // same message. Without the second check, access to one message would open files of
            // other messages.
            if (!await CanAccessMessage(msgId, User?.Identity?.GetUserId()))
                return NotFound();
            var file = await _context.InternalMessageFiles.Where(w => w.Id == id && w.MessageId == msgId).FirstOrDefaultAsync();
            if (file == null)
                return NotFound();

            // The download name is the stored name, then today's Shamsi date as yyyy_MM_dd, then
            // the stored extension.
            return File(file.DataBytes, file.FileType, (file.FileName + System.DateTime.Now.ConvertMiladiToShamsi("yyyy_MM_dd") + file.Extension));
        }

        /// <summary>
        /// Lists each recipient's read and reply times for a message the user can access.
        /// </summary>
        public async Task<IActionResult> GetMessageInfo(long id)
        {
            if (!await CanAccessMessage(id, User?.Identity?.GetUserId()))
                return NotFound();
            var model= await _context.InternalMessageReceiver.Include(i=>i.ReceiverUser).Where(w => w.MessageId == id).Select(s => new MessageInfoViewmodel() { Id = s.Id, PersianReadDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.ReadDateTime,"yyyy/MM/dd HH:mm"), PersianReplyDateTime = DateTimeExtensions.ConvertMiladiToShamsi(s.ReplyDateTime, "yyyy/MM/dd HH:mm"), ReceiverName = s.ReceiverUser.LastName + " - " + s.ReceiverUser.FirstName }).ToListAsync();

            return PartialView("_MessageInfo",model);
        }

        /// <summary>
        /// Deactivates an attachment instead of deleting it. Only the sender of the owning message
        /// can do this.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<bool> RemoveFile(long id,long msgId)
        {
            var userId = User?.Identity?.GetUserId();
            // The file must match the file id and the message id, and the message must have been
            // sent by the current user. Otherwise the method returns false and nothing changes.
            var model = await _context.InternalMessageFiles.Where(w => w.MessageId == msgId && w.InternalMessage.SenderUserId == userId).Where(w => w.Id == id).FirstOrDefaultAsync();
            if (model == null)
                return false;

            model.IsActive = false;
            await _context.UpdateAsync(model);
           
            return true;
        }
        /// <summary>
        /// Grants access when the user is the sender or appears in any receiver row. A null user id
        /// is refused without a query.
        /// </summary>
        private async Task<bool> CanAccessMessage(long messageId, string? userId)
        {
            if (userId == null)
                return false;
            return await _context.InternalMessage.AnyAsync(w => w.Id == messageId && (w.SenderUserId == userId || w.InternalMessageReceiver.Any(r => r.ReceiverUserId == userId)));
        }

        /// <summary>
        /// Builds the list of possible recipients from the parent location id kept in the session.
        /// </summary>
        private async Task<List<PersonFullName>> GetUserCanReceiveMessage()
        {
            BaseVELTEVEXController baseVeltevex = new BaseVELTEVEXController(_userManager, _context);
			int plId = baseVeltevex.GetParentLocationIdFromSession();
			var currentUserId = User?.Identity?.GetUserId()!;
            // Collects the RoleID values linked to that location, but only when the location has
            // no ParentLocationID.
            var locationIds = await _context.LocationRoles.Include(i => i.Locations).Where(w => w.LocationId == plId).Where(w => w.Locations.ParentLocationID == null).Select(s => s.RoleID).ToListAsync();

			// Users holding any of those roles are projected to a PersonId and FullName. Distinct
			// collapses users who hold more than one of the roles into a single entry.
			var userIds = await _context.UserRoles.Where(w => locationIds.Contains(w.RoleId)).Include(i => i.User)
				.Select(s => new PersonFullName() { FullName = s.User.LastName + " " + s.User.FirstName, PersonId = s.UserId }).Distinct().ToListAsync();
            return userIds;
		}

    }
}
