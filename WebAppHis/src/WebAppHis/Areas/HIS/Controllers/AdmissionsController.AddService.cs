/*
 * Records a provided service against an active admission and returns the refreshed "_ServiceList"
 * partial. The action loads the admission with its location, insurers and patient, and builds an
 * AdmissionForServiceEventviewmodel from it. It rejects the request if both insurers match or if
 * past data may not be changed. It then reduces each insurer's credit by what earlier service
 * events already used and, for emergencies, attaches the chosen provider. Finally it saves the new
 * ServiceEvent together with the updated admission.
 */
using AutoMapper;
using Coravel.Queuing.Interfaces;
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using System.ComponentModel;
using System.Text.Json;
using System.Text.Json.Nodes;
using Utilities = Common.Utilities;
using ViewModels.HIS;
using WebAppHis.Areas.Admin.Controllers;


namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {

        [HttpPost]
        [DisplayName("ثبت خدمت داده شده")]
        public async Task<IActionResult> AddService(ViewModels.HIS.ServiceEventViewmodel viewmodel)
        {
            // An admission id of 0 returns 404 before any session or database work is done.
            if (viewmodel.AdmissionId == 0)
            {

                return NotFound();
            }

            var parentLocationId = GetParentLocationIdFromSession();

            // This only adds a model error. Because ModelState is then invalid, the whole save
            // block is skipped and the partial is re-rendered with the error.
            if (parentLocationId == 0)
                ModelState.AddModelError("", "خطا در خواندن داده های مرکز صفحه را Refresh کنید .");

            if (ModelState.IsValid)
            {


                // The IsActive filter comes before the id match, so an inactive admission gives
                // null and is reported as a load error, not as 404.
                var admission = await _context.Admissions
                                              .Where(w => w.IsActive)
                                              .Include(i => i.Locations)
                                              .Include(i => i.Insurers)
                                              .Include(i => i.Insurers2)
                                              .Include(i => i.Patients)
                                              .FirstOrDefaultAsync(w => w.Id == viewmodel.AdmissionId);

                if (admission == null)
                {
                    ModelState.AddModelError("", "خطا در خواندن داده های بیمار ");
                    // This early return, and those after it, skip the dropdown setup at the end of
                    // the action. The partial is rendered without those lists.
                    return PartialView("_ServiceList", viewmodel);
                }
                // Missing insurer ids fall back to 1 and missing percents to 0. Insurers must
                // have loaded, or the InsurerType1 read throws.
                AdmissionForServiceEventviewmodel admissionForServiceEventviewmodel = new AdmissionForServiceEventviewmodel
                {
                    AdmissionId = admission.Id,
                    NationalCode = admission.Patients.NationalCode,
                    InsurerId = admission.InsurerID ?? 1,
                    InsurerId2 = admission.InsurerID2 ?? 1,
                    VisitFamilyType = admission.VisitFamilyType,
                    InsurerType1 = admission.Insurers.InsurerType,
                    InsurerType2 = admission.Insurers2?.InsurerType ?? default,
                    Insurer1Percent = admission.Insurer1Percent ?? 0,
                    Insurer2Percent = admission.Insurer2Percent ?? 0,
                    VisitDate = admission.VisitDate,
                    InsertDate = admission.InsertDate,
                    AdmissionType = admission.AdmissionType,
                    DischargeType = admission.DischargeType,
                    PatientId = admission.PatientID,
                    MaxCreditInsurer1 = admission.MaxCreditInsurer1,
                    MaxCreditInsurer2 = admission.MaxCreditInsurer2,
                };


                // Id 1 is the fallback for a missing insurer, so two missing insurers (both 1)
                // pass this check. Only two identical real insurers are rejected.
                if (admissionForServiceEventviewmodel.InsurerId == admissionForServiceEventviewmodel.InsurerId2 && admissionForServiceEventviewmodel.InsurerId != 1)
                {
                    ModelState.AddModelError("", "بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند");
                    return PartialView("_ServiceList", viewmodel);
                }

                // CanChangeDataBeforeToday decides from the admission's insert date, admission
                // type and discharge type whether this user may still add services.
                if (!CanChangeDataBeforeToday(admissionForServiceEventviewmodel.InsertDate, admissionForServiceEventviewmodel.AdmissionType, admissionForServiceEventviewmodel.DischargeType))
                {
                    ModelState.AddModelError("", "شما دسترسی به تغییر داده های گذشته بیمار را ندارید");
                    return PartialView("_ServiceList", viewmodel);
                }

                // Loads only the two share amounts of every service event already on this
                // admission. They are used to work out how much insurer credit remains.
                var insurerInformation = await _context.ServiceEvents.Where(w => w.AdmissionId == admissionForServiceEventviewmodel.AdmissionId)
                                                           .Select(s => new { s.Insurer1ShareAmount, s.Insurer2ShareAmount }).ToListAsync();

                if (insurerInformation.Any())
                {
                    // A positive limit becomes the remaining credit, and a limit of 0 or less is
                    // left unchanged. For example, a limit of 1,000,000 with earlier shares of
                    // 1,200,000 gives -200,000, which the next check clamps to 0.
                    admissionForServiceEventviewmodel.MaxCreditInsurer1 = (admissionForServiceEventviewmodel.MaxCreditInsurer1 > 0)
                                                                        ? admissionForServiceEventviewmodel.MaxCreditInsurer1 - insurerInformation.Sum(c => c.Insurer1ShareAmount)
                                                                        : admissionForServiceEventviewmodel.MaxCreditInsurer1;

                    if (admissionForServiceEventviewmodel.MaxCreditInsurer1 < 0)
                    {
                        admissionForServiceEventviewmodel.MaxCreditInsurer1 = 0;
                    }


                    admissionForServiceEventviewmodel.MaxCreditInsurer2 = (admissionForServiceEventviewmodel.MaxCreditInsurer2 > 0)
                                                                        ? admissionForServiceEventviewmodel.MaxCreditInsurer2 - insurerInformation.Sum(c => c.Insurer2ShareAmount)
                                                                        : admissionForServiceEventviewmodel.MaxCreditInsurer2;

                    if (admissionForServiceEventviewmodel.MaxCreditInsurer2 < 0)
                    {
                        admissionForServiceEventviewmodel.MaxCreditInsurer2 = 0;
                    }
                }



                // Providers are attached only for emergency admissions where both a role and a
                // provider id were posted. In every other case Providers stays as the view model
                // sets it.
                if (admissionForServiceEventviewmodel.AdmissionType == AdmissionType.Emergency && viewmodel!.RoleId.GetValueOrDefault() != 0 && !string.IsNullOrEmpty(viewmodel!.ServiceEventProviderId))
                {

                    List<ServiceEventProvider> Providers = new List<ServiceEventProvider>();

                    // For role 1, the posted id is parsed as an integer doctor id. int.Parse
                    // throws on a non-numeric value.
                    if (viewmodel!.RoleId.GetValueOrDefault() == 1 && viewmodel.ServiceEventProviderId != "1")///Doctor
                    {
                        ServiceEventProvider Provider = new ServiceEventProvider()
                        {
                            DoctorId = int.Parse(viewmodel!.ServiceEventProviderId),
                            ServiceEvnetRoleId = 1
                        };

                        Providers.Add(Provider);
                    }
                    else if (viewmodel.ServiceEventProviderId != "3c0773c7-6dac-46b0-bb7c-292f3919386b")
                    {
                        ServiceEventProvider Provider = new ServiceEventProvider()
                        {
                            ProviderId = viewmodel!.ServiceEventProviderId,
                            ServiceEvnetRoleId = viewmodel.RoleId.GetValueOrDefault()
                        };
                        Providers.Add(Provider);
                    }


                    admissionForServiceEventviewmodel.Providers = Providers;
                }




                ServiceEvent entities;
                // CreateServiceEventEntity combines the posted service data with the admission
                // snapshot, including the adjusted credits and providers, into the entity that
                // gets saved.
                entities = (await CreateServiceEventEntity(viewmodel, admissionForServiceEventviewmodel));
                // Stores the name of the routed action on the service event.
                entities.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();



                await _context.AddAsync(entities);

                // Stamps the current user's name onto the admission's DeleteBy field. The
                // admission is then marked as updated, so it is saved alongside the new event.
                admission.DeleteBy = Utilities.IdentityExtensions.GetUserName(User.Identity);

                _context.Admissions.Update(admission);

                // The new service event and the admission update are written in a single
                // SaveChangesAsync call.
                await _context.SaveChangesAsync();


                // After a successful save, emergency admissions tell the partial to list only
                // today's services.
                viewmodel.ShowOnlyTodayService = admissionForServiceEventviewmodel.AdmissionType == AdmissionType.Emergency;
                viewmodel.AdmissionType = admissionForServiceEventviewmodel.AdmissionType;



            }

            // The dropdowns are rebuilt from the posted location, doctor field and selections.
            // This happens both after a save and when the model state was invalid, so the form
            // keeps the user's choices.
            var subcategories = await GetSubCategoriesWithOutSelectGroups(viewmodel.LocationId, viewmodel.DoctorFieldId, "", false);
            ViewBag.SubCategoryID = new SelectList(subcategories, "Id", "SubCategoryName", viewmodel.SubCategoryId);
            ViewData["MasterServiceId"] = new SelectList(await GetMasterService(viewmodel.SubCategoryId), "Id", "ServiceName", viewmodel.MasterServiceId);
            ViewData["CarId"] = new SelectList(await GetCarInfo(), "Id", "Name", viewmodel.CarId);



            return PartialView("_ServiceList", viewmodel);
        }

    }
}
