/*
 * Inpatient discharge and bulk closing of inpatient accounts, as part of the admission invoice
 * controller. Discharge checks the chosen admission step by step, returns the partial at the first
 * failed check, and otherwise stores DateOut and the discharge type. The bulk close pair builds
 * the same filter lists (primary insurers, locations, doctors, admission users) on both GET and
 * POST so the partial can always render. On a valid post it marks every matching open, discharged
 * inpatient admission as Complete, saves, and then writes a UserLogs entry.
 */
using Common;
using Common.Utilities;
using Data;
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS.HisAdmin;
using WebAppHis.Areas.VELTEVEX.Controllers;
using Entities.LocationsEntities;
using ViewModels.HIS;
using Common.Attributes;

namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionInvoiceController : BaseVELTEVEXController
    {
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> Discharge(AdmissionDischargeViewmodel vm)
        {
            // Id 0 means no patient was picked in the grid.
            if (vm.Id == 0)
                this.ModelState.AddModelError("", "لطفا بیمار را انتخاب نمایید");
            // Bedriden counts as "no discharge type chosen", so the form cannot be saved with it.
            if (vm.DischargeType == DischargeType.Bedriden)
                this.ModelState.AddModelError("", "نوع ترخیص بیمار را مشخص فرمایید");

            if (this.ModelState.IsValid)
            {
                // FindAsync loads the admission by key and tracks it, so the later Update and save
                // write back to the same entity.
                var model = await _context.Admissions.FindAsync(vm.Id);
                if (model == null)
                {
                    this.ModelState.AddModelError("", "اطلاعات بیمار معتبر نیست");
                    return PartialView("_Discharge", vm);
                }

                if (!model.IsActive)
                {
                    this.ModelState.AddModelError("", "مراجعه بیمار لغو شده است");
                    var vm2 = new AdmissionDischargeViewmodel(vm.Id); // vm already modified by Model Binder
                    return PartialView("_Discharge", vm2);
                }

                // Only inpatient admissions can be discharged here.
                if (model.AdmissionType != AdmissionType.Inpatient)
                {
                    this.ModelState.AddModelError("", "بیمار بستری یا تحت نظر اورژانس نیست. ترخیص قابل انجام نیست");
                    var vm2 = new AdmissionDischargeViewmodel(vm.Id); // vm already modified by Model Binder
                    return PartialView("_Discharge", vm2);
                }

                // The Shamsi discharge date is converted before comparing. If it is empty, the
                // conversion yields null and the comparison is false, so the empty case goes on to
                // use the current time below.
                if (model.VisitDate >= vm.DischargeDate.ConvertShamsiToMiladi())
                {
                    this.ModelState.AddModelError("", "تاریخ ترخیص کمتر یا برابر با تاریخ پذیرش  انتخاب شده است . امکان ادامه کار وجود ندارد");
                    return PartialView("_Discharge", vm);
                }

                // An empty discharge date means "discharge now".
                if (!string.IsNullOrEmpty(vm.DischargeDate))
                    model.DateOut = vm.DischargeDate.ConvertShamsiToMiladi();
                else
                    model.DateOut = DateTime.Now;

                model.DischargeType = vm.DischargeType;

                _context.Update(model);
                await _context.SaveChangesAsync();
            }

            return PartialView("_Discharge", vm);
        }

        public async Task<IActionResult> CloseMultipleAdmissionsAccountStatus(CancellationToken cancellationToken)
        {
            ViewModels.HIS.CloseMultipleAdmissionAccountStatusViewmodel vm
                = new CloseMultipleAdmissionAccountStatusViewmodel();

            // The form opens with the current Persian month already chosen.
            vm.InsuranceSectionMonthEnum = DateTimeExtensions.GetPersianThisMonthEnum();

            var plid = GetParentLocationIdFromSession();

            var insurers = await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), cancellationToken);
            // Only insurers of type Primary or Both can be picked as the insurer whose accounts
            // are closed.
            ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

            // Active locations under the session location, excluding home treatment. Their ids
            // also limit the admission-user list below.
            var locations = await _context.Locations.Where(w => w.IsActive && w.LocationReceptionType != LocationReceptionType.HomeTreatment && w.ParentLocationID == plid).ToListAsync();
            ViewData["LocationID"] = new SelectList(locations, "Id", "LocationName");

            IEnumerable<int> locationsIDs = locations.Select(s => s.Id);

            ViewData["DoctorId"] = new SelectList(await _doctors.GetDoctorsByParentLocation(plid), "id", "title");

            ViewData["AdmissionUsers"] = new SelectList(await AdmissionUsers(locationsIDs.ToList(), "Admissions", ""), "PersonId", "FullName");


            return this.PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public async Task<IActionResult> CloseMultipleAdmissionsAccountStatus(ViewModels.HIS.CloseMultipleAdmissionAccountStatusViewmodel vm, CancellationToken cancellationToken)
        {
            int plid = GetParentLocationIdFromSession();

            // The POST rebuilds every list before validating, so an invalid form can be shown
            // again with its dropdowns.
            var insurers = await _insurer.GetListInsurerListOfCurrentLocation(GetParentLocationIdFromSession(), cancellationToken);

            ViewData["InsurerID"] = new SelectList(insurers.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName");

            var locations = await _context.Locations.Where(w => w.IsActive && w.LocationReceptionType != LocationReceptionType.HomeTreatment && w.ParentLocationID == plid).ToListAsync();
            ViewData["LocationID"] = new SelectList(locations, "Id", "LocationName");

            IEnumerable<int> locationsIDs = locations.Select(s => s.Id);

            ViewData["DoctorId"] = new SelectList(await _doctors.GetDoctorsByParentLocation(plid), "id", "title");

            ViewData["AdmissionUsers"] = new SelectList(await AdmissionUsers(locationsIDs.ToList(), "Admissions", ""), "PersonId", "FullName");

            // Employer, month, insurance kind and due date are all required. Each missing one adds
            // its own message, so all problems are reported together.
            if (vm.EmployerId == 0)
                ModelState.AddModelError("", "کد کارفرما را وارد نمایید");

          

            if (vm.InsuranceSectionMonthEnum == 0)
                ModelState.AddModelError("", "لطفا ماه بستن حسابداری را تعیین نمایید");

            // The check fails only when both insurance flags are null; either one being set is
            // enough.
            if (vm.IsSocialInsurance == null && vm.IsSupplementaryInsurance == null)
                ModelState.AddModelError("", "نوع بیمه درمانی حتما باید تعیین شود  {پایه- تکمیلی}");

            if(vm.DueDateBime == null)
                ModelState.AddModelError("", "تاریخ واریز به حساب موسسه را مشخص نمایید . این قسمت در بیمارستان ها در گروه بدهکاران بیمارستان و پیش نمایش کارتابل ثبت صورتحساب بیمارستانها قابل مشاهده است .");

            if (this.ModelState.IsValid)
            {
                // The filter selects admissions that are active, still Open, have the chosen
                // insurer, are inpatient, and have a DateOut, that is, were discharged.
                var allDraftAdmissions = await _context.Admissions.Where(w => w.IsActive && w.AccountStatusType == AccountStatusType.Open
                && w.InsurerID == vm.InsurerId &&
                w.AdmissionType == AdmissionType.Inpatient && w.DateOut != null).ToListAsync();

                allDraftAdmissions.ForEach(w => w.InsuranceSectionComment = vm.InsuranceSectionComment);

                // Appends an audit note with the time and the current user name to whatever system
                // comment is already there, so earlier notes are kept.
                allDraftAdmissions.ForEach(w => w.InsuranceSystemSectionComment = w.InsuranceSystemSectionComment + " + Close :" + DateTime.Now.ToString() + " by:" + User?.Identity?.Name);

                allDraftAdmissions.ForEach(w => w.InsuranceSectionMonthEnum = vm.InsuranceSectionMonthEnum);

                // The status is set last, after the comments and month have been stamped on each
                // admission.
                allDraftAdmissions.ForEach(w => w.AccountStatusType = AccountStatusType.Complete);

                // Saves all the tracked admission changes in one call, with the dependency-closing
                // flag set to false.
                await _context.SaveBulkChangesAsync(User, "", setAdmissionsInpatientAllDependenciesToClosed: false, cancellationToken: cancellationToken);

                // The log is written only after the bulk save has finished, so it records a close
                // that was actually saved.
                await LogCloseAdmissionsMultiInpatientOrCons(vm, InpatientAdmissionsTypeForLogClosemulti.InpatientByLocation);

                // A fresh form keeps only the location and date range and reports how many
                // admissions were closed, for example "تعداد 12 ...", when twelve matched.
                return PartialView("_CloseMultipleAdmissionsAccountStatus", new ViewModels.HIS.CloseMultipleAdmissionAccountStatusViewmodel(vm.LocationId, vm.PersianVisitDateFrom, vm.PersianVisitDateTo) { Message = $"تعداد {allDraftAdmissions.Count()} بستری موجود در این بازه به امر حسابداری ارسال شد" });
            }

            return this.PartialView("_CloseMultipleAdmissionsAccountStatus", vm);
        }

        /// <summary>
        /// Logs a close of many admissions' accounts in UserLogs: what it covered and the form's
        /// values.
        /// </summary>
        private async Task LogCloseAdmissionsMultiInpatientOrCons(CloseMultipleAdmissionAccountStatusViewmodel vm,
            InpatientAdmissionsTypeForLogClosemulti type)
        {
            // ChangeEntities holds the log type's name followed by the whole form as JSON, so the
            // criteria of the close can be seen later.
            _context.UserLogs.Add(new Entities.UserLogEntities.UserLogs
            {
                ActionName = "CloseMultipleAdmissionsAccountStatus",
                ChangeEntities = type + " " + System.Text.Json.JsonSerializer.Serialize(vm)
            });
            // Saved in its own call, separate from the bulk save of the admissions.
            await _context.SaveChangesAsync();
        }
    }
}
