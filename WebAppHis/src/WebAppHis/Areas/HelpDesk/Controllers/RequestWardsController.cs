/*
 * Handles the help-desk workflow for requests sent between wards. A user creates a request, and
 * the receiving side either rejects it or refers it to a performer chosen by role. Once a referral
 * marks the request complete, it is closed with a task-work choice and a score. Each step loads
 * the RequestWard through the unit of work, adds a RequestWardRefer row describing the step,
 * changes RequestStatusType and commits both together, so the refer history and the status move in
 * step. Display screens take their data from the help-desk repository, and the latest refer
 * (highest ReferID) decides the current performer and role for later steps.
 */
using Data.UnitOfWork;
using Entities.HelpDesk;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Service.Contracts;
using Service.HisRepository.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ViewModels.HelpDesk;
using Common;
using Common.Utilities;
using Entities.IdentityEntities;
using Entities.Person;

namespace WebAppHis.Areas.HelpDesk.Controllers
{
    /// <summary>
    /// Every action needs a signed-in user in the HelpDesk area. Actions that also carry the
    /// DynamicPermission policy are checked against that policy one by one.
    /// </summary>
    [DisplayName("مدیریت میزخدمت|میز خدمت")]
    [Authorize, Area("HelpDesk")]
    public class RequestWardsController : Controller
    {
        /// <summary>
        /// Unit of work used for direct entity reads, inserts and updates. Changes to RequestWard
        /// and RequestWardRefer are persisted together when Commit is awaited.
        /// </summary>
        private readonly IUnitOfWork _uw;
        private readonly ILocationsRepository _locationRepository;
        /// <summary>
        /// Used to turn stored user ids into people's full names on the edit and closing screens.
        /// </summary>
        private readonly IApplicationUserManager _usermanager;
        /// <summary>
        /// Supplies the roles linked to a location and the users in a role, which fill the role and
        /// performer dropdowns.
        /// </summary>
        private readonly IApplicationRoleManager _rolemanager;
        /// <summary>
        /// Builds the request data, including its refer history, that the detail, reject, referral
        /// and closing views display.
        /// </summary>
        private readonly IHelpDeskRepository _repository;

        public RequestWardsController(IUnitOfWork uw, ILocationsRepository locationRepository, IApplicationUserManager userManager, IHelpDeskRepository repository, IApplicationRoleManager rolemanager)
        {
            _uw = uw;
            _locationRepository = locationRepository;
            _usermanager = userManager;
            _repository = repository;
            _rolemanager = rolemanager;
        }


        /// <summary>
        /// Lists requests filtered by RequestStatusTypes, passed straight to the repository.
        /// NumOfRow is the number of the first row on the page: page 3 with 25 rows gives (3 - 1) *
        /// 25 + 1 = 51. The page-size choices are fixed at 5, 10, 25, 50 and 100, with the current
        /// row value preselected.
        /// </summary>
        [DisplayName(" سیاهه درخواست ها")]
        [Authorize(Policy = "DynamicPermission")]
        // GET: HelpDesk/RequestWards
        public async Task<IActionResult> Index(int page = 1, int row = 25 ,string? msg = null, string sortExpression = "InsertDate", string? FromDate = null, string? ToDate = null, int RequestStatusTypes = 0, bool isComplete = false)
        {

            ViewBag.msg = string.IsNullOrEmpty(msg) ? null : msg;

            List<int> Rows = new List<int>() { 5, 10, 25, 50, 100 };
            ViewBag.RowID = new SelectList(Rows, row);
            ViewBag.NumOfRow = (page - 1) * row + 1;

            var request =await _repository.GetRequestWardUserLoged(RequestStatusTypes);
          
            // When isComplete is false, every fetched request is shown. When it is true, only
            // requests whose IsComplete flag is set remain.
            var model = !isComplete ? request : request.Where(w => w.IsComplete == true);
            return View(model);
        }

        /// <summary>
        /// Returns a partial view of one request. The first time someone other than its creator
        /// opens it, VisitDate is stamped.
        /// </summary>
        [DisplayName("جزئیات درخواست")]
        [Authorize(Policy = "DynamicPermission")]
        // GET: HelpDesk/RequestWards/Details/5
        public async Task<IActionResult> Details(int id) // id => RequestWardID
        {
            if (id == 0)
            {
                return NotFound();
            }

            var model = _repository.GetRequestWard(id);

            if (model == null)
            {
                return NotFound();
            }

            string uid = User.Identity.GetUserId();

            //در صورتی که ادمین عملیات دیدن را اجرا کند . باید تاریخ ملاحظه نوشته شود.
            if (model.InsertBy != uid && model.VisitDate == null)
            {
                // The change is made on the RequestWard entity fetched through the unit of work,
                // not on the repository result that is shown. Because the condition requires
                // VisitDate to be null, only the first viewer's time is kept.
                var req = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);
                req.VisitDate = DateTime.Now;
                _uw.BaseRepository<RequestWard>().Update(req);
                await _uw.Commit();
            }

            return PartialView(model);
        }


        /// <summary>
        /// Shows an empty request form; the POST overload below validates and saves it.
        /// </summary>
        [DisplayName("ایجاد درخواست")]
        [Authorize(Policy = "DynamicPermission")]
        // GET: HelpDesk/RequestWards/Create
        public IActionResult Create()
        {
            return View();
        }

        // POST: HelpDesk/RequestWards/Create   
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Create(HelpDeskCreateViewModel viewmodel)
        {
            // A new request always starts as Requested, owned by the current user and stamped with
            // the current time. Invalid input redisplays the form with the values entered.
            if (ModelState.IsValid)
            {
                RequestWard req = new RequestWard
                {
                    Title = viewmodel.Title,
                    Description = viewmodel.Description,
                    DemanderWardID = viewmodel.DemanderWardID,
                    RecepterWardID = viewmodel.RecepterWardID,
                    RequestPriorityType = viewmodel.RequestPriorityType,
                    RequestStatusType = RequestStatusType.Requested,
                    PartNo = viewmodel.PartNo,
                    InsertBy = User.Identity.GetUserId(),
                    InsertDate = DateTime.Now
                };

                await _uw.BaseRepository<RequestWard>().CreateAsync(req);
                await _uw.Commit();

                return RedirectToAction("Index");
            }
            return View(viewmodel);
        }

        /// <summary>
        /// Copies the stored request into the edit view model. The insert, update and delete user
        /// ids become full names by matching them against the PersonId of every person, and an id
        /// with no match yields null.
        /// </summary>
        [DisplayName("ویرایش درخواست")]
        [Authorize(Policy = "DynamicPermission")]
        // GET: HelpDesk/RequestWards/Edit/5
        public async Task<IActionResult> Edit(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var users = _usermanager.GetAllPersonFullName();

            var row = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);
            var model = new HelpDeskCreateViewModel
            {
                RequestWardID = row.RequestWardID,
                DeleteBy = users.Where(w => w.PersonId == row.DeleteBy).Select(u => u.FullName).FirstOrDefault(),
                DeleteDate = row.DeleteDate,
                Description = row.Description,
                InsertBy = users.Where(w => w.PersonId == row.InsertedBy).Select(u => u.FullName).FirstOrDefault(),
                IsActive = row.IsActive,
                InsertDate = row.InsertDate,
                Title = row.Title,
                UpdateBy = users.Where(w => w.PersonId == row.UpdatedBy).Select(u => u.FullName).FirstOrDefault(),
                UpdateDate = row.UpdateDate,
                RequestStatusType = row.RequestStatusType,
                RecepterWardID = row.RecepterWardID,
                DemanderWardID = row.DemanderWardID,
                PartNo = row.PartNo,
                RequestStatusTypeValue = (int)row.RequestStatusType,
                RequestPriorityTypeValue = (int)row.RequestPriorityType

            };
            if (model == null)
            {
                return NotFound();
            }
        

            return View(model);
        }

        // POST: HelpDesk/RequestWards/Edit/5     

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(int id, HelpDeskCreateViewModel viewmodel)
        {
            // The route id must equal the posted RequestWardID, otherwise NotFound is returned
            // before anything is changed.
            if (id != viewmodel.RequestWardID)
            {
                return NotFound();
            }

            RequestWard model = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);
            if (ModelState.IsValid)
            {
                try
                {
                   // Only the receiving ward, title and description are taken from the form;
                   // demander ward, priority, status and part number keep their stored values. A
                   // concurrency conflict on commit sends the user back to Index with a message
                   // instead of an error page.
                   model.UpdateBy = User.Identity.GetUserId();
                   model.UpdateDate = DateTime.Now;
                   model.RecepterWardID = viewmodel.RecepterWardID;
                   model.Title = viewmodel.Title;
                   model.Description = viewmodel.Description;                 

                    _uw.BaseRepository<RequestWard>().Update(model);
                    await _uw.Commit();
                }
                catch (DbUpdateConcurrencyException)
                {
                    return RedirectToAction("Index", new { msg = "ذخیره تغییرات انجام نشد. لطفا با فاوا تماس بگیرید" });
                }
                return RedirectToAction("Index");
            }
            return View(viewmodel);
        }


        /// <summary>
        /// Shows the confirmation page for one request, or NotFound when the id is missing or
        /// matches no row.
        /// </summary>
        [DisplayName("حذف درخواست")]
        [Authorize(Policy = "DynamicPermission")]
        // GET: HelpDesk/RequestWards/Delete_x/5
        public async Task<IActionResult> Delete_x(int? id)
        {
            if (id == null)
            {
                return NotFound();
            }

            var requestward = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);

            if (requestward == null)
            {
                return NotFound();
            }

            return View(requestward);
        }


        // POST: HelpDesk/RequestWards/Deletez/5
        [HttpPost, ActionName("Deletez")]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> DeleteConfirmed(int id)
        {
            // Handles the confirmation posted under the action name Deletez, then returns to
            // Index.
            var requestward = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);
            await _uw.BaseRepository<RequestWard>().FindByIdAsync(requestward);

            await _uw.Commit();
            return RedirectToAction("Index");
        }

        private bool RequestWardExists(int id)
        {
            return _uw.BaseRepository<RequestWard>().FindByIdAsync(id) != null;
        }

        /// <summary>
        /// Shows the reject form built from the repository's data for the request. An id of 0 gives
        /// NotFound.
        /// </summary>
        [HttpGet]
        public IActionResult RejectRequest(int id)
        {
            if (id == 0)
            {
                return NotFound();
            }

            var vm = new RequestWardRejectViewModel(_repository.GetRequestWard(id));

            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName(" رد درخواست توسط انجام دهنده")]
        public async Task<IActionResult> RejectRequest(RequestWardRejectViewModel viewmodel)
        {
            // Rejecting writes a RequestWardRefer holding the reason and who rejected the request,
            // then sets the status to Rejected, and the single Commit saves both. ReceptRequest
            // and ReceptRequestDone later check for Rejected and refuse to continue.
            var model = await _uw.BaseRepository<RequestWard>().FindByIdAsync(viewmodel.RequestWardID);

            if (model == null)
            {
                return NotFound();
            }

            if (ModelState.IsValid)
            {
                try
                {

                    RequestWardRefer rwr = new RequestWardRefer();
                    rwr.InsertBy = User.Identity.GetUserId();
                    rwr.InsertDate = DateTime.Now;
                    rwr.Description = viewmodel.RequestDescription;
                    rwr.RequestWardID = viewmodel.RequestWardID;

                    await _uw.BaseRepository<RequestWardRefer>().CreateAsync(rwr);

                    model.RequestStatusType = RequestStatusType.Rejected;

                    _uw.BaseRepository<RequestWard>().Update(model);
                    await _uw.Commit();
                    return RedirectToAction("Index");
                  
                }
                catch (Exception)
                {
                    throw;
                }

            }
            // On invalid input the form is rebuilt from fresh repository data rather than from the
            // posted values.
            var vm = new RequestWardRejectViewModel(_repository.GetRequestWard(viewmodel.RequestWardID));
            return View(vm);
        }

        /// <summary>
        /// Prepares the referral form: roles come from the receiving location, and performers are
        /// the users in a role, listed as last name then first name. Both id and recepterid must be
        /// nonzero, otherwise Index is shown with a message.
        /// </summary>
        [HttpGet]
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName("تایید درخواست - توسط انجام دهنده")]
        public async Task<IActionResult> ReceptRequest(int id, int recepterid)
        {
            if(id == 0 || recepterid == 0 )
            {
                return RedirectToAction("Index", new { msg = "درخواست معتبر نیست. مجددا بررسی نمایید...." });
            }


            // The location can return several rows for the same role, so rows are grouped by role
            // id and name to give one dropdown entry per role.
            var roles = _rolemanager.GetLocationRoleByLocation(recepterid).Result
                .GroupBy(g => new { g.RoleID, g.Role.Name }).Select(s => new Role
                {
                    Id = s.Key.RoleID,
                    Name = s.Key.Name
                });

          
            var IsExistRefer = await _uw.BaseRepository<RequestWardRefer>().FindByConditionAsync(w => w.RequestWardID == id);

            // With no earlier refer, nothing is preselected and the performer list is filled from
            // the first role. If the location has no roles, the performer list is null and a
            // message is set instead.
            if(IsExistRefer == null || IsExistRefer.Count() == 0)
            {
                ViewBag.IsExistRefer = false;
                ViewBag.Roles = new SelectList(roles, "Id", "Name");

                if (roles.Any())
                {
                    ViewBag.Performers = new SelectList(_rolemanager.GetUsersInRoleAsync(roles?.FirstOrDefault().Id).Result.Select(fl => new PersonFullName()
                    {
                        PersonId = fl.Id,
                        FullName = (fl.LastName + " " + fl.FirstName)
                    }), "PersonId", "FullName");
                }
                else
                {
                    ViewBag.Performers = null;
                    ViewBag.msg = "برای این قسمت نقش کاربران تعریف نشده اند";

                }

            }
            else
            {
                // When refers exist, the greatest RoleID among them and the performer of the
                // latest refer (highest ReferID) are preselected. The performer list itself still
                // comes from the first role.
                ViewBag.Roles = new SelectList(roles, "Id", "Name", IsExistRefer?.OrderByDescending(o => o.RoleID).FirstOrDefault().RoleID);

               
                    ViewBag.Performers = new SelectList(_rolemanager.GetUsersInRoleAsync(roles.FirstOrDefault().Id).Result.Select(fl => new PersonFullName()
                    {
                        PersonId = fl.Id,
                        FullName = (fl.LastName + " " + fl.FirstName)
                    }), "PersonId", "FullName",
                    IsExistRefer?.OrderByDescending(o => o.ReferID).FirstOrDefault().PerformerID
                    );
                

            }

            var vm = new RequestWardReceptViewModel(_repository.GetRequestWard(id));

            return View(vm);
        }

        /// <summary>
        /// Records one referral step. A missing or rejected request sends the user back to Index
        /// with a message.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> ReceptRequest(RequestWardReceptViewModel viewmodel)
        {
            var model = await _uw.BaseRepository<RequestWard>().FindByIdAsync(viewmodel.RequestWardID);

            if (model == null)
            {
                return RedirectToAction("Index" , new { msg = "درخواست معتبر نیست. مجددا بررسی نمایید...." });
            }

            if(model.RequestStatusType == RequestStatusType.Rejected)
            {
                return RedirectToAction("Index", new { msg = "درخواست رد شده است . امکان ارجاع وجود ندارد." });
            }

            string PerformerID = null;
            string roleId = null;
            var IsExistRefer = await _uw.BaseRepository<RequestWardRefer>().FindByConditionAsync(w => w.RequestWardID == viewmodel.RequestWardID);

            // The performer and role of the latest refer are remembered so they can carry over to
            // the new refer.
            if (IsExistRefer.Any())
            {
               PerformerID = IsExistRefer.OrderByDescending(o => o.ReferID)?.FirstOrDefault()?.PerformerID;
               roleId = IsExistRefer.OrderByDescending(o => o.ReferID)?.FirstOrDefault()?.RoleID;
            }

            if(ModelState.IsValid)
            {
                try
                {
                    RequestWardRefer rwr = new RequestWardRefer
                    {
                        InsertBy = User.Identity.GetUserId(),
                        InsertDate = DateTime.Now,
                        Description = viewmodel.RequestDescription,
                        RequestWardID = viewmodel.RequestWardID,
                        ReferIsComplete = viewmodel.IsComplete,
                        IsReferd = true
                    };




                    // Only the first referral takes performer and role from the form; every later
                    // one reuses those of the latest refer, so the first assignment holds for the
                    // rest of the request. For example, if the latest refer has performer P and
                    // role R, a later post naming someone else still stores P and R.
                    if (!IsExistRefer.Any())
                    {                      
                        rwr.PerformerID = viewmodel.PerformerID;
                        rwr.RoleID = viewmodel.RoleID;
                    }
                else
                    {
                        rwr.PerformerID = PerformerID;
                        rwr.RoleID = roleId;
                        
                    }



                    await _uw.BaseRepository<RequestWardRefer>().CreateAsync(rwr);



                    // Each referral sets the status to Doing and copies the form's IsComplete
                    // flag, which ReceptRequestDone later requires to be true.
                    model.RequestStatusType = RequestStatusType.Doing;
                    model.IsComplete = viewmodel.IsComplete;

                    _uw.BaseRepository<RequestWard>().Update(model);
                    await _uw.Commit();
                    return RedirectToAction("Index");
                 
                }
                catch (Exception)
                {
                    // Any failure while saving returns to Index with a message rather than showing
                    // the form again.
                    return RedirectToAction("Index", new { msg = "عملیات با مشکل مواجه شد لطفا با فاوا تماس بگیرید" });
                }
            }
            else
            {
                // On invalid input, the roles for the receiving ward are reloaded into ViewBag
                // before the form is shown again.
                var roles = await _rolemanager.GetLocationRoleByLocation(viewmodel.RecepterWardID);
                ViewBag.Roles = new SelectList(roles, "RoleID", "Role.Name", viewmodel.RecepterWardID);
               

            }

            var vm = new RequestWardReceptViewModel(_repository.GetRequestWard(viewmodel.RequestWardID));

            return View(vm);
        }

        /// <summary>
        /// Opens the closing screen only when the request exists, has IsComplete set and is not
        /// Rejected. The role and performer names come from the latest refer, and the task-work
        /// dropdown lists the tasks of that refer's role.
        /// </summary>
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName("تکمیل درخواست  و امتیازدهی")]
        public async Task<IActionResult> ReceptRequestDone(int id)
        {
            var request = await _uw.BaseRepository<RequestWard>().FindByIdAsync(id);
            if (request == null || id == 0 || !request.IsComplete)
            {
                return RedirectToAction("Index", new { msg = "درخواست معتبر نیست یا آماده تحویل نشده است. مجددا بررسی نمایید...." });
            }

            if (request.RequestStatusType == RequestStatusType.Rejected)
            {
                return RedirectToAction("Index", new { msg = "درخواست رد شده است . امکان ارجاع وجود ندارد." });
            }

            var rw = _repository.GetRequestWard(id);

            ViewBag.RoleName = rw.RefersVM.OrderByDescending(o => o.ReferID).Select(s => s.RoleName).FirstOrDefault();
            var roleid = rw.RefersVM.OrderByDescending(o => o.ReferID).Select(s => s.RoleID).FirstOrDefault();
            ViewBag.roleid = roleid;

            ViewBag.PerformerName = rw.RefersVM.OrderByDescending(o => o.ReferID).Select(s => s.PerformerName).FirstOrDefault();

            // Each entry reads as title, three dashes and score; a task titled T with score 5
            // shows as "T --- 5".
            ViewBag.TaskWork = new SelectList(_uw.BaseRepository<RoleTaskwork>().FindByConditionAsync(w => w.RoleID == roleid)
          .Result.Select(s => new RoleTaskworkViewModel { RoleTaskworkId = s.RoleTaskworkId, Title = s.Title + " --- " + s.Score.ToString() }), "RoleTaskworkId", "Title");
            var vm = new RequestWardDoneViewModel(rw);

            return View("ReceptRequestDone", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [ActionName("ReceptRequestDone")]
        public async Task<IActionResult> ReceptRequestDone(RequestWardDoneViewModel viewmodel)
        {

            // Applies the same existence, completion and rejection checks as the GET action before
            // closing the request.
            var request = await _uw.BaseRepository<RequestWard>().FindByIdAsync(viewmodel.RequestWardID);

            if (request == null || viewmodel.RequestWardID == 0 || !request.IsComplete)
            {
                return RedirectToAction("Index", new { msg = "درخواست معتبر نیست یا آماده تحویل نشده است. مجددا بررسی نمایید...." });
            }

            if(request.RequestStatusType == RequestStatusType.Rejected)
            {
                return RedirectToAction("Index", new { msg = "درخواست رد شده است . امکان ارجاع وجود ندارد." });
            }

            // The request is loaded with its RequestWardRefers included so the latest refer's
            // performer and role can be read. When there are no refers, both stay null.
            var refWD = _uw.BaseRepository<RequestWard>().FindByConditionAsync(w => w.RequestWardID == viewmodel.RequestWardID, null, "RequestWardRefers").Result.FirstOrDefault();
            string PerformerID = refWD?.RequestWardRefers?.OrderByDescending(o => o.ReferID)?.Select(s => s.PerformerID).FirstOrDefault();
            string RoleID = refWD?.RequestWardRefers?.OrderByDescending(o => o.ReferID)?.Select(s => s.RoleID).FirstOrDefault();

            if (ModelState.IsValid)
            {
                try
                {

                    // The closing refer stores the chosen task work and the posted CatchScore
                    // under the latest performer and role. The request becomes Done in the same
                    // Commit.
                    RequestWardRefer rwr = new RequestWardRefer
                    {
                        InsertBy = User.Identity.GetUserId(),
                        InsertDate = DateTime.Now,
                        Description = viewmodel.RequestDescription,
                        RequestWardID = viewmodel.RequestWardID,
                        PerformerID = PerformerID,
                        RoleID = RoleID,
                        RoleTaskworkId = viewmodel.RoleTaskworkId,
                        CatchScore = viewmodel.CatchScore,
                        ReferIsComplete = viewmodel.IsComplete
                     
                    };

                    await _uw.BaseRepository<RequestWardRefer>().CreateAsync(rwr);


                    request.RequestStatusType = RequestStatusType.Done;

                    _uw.BaseRepository<RequestWard>().Update(request);
                    await _uw.Commit();
                    return RedirectToAction("Index");
                }
                catch (Exception)
                {
                    return RedirectToAction("Index", new { msg = "عملیات با مشکل مواجه شد لطفا با فاوا تماس بگیرید" });
                }
            }


            // On invalid input, the ViewBag entries are rebuilt from the refers, newest first. The
            // task-work list again uses the role of the newest refer.
            var refer = await _uw.BaseRepository<RequestWardRefer>().FindByConditionAsync(w => w.RequestWardID == viewmodel.RequestWardID, o => o.OrderByDescending(k => k.ReferID), "");

            ViewBag.RoleName = refer.Select(s => s.Roles.Name);
            ViewBag.PerformerName = refer.Select(s => _usermanager.GetFullName(s.PerformerID.ToString()).Result);
            ViewBag.TaskWork = new SelectList(_uw.BaseRepository<RoleTaskwork>().FindByConditionAsync(w => w.RoleID == refer.Select(s => s.RoleID).FirstOrDefault())
           .Result.Select(s => new RoleTaskworkViewModel { RoleTaskworkId = s.RoleTaskworkId, Title = s.Title + " --- " + s.Score.ToString() }), "RoleTaskworkId", "Title");

            var rw = _repository.GetRequestWard(viewmodel.RequestWardID);
            var vm = new RequestWardDoneViewModel(_repository.GetRequestWard(viewmodel.RequestWardID));

            return View("ReceptRequestDone", vm);
        }

        /// <summary>
        /// Returns the users in a role as a JSON array of PersonId and FullName pairs, the same
        /// shape the performer dropdowns use. A null role id returns null, and a role with no users
        /// gives an empty array.
        /// </summary>
        public string GetUserInRole(string roleid)
        {
            if (roleid == null)
            {
                return null;
            }

            var user = _rolemanager.GetUsersInRoleAsync(roleid).Result.Select(fl => new PersonFullName()
            {
                PersonId = fl.Id,
                FullName = (fl.LastName + " " + fl.FirstName)
            });

            return JsonConvert.SerializeObject(user);
        }

        /// <summary>
        /// Returns the score of one task work. It returns 0 both for id 0 and for an id with no
        /// matching row, since FirstOrDefault over an int sequence gives 0.
        /// </summary>
        public int GetTaskWork(int id)
        {
            if(id == 0)
            {
                return 0;
            }
            return _uw.BaseRepository<RoleTaskwork>().FindByConditionAsync(w => w.RoleTaskworkId == id).Result.Select(s => s.Score).FirstOrDefault();
        }




        /// <summary>
        /// Renders the report view without passing any model.
        /// </summary>
        [HttpGet]
        [Authorize(Policy = "DynamicPermission")]
        [DisplayName("گزارش درخواست")]
        public IActionResult Reports()
        {

            return View();
        }

    }
}
