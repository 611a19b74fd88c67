/*
 * Handles the posted form that admits a patient together with one ordered service, then either
 * saves the admission or rebuilds the form. After validation it loads both selected insurers,
 * builds the admission, and finds or updates the patient (or creates a new one). It then prices a
 * single service event, and may adjust that pricing through the insurer web services: Ihio, Rasa
 * or Jafam. The admission, its patient changes and its service events are written in one
 * SaveChangesAsync call at the end. Every path returns the same partial view; only the
 * invalid-model path refills its dropdown lists and location flags first.
 */
using AutoMapper;
using Common;
using static Common.ComonEnums;
using Common.Utilities;
using Data;
using Entities.BaseEntities;
using Entities.HIS;
using Entities.LocationsEntities;
using Entities.Person;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Service.BmiHealthService;
using Service.HealthCareServices;
using Service.IhioService;
using Service.IhioService.SubscriptionResponse;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using System.Transactions;
using ViewModels.HIS;
using ViewModels.HIS.BmiHealthService;
using static System.Runtime.InteropServices.JavaScript.JSType;
using static System.Runtime.Intrinsics.Arm.Rdm;
using static Microsoft.AspNetCore.Http.StatusCodes;
using Service.IhioService.SamadResponse;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.Data.SqlClient;
using Microsoft.AspNetCore.Http;
using System.Net.Http.Headers;
using ViewModels.HealthCareServiceViewModels;
using System.Xml.Schema;
using Service.HealthCareServices.WsResultModels;
namespace WebAppHis.Areas.HIS.Controllers;
public partial class AdmissionsController : BaseHisController
{
    [HttpPost, ActionName("CreateAdmissionWithService")]
    public async Task<IActionResult> Create(AdmissionWithPatientViewModel vm, int locationid,
        CancellationToken cancellationToken)
    {
        // A route location that differs from the posted one only adds a model error, so ModelState
        // becomes invalid and the request falls through to the form-rebuild path below instead of
        // saving.
        if (vm.LocationId != locationid) ModelState.AddModelError("", "خطا در خواندن داده ها. مجدد پذیرش نمایید.");
        // The parent location comes from the session, not the form; it drives the insurer lookup,
        // new patient creation and the Rasa request.
        var parentLocationId = this.GetParentLocationIdFromSession();

      
        var patient = new Patient();
        // Choosing the same insurer twice is collapsed by resetting the second insurer to ID 1, so
        // the same insurer never counts as both payers.
        if (vm.InsurerID == vm.InsurerID2) vm.InsurerID2 = 1;


        // Without a national code no lookup runs, and patient stays the empty Patient created
        // above rather than null, so the existing-patient branch further down is taken.
        if (!string.IsNullOrEmpty(vm.NationalCode))
        {
            patient = await _context.Patients.Where(w => w.NationalCode == vm.NationalCode)
                .FirstOrDefaultAsync(cancellationToken);


            // A national code with no matching patient drops the PatientID requirement, because a
            // new patient entity is built later from the form fields.
            if (patient == null)
                ModelState.Remove("PatientID");
            else
            {
                // A found patient whose Id differs from the posted patient id is treated as a
                // mismatch: the model error blocks saving and the view model's patient id is
                // cleared.
                if (patient.Id != vm.patientID)
                {
                    ModelState.AddModelError("", "شناسه بیمار و کد ملی هم خوانی ندارد. بیمار شناسایی نشد");
                    vm.PatientId = 0;
                }

                // For a known patient these keys are removed so that validation does not demand
                // the personal fields, or the service and quantity fields, on the form.
                ModelState.Remove("FirstName");
                ModelState.Remove("LastName");
                ModelState.Remove("FatherName");
                ModelState.Remove("PhoneNumber");
                ModelState.Remove("Gender");
                ModelState.Remove("EducationLevel");
                ModelState.Remove("PersonJob");
                ModelState.Remove("Address");
                ModelState.Remove("MasterServiceId");
                ModelState.Remove("Qty");
            }
        }


        // These keys are always exempt from validation; a missing reason later falls back to ID 1
        // when the admission is built.
        ModelState.Remove("PersianVisitDate");
        ModelState.Remove("ReasonID");
        ModelState.Remove("PersianInsurerValidityDate");
        if (ModelState.IsValid)
        {
            try
            {
                // The lookup covers both requested insurers for the parent location; an empty
                // result aborts with a model error before anything is priced or saved.
                var selection = await GetInsurerInfo(locationId: parentLocationId,
                    insurerId1: vm.InsurerID,
                    insurerId2: vm.InsurerID2,
                    cancellationToken: cancellationToken);
                if (!selection.Any())
                {
                    ModelState.AddModelError("", "خطا در خواندن اطلاعات بیمه و پذیرش بیمار. مجددا ویرایش انجام دهید.");
                    return PartialView("_CreateWithService", vm);
                }

                // Both insurers must be in the lookup result. Because a duplicate second insurer
                // was reset to 1 above, ID 1 must also come back whenever that reset happened.
                var selectedInsurer = selection.FirstOrDefault(w => w.Id == vm.InsurerID);
                var selectedInsurer2 = selection.FirstOrDefault(w => w.Id == vm.InsurerID2);

                if (selectedInsurer == null || selectedInsurer2 == null)
                {
                    ModelState.AddModelError("", "خطا در زمان دریافت داده های بیمه ای");
                    return PartialView("_CreateWithService", vm);
                }


                // The turn number is taken with the doctor as posted, before any doctor override
                // further down.
                var turnno = await GetTurnNo(vm.LocationId, vm.DoctorId);

                // Insurer IDs of 0 become 1, and the literal ten-zero national code forces both to
                // 1. The insurance number is kept only for a first insurer other than 1 and only
                // when it has a value.
                var admission = new Admission
                {
                    AdmissionType = vm.AdmissionType,
                    UnknownPatientName = vm.UnknownPatientName,
                    DateIn = DateTime.Now,
                    InsurerID = vm.NationalCode != "0000000000" ? (vm.InsurerID == 0 ? 1 : vm.InsurerID) : 1,
                    InsuranceNo =
                        vm.InsurerID != 1
                            ? (vm.InsuranceNo.HasValue(true) ? vm.InsuranceNo : null)
                            : null,
                    InsurerID2 = vm.NationalCode != "0000000000" ? (vm.InsurerID2 == 0 ? 1 : vm.InsurerID2) : 1,
                    DoctorID = vm.DoctorId == 0 ? 1 : vm.DoctorId,
                    VisitDate = DateTime.Now,
                    LocationID = vm.LocationId,
                    AdmissionReasonID = vm.ReasonID ?? 1,
                    ProviderID = vm.ProviderId,
                    ProviderID2 = vm.ProviderId2,
                    DischargeType = DischargeType.Bedriden,
                    TurnNo = turnno,
                    InitialBiography = vm.InitialBiography,
                    MaxCreditInsurer1 = vm.MaxCreditInsurer1,
                    MaxCreditInsurer2 = vm.MaxCreditInsurer2,
                    PrescriptionCode = vm.PersonCode
                };

                #region Save Insurer1 Percent When Insurer is Multivalue Lamp2 BimeAzad GeneralBimeh

                // The first insurer's percent is taken from the form, or from the insurer's
                // outpatient percentage when the form sends 0. This applies to multi-value
                // insurers and to Secondary or Both types; any other insurer gets null.
                var insurer1MultiValue = selectedInsurer.InsurerType == InsurerType.Secondary ||
                                         selectedInsurer.InsurerType == InsurerType.Both;
                if (selectedInsurer.MultiValue == true)
                {
                    admission.Insurer1Percent = vm.Insurer1Percent == 0
                        ? selectedInsurer.OutPatientPercentage
                        : vm.Insurer1Percent;
                }
                else if (insurer1MultiValue)
                {
                    admission.Insurer1Percent = vm.Insurer1Percent == 0
                        ? selectedInsurer.OutPatientPercentage
                        : vm.Insurer1Percent;
                }
                else
                {
                    admission.Insurer1Percent = null;
                }

                // The second insurer always gets a percent. Only a multi-value insurer takes the
                // posted value; otherwise the outpatient percentage is used as is.
                var insurer2MultiValue = selectedInsurer2.InsurerType == InsurerType.Secondary ||
                                         selectedInsurer2.InsurerType == InsurerType.Both;
                if (selectedInsurer2.MultiValue == true)
                {
                    admission.Insurer2Percent = vm.Insurer2Percent == 0
                        ? selectedInsurer2.OutPatientPercentage
                        : vm.Insurer2Percent;
                }
                else
                    admission.Insurer2Percent = selectedInsurer2.OutPatientPercentage;

                #endregion #region Save Insurer1 Percent When Insurer is Multivalue Lamp2 BimeAzad GeneralBimeh

                // With an existing patient, the admission links by Id, and demographic and
                // last-insurer fields are overwritten from the form unless the national code is
                // the ten-zero literal.
                if (patient != null)
                {
                    admission.PatientID = patient.Id;
                    if (vm.NationalCode != "0000000000")
                    {
                        // Names are changed only when the current user holds the HIS Patients Edit
                        // permission; the other fields are updated regardless.
                        if (_security.CanCurrentUserAccess("HIS", "Patients", "Edit"))
                        {
                            patient.FirstName = vm.FirstName;
                            patient.LastName = vm.LastName;
                        }

                        patient.FatherName = vm.FatherName;
                        patient.IsIsargar = vm.IsIsargar;
                        // An empty or unparseable Shamsi birth date stores today's date instead of
                        // leaving the old value.
                        patient.BirthDate = vm.PersianBirthDate.ConvertShamsiToMiladi() ?? DateTime.Today;
                        patient.PhoneNumber = vm.PhoneNumber;
                        patient.Gender = vm.Gender;
                        patient.FamillyRelationId = vm.FamilyRelationId == 0 ? 1 : vm.FamilyRelationId;
                        patient.JanbazPercent = vm.JanbazPercent;

                        patient.LastInsurerId = vm.InsurerID;
                        patient.LastInsurer2Id = vm.InsurerID2;
                        patient.PersonCode = vm.PersonCode;
                        // The foreigner flag is stored as true or null, never false.
                        patient.IsForeigners = vm.IsForeigners ? true : null;
                        patient.LastInsuranceNo1 = vm.InsuranceNo;
                        patient.LastInsuranceNo2 = vm.InsuranceNo2;
                        _context.Patients.Update(patient);
                    }
                }
                else
                {
                    // A new patient entity is attached to the admission rather than saved here, so
                    // it is inserted by the same SaveChangesAsync call as the admission.
                    admission.Patients = await _patients.CreatePatientEntity(vm, parentLocationId, false);
                }

               

                // Related admission information is attached only when the posted flag allows it;
                // the form-rebuild path sets that flag from the location.
                if (vm.EnableSaveRelatedAdmissionInfo)
                    admission.AdmissionInformations = this.InsertAdmissionInformations(vm);
                #region Save ServiceEvent New Version

                // When the location disables doctor choice, both the admission and the view model
                // fall back to doctor 1. This happens after the turn number was already taken with
                // the posted doctor.
                if (vm.DisableDoctor)
                {
                    admission.DoctorID = 1;
                    vm.DoctorId = 1;
                }

                // The service event is built from the requested service and quantity, and its
                // pricing context comes from the admission values settled above.
                var serviceEventViewmodel = new ServiceEventViewmodel
                {
                    AdmissionId = vm.AdmissionID,
                    MasterServiceId = vm.MasterServiceId,
                    IsDental = vm.IsDental,
                    DentalDirection = vm.DentalDirection,
                    InsurerId = vm.InsurerID,
                    InsurerId2 = vm.InsurerID2,
                    Qty = vm.Qty,
                };

                var outPutViewmodels = new AdmissionForServiceEventviewmodel
                {
                    NationalCode = vm.NationalCode,
                    InsurerId = admission.InsurerID ?? 1,
                    InsurerId2 = admission.InsurerID2 ?? 1,
                    VisitFamilyType = admission.VisitFamilyType,
                    InsurerType1 = selectedInsurer.InsurerType,
                    InsurerType2 = selectedInsurer2.InsurerType,
                    Insurer1Percent = admission.Insurer1Percent ?? 0,
                    Insurer2Percent = admission.Insurer2Percent ?? 0,
                    VisitDate = admission.VisitDate,
                    InsertDate = admission.InsertDate,
                    MaxCreditInsurer1 = admission.MaxCreditInsurer1,
                    MaxCreditInsurer2 = admission.MaxCreditInsurer2,
                };
                // A second insurer with ID 3 and a 0 percent is priced at 100 percent; any other
                // pair keeps its computed percent.
                outPutViewmodels.Insurer2Percent = (outPutViewmodels.Insurer2Percent == 0 &&
                                                    outPutViewmodels.InsurerId2 == 3)
                    ? 100
                    : outPutViewmodels.Insurer2Percent; // Rasa Insurer Id is 3. Must be rebase other site
                // CreateServiceEventEntity produces the priced event. The web service blocks below
                // may overwrite its amounts, percents and quantity before it is saved.
                var serviceEvent = await this.CreateServiceEventEntity(serviceEventViewmodel, outPutViewmodels);

                var serviceEvents = new List<ServiceEvent>
                {
                    serviceEvent
                };

                #endregion

                #region Iris insurer 

                // The Ihio inquiry runs only for a first insurer of Ihio type that has a web
                // service record and a doctor found for the location.
                if (selectedInsurer.InsuranceWebServiceType == InsuranceWebServiceType.Ihio)
                {
                    var webServiceExist = await HasWebService(vm.InsurerID);
                    #region Inquiry Cost

                    if (webServiceExist != null)
                    {
                        var doctor = await GetDoctorInfo(vm.LocationId, vm.DoctorId, cancellationToken);

                        if (doctor != null)
                        {
                            // Missing Ihio partner or party ids become 0; a party id of 0 later
                            // skips the reception registration.
                            int ihioPartnerId = doctor.IhioPartnerId ?? 0;
                            int ihioCPartyId = doctor.IhioCPartyId ?? 0;

                          
                            // The cost inquiry needs a party item id on the doctor. Without one
                            // the prices stay as CreateServiceEventEntity set them.
                            if (StringExtensions.HasValue(doctor.IhioCpartyItemId, true))
                            {
                                var inquiryCostResult  =await _ihio.SubscriptionReview(vm.NationalCode, IhioServiceOrDrugType.Service,
                                    doctor.IhioCpartyItemId, 1, "9000900003");


                                // Only a resCode of 1 changes pricing. The total is raised to the
                                // inquiry total, never lowered; for example a local 400,000
                                // against an inquiry 450,000 becomes 450,000.
                                if (inquiryCostResult.resCode == 1)
                                {
                                    var inquiryTotalAmount = inquiryCostResult.info is not null ? Convert.ToDecimal(inquiryCostResult.info.price.calculated.total):decimal.Zero;
                                    if (serviceEvent.TotalAmount < inquiryTotalAmount)
                                        serviceEvent.TotalAmount = inquiryTotalAmount;
                                    serviceEvent.Insurer1TotalAmount = inquiryCostResult.info is not null ? Convert.ToDecimal(inquiryCostResult.info.price.calculated.total):decimal.Zero;
                                    serviceEvent.Insurer1ShareAmount = inquiryCostResult.info is not null ? Convert.ToDecimal(inquiryCostResult.info.price.calculated.orgAmount):decimal.Zero;
                                    // The first insurer's percent is copied from the inquiry only
                                    // when the organisation amount is positive; otherwise it is 0
                                    // on both the service event and the admission.
                                    serviceEvent.Insurer1Percent = (inquiryCostResult.info is not null && Convert.ToDecimal(inquiryCostResult.info.price.calculated.orgAmount) > 0) ? Convert.ToInt32(inquiryCostResult.info.price.calculated.orgSharePercentage) : 0;
                                    admission.Insurer1Percent = (inquiryCostResult.info is not null && Convert.ToDecimal(inquiryCostResult.info.price.calculated.orgAmount) > 0) ? Convert.ToInt32(inquiryCostResult.info.price.calculated.orgSharePercentage) : 0;
                                    // This line and the message loop below use the same null
                                    // check on info as above.
                                    serviceEvent.Qty = inquiryCostResult.info is not null && Convert.ToInt32(inquiryCostResult.info.price.calculated.maxSupportCoveredCount) > serviceEvent.Qty
                                        ? Convert.ToInt32(inquiryCostResult.info.price.calculated.maxSupportCoveredCount)
                                        : serviceEvent.Qty;
                                    serviceEvent.PatientAmount = inquiryCostResult.info is not null ? Convert.ToDecimal(inquiryCostResult.info.price.calculated.insuredAmount) : decimal.Zero;
                                    // The pay amount is the total less both insurer shares,
                                    // floored at 0. For example 500,000 total with a 300,000 first
                                    // share and no second share gives 200,000.
                                    serviceEvent.PayAmount = serviceEvent.TotalAmount -
                                                             ((serviceEvent.Insurer1ShareAmount ?? decimal.Zero) +
                                                              (serviceEvent.Insurer2ShareAmount ?? decimal.Zero)) < decimal.Zero ? decimal.Zero : serviceEvent.TotalAmount -
                                        ((serviceEvent.Insurer1ShareAmount ?? decimal.Zero) +
                                         (serviceEvent.Insurer2ShareAmount ?? decimal.Zero));
                                    // Inquiry result messages are joined into one text, each
                                    // ending with a literal backslash-n, and stored as a single
                                    // web service message only when at least one exists.
                                    string messagStr = "";
                                    if (inquiryCostResult.info is not null)
                                    foreach (var resultMessage in inquiryCostResult.info.resultMessage)
                                    {
                                        messagStr += "Type: " + resultMessage.type + " + " + "Text: " + resultMessage.text + " \\n";
                                    }

                                    if (!messagStr.IsNullOrEmpty())
                                    {
                                        List<ServiceEventWebServiceMessage> ihioMessage = new List<ServiceEventWebServiceMessage>() { new ServiceEventWebServiceMessage() { Text = messagStr } };
                                        serviceEvent.ServiceEventWebServiceMessage = ihioMessage;
                                    }
                                }
                            }

                            // Reception registration depends on the doctor's flag and a positive
                            // party id, and runs whether or not the cost inquiry succeeded. A
                            // resCode of 1 stores the returned code as the first insurer's claim
                            // number.
                            bool isSaveReception = doctor.IsIhioSaveReception;
                            if (isSaveReception && ihioCPartyId > 0)
                            {
                                var qty = (int)vm.Qty;
                                var registerReception = await _ihio.RegisterReceptionSamad(vm.NationalCode,
                                    ihioPartnerId, ihioCPartyId);

                                if (registerReception.resCode == 1)
                                {
                                    admission.Insurer1ClaimNumber = !registerReception.info.samadCode.IsNullOrEmpty()
                                        ? registerReception.info.samadCode
                                        : null;
                                }
                            }
                        }
                    }

                    #endregion
                }

                #endregion

                // The error message starts empty and is appended to the success notification, so
                // any Rasa result text reaches the user even when the admission saves.
                var serviceEventFinal = serviceEvent;
                var errorMessage = "";

                #region Inquiry RasaR Ok

                // The Rasa block runs when either insurer has an active web service of Rasa type,
                // and it sends the amounts as currently priced, after any Ihio changes.
                if (
                    ((selectedInsurer.WebServiceIsActive &&
                      selectedInsurer.InsuranceWebServiceType == InsuranceWebServiceType.Rasa) ||
                     (selectedInsurer2.WebServiceIsActive &&
                      selectedInsurer2.InsuranceWebServiceType == InsuranceWebServiceType.Rasa))
                )
                {
                    var healthCareWsViewmodel = new HealthCareWebServicesViewmodel();

                    healthCareWsViewmodel.NationalCode = vm.NationalCode;
                    healthCareWsViewmodel.ParentLocationId = parentLocationId;
                    healthCareWsViewmodel.InsurerId1 = vm.InsurerID;
                    healthCareWsViewmodel.InsurerId2 = vm.InsurerID2;
                    healthCareWsViewmodel.RasaServiceCode = _rasaServiceCode;
                    healthCareWsViewmodel.RegisterationNo =
                        await GetDoctorRegistrationNo(vm.LocationId, vm.DoctorId,
                            cancellationToken: cancellationToken);
                    // Amounts are cast from decimal to long, which drops any fractional part
                    // before sending.
                    healthCareWsViewmodel.TotalAmount = (long)serviceEvent.TotalAmount;
                    healthCareWsViewmodel.FranchiseAmount = (long)(serviceEvent.FranchiseAmount ?? decimal.Zero);
                    healthCareWsViewmodel.FirstCoverAmount = (long)(serviceEvent.Insurer1ShareAmount ?? decimal.Zero);
                    healthCareWsViewmodel.InsuredAmount = (long)serviceEvent.PayAmount;
                    healthCareWsViewmodel.CoveredAmount = (long)(serviceEvent.Insurer2ShareAmount ?? decimal.Zero);
                    healthCareWsViewmodel.ServiceEvents = serviceEvents;
                    // The request type is Iran when either selected insurer has ID 3, and Day
                    // otherwise.
                    healthCareWsViewmodel.RasaInsurerRequestType =
                        selectedInsurer.Id == 3 || selectedInsurer2.Id == 3 //rasaId
                            ? RasaInsurerRequestType.Iran
                            : RasaInsurerRequestType.Day;

                    var InquiryRasaInfo = await _healthCare.RasaGetCoverage(healthCareWsViewmodel);


                    if (InquiryRasaInfo is not null)
                    {
                        // A remaining coverage of -1 is treated as uncapped by using the full
                        // total, so the cap below never bites.
                        decimal coverageRemainedAmount = InquiryRasaInfo.CoverageRemainedAmount == -1
                            ? serviceEvent.TotalAmount
                            : InquiryRasaInfo.CoverageRemainedAmount;

                        // The Rasa insurer share is the total less the franchise percent. For
                        // example total 1,000,000 and franchise 30 give insurer percent 70, main
                        // share 700,000 and franchise share 300,000.
                        var insurerPercentRasa = 100 - InquiryRasaInfo.FranchisePercent;
                        var insurerShareMain = (serviceEvent.TotalAmount * insurerPercentRasa) / 100;
                        var insurerDiscountShare = serviceEvent.TotalAmount - insurerShareMain;

                        // The coverage details are stored on the admission whenever the inquiry
                        // returns, whether or not it succeeded.
                        admission.InsuranceSystemSectionComment =
                            $" Rasa : {InquiryRasaInfo.ContractStatus} : {InquiryRasaInfo.PolicyStartDate.ToString()} + {InquiryRasaInfo.PolicyEndDate.ToString()} بیمه شده اصلی : {InquiryRasaInfo.MainInsuredNationalCode}";
                        // Costs are re-priced and registered only on success with remaining
                        // coverage other than 0; otherwise the else branch removes the Rasa
                        // insurer.
                        if (InquiryRasaInfo.IsSuccess && coverageRemainedAmount != 0)
                        {
                            // As first insurer, Rasa pays the smaller of the remaining coverage
                            // and its main share. With the example figures and 500,000 remaining,
                            // it pays 500,000 and the patient pays 500,000.
                            if (vm.InsurerID == 3)
                            {
                                serviceEvents.Clear();
                                
                                #region InsurerShareAmount
                                admission.Insurer1Percent = insurerPercentRasa;
                                admission.InsuranceSerialNo = InquiryRasaInfo.ContractNumber;
                                outPutViewmodels.Insurer1Percent = insurerPercentRasa;
                                serviceEvent.Insurer1Percent = insurerPercentRasa;
                                serviceEvent.Insurer1ShareAmount = coverageRemainedAmount < insurerShareMain
                                    ? coverageRemainedAmount
                                    : insurerShareMain;
                                serviceEvent.FranchiseAmount = insurerDiscountShare;
                                serviceEvent.PayAmount = serviceEvent.TotalAmount -
                                                         (serviceEvent.Insurer1ShareAmount ?? decimal.Zero);
                                #endregion
                               
                            }
                            else if (vm.InsurerID2 == 3)
                            {
                                admission.Insurer2Percent = insurerPercentRasa;
                                admission.InsuranceSerialNo2 = InquiryRasaInfo.ContractNumber;
                                outPutViewmodels.Insurer2Percent = insurerPercentRasa;
                                serviceEvent.FranchiseAmount = insurerDiscountShare;
                                serviceEvent.Insurer2Percent = insurerPercentRasa;
                                var firstInsurerData = 0m;
                                #region InsurerShareAmount
                                // The second insurer's share: the gap up to the franchise, or its
                                // part less what the first insurer pays above the franchise.
                                if (serviceEvent.Insurer1ShareAmount <= insurerDiscountShare)
                                {
                                    // Example with total 1,000,000 and franchise share 300,000: a
                                    // first share of 200,000 leaves 100,000 for Rasa, and the
                                    // patient pays 700,000.
                                    firstInsurerData = insurerDiscountShare - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero);
                                }
                                else
                                {
                                    // Example with the same figures and a first share of 800,000:
                                    // Rasa pays 700,000 − 500,000 = 200,000, and the floored pay
                                    // amount is 0.
                                    firstInsurerData = insurerShareMain - ((serviceEvent.Insurer1ShareAmount ?? decimal.Zero) - insurerDiscountShare);
                                }
                                // With no franchise, the second insurer takes everything the first
                                // insurer left. Otherwise it takes the share computed above, and the
                                // pay amount below is floored at zero.
                                if (insurerDiscountShare == decimal.Zero)
                                {
                                    serviceEvent.Insurer2ShareAmount =
                                         serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero);
                                }
                                else
                                {
                                    serviceEvent.Insurer2ShareAmount = firstInsurerData;
                                }

                                serviceEvent.PayAmount = (serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero) - (serviceEvent.Insurer2ShareAmount ?? decimal.Zero)) <= decimal.Zero ? decimal.Zero : serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero) - (serviceEvent.Insurer2ShareAmount ?? decimal.Zero);
                                #endregion


                            }

                            // The register call reuses the credentials and session returned by the
                            // inquiry, so it must follow a successful inquiry.
                            healthCareWsViewmodel.UserName = InquiryRasaInfo.UserName;
                            healthCareWsViewmodel.EconomicCode = InquiryRasaInfo.EconomicCode;
                            healthCareWsViewmodel.Password = InquiryRasaInfo.Password;
                            healthCareWsViewmodel.SessionCode = InquiryRasaInfo.sessionCode;
                            healthCareWsViewmodel.TotalAmount = (long)serviceEvent.TotalAmount;
                            healthCareWsViewmodel.FranchiseAmount = (long)(serviceEvent.FranchiseAmount ?? decimal.Zero);
                            // When Rasa is the first insurer, no first cover amount is reported,
                            // and its own share is sent as the covered amount instead.
                            healthCareWsViewmodel.FirstCoverAmount =
                                (long)(vm.InsurerID == 3 ? decimal.Zero : serviceEvent.Insurer1ShareAmount ?? decimal.Zero);
                            healthCareWsViewmodel.InsuredAmount = (long)serviceEvent.PayAmount;
                            healthCareWsViewmodel.CoveredAmount =
                                (long)(vm.InsurerID != 3 ? (serviceEvent.Insurer2ShareAmount ?? decimal.Zero) : (serviceEvent.Insurer1ShareAmount ?? decimal.Zero));

                            // The request's event list is cleared and rebuilt from the local list
                            // before registering, so the request carries the re-priced event.
                            healthCareWsViewmodel.ServiceEvents.Clear();
                            serviceEvents.Add(serviceEventFinal);

                            healthCareWsViewmodel.ServiceEvents = serviceEvents;

                            healthCareWsViewmodel.ContractNumber = InquiryRasaInfo.ContractNumber;
                            healthCareWsViewmodel.FirstInsuranceCode = InquiryRasaInfo.FirstInsuranceCode;

                            // The registration task's Result is read synchronously. A successful
                            // claim number goes to the first insurer when it is the Rasa type,
                            // otherwise to the second; a failure only sets the error text and does
                            // not stop saving.
                            var registerCost = _healthCare.RasaRegisterCost(healthCareWsViewmodel);
                            if (registerCost is not null)
                            {
                                if (registerCost.Result.IsSuccess)
                                {
                                    errorMessage = " ثبت رسا انجام شد " + registerCost.Result.ClaimNumber;
                                    if (selectedInsurer.InsuranceWebServiceType == InsuranceWebServiceType.Rasa)
                                        admission.Insurer1ClaimNumber = registerCost.Result.ClaimNumber;
                                    else
                                        admission.Insurer2ClaimNumber = registerCost.Result.ClaimNumber;

                                }
                                else
                                {
                                    errorMessage = registerCost.Result.Error;
                                }
                            }
                        }
                        else
                        {
                            #region Rasa inquiry down or main service cost is Zero Json on vm
                            // When the inquiry fails or finds no coverage, a first insurer with ID
                            // 3 resets both insurers to 1 and zeroes both shares. A second insurer
                            // with ID 3 clears only the second insurer, and the patient then pays
                            // the remainder.
                            if (vm.InsurerID == 3)
                            {
                                outPutViewmodels.InsurerId = 1;
                                outPutViewmodels.InsurerId2 = 1;
                                admission.InsurerID = 1;
                                admission.InsurerID2 = 1;
                                serviceEvent.Insurer1Percent = 0;
                                serviceEvent.Insurer1ShareAmount = decimal.Zero;
                                serviceEvent.Insurer2Percent = 0;
                                serviceEvent.Insurer2ShareAmount = decimal.Zero;
                            }
                            else if (vm.InsurerID2 == 3)
                            {
                                outPutViewmodels.InsurerId2 = 1;
                                admission.InsurerID2 = 1;
                                serviceEvent.Insurer2Percent = 0;
                                serviceEvent.Insurer2ShareAmount = decimal.Zero;
                            }
                            // The pay amount is recomputed after the shares change and floored at
                            // 0; the inquiry's error text becomes the notification suffix.
                            serviceEvent.PayAmount = (serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero) - (serviceEvent.Insurer2ShareAmount ?? decimal.Zero)) <= decimal.Zero ? decimal.Zero : serviceEvent.TotalAmount - (serviceEvent.Insurer1ShareAmount ?? decimal.Zero) - (serviceEvent.Insurer2ShareAmount ?? decimal.Zero);
                            errorMessage = InquiryRasaInfo.Error;
                            serviceEvents.Clear();
                            serviceEvents.Add(serviceEvent);
                            #endregion
                        }
                    }
                }

                #endregion

                #region Inquiry Cost BMI_Saman

                // The Jafam path runs only for a first insurer of that type that has a web service
                // record, and it sends the amounts as priced by the earlier blocks.
                if (selectedInsurer.InsuranceWebServiceType == InsuranceWebServiceType.Jafam)
                {
                    var webServiceExist = await HasWebService(vm.InsurerID);

                    if (webServiceExist != null)
                    {
                        var bmiPresctiption = BmiPrescriptionType.service_page;

                        // The API client is built from the insurer's stored economic code, user
                        // name, password and location code.
                        var apiClient = new ApiClient(webServiceExist.WebServiceEconomicCode,
                            webServiceExist.WebServiceUserName, webServiceExist.WebServicePassword,
                            (int)webServiceExist.BmiLocationCode, 0);

                        // The doctor's registration number is sent only when the education level
                        // id is neither 0 nor 5; otherwise an asterisk is sent.
                        var docCodeRegisColling = new SubmitPrescriptionViewmodel
                        {
                            prescription_code = vm.PersonCode,
                            BmiPrescriptionType = bmiPresctiption,
                            BmiValidityType = BmiValidityType.Submit,
                            Payment = Convert.ToInt32(serviceEvent.PayAmount),
                            RegistrationNo = vm.EducationLevelId != 0 && vm.EducationLevelId != 5
                                ? await GetDoctorRegistrationNo(vm.LocationId, vm.DoctorId,
                                    cancellationToken: cancellationToken)
                                : "*",
                            ServiceDate = DateTime.Now.ToString("yyyy-MM-dd"),
                            TotalPrice = Convert.ToInt32(serviceEvent.TotalAmount),
                            VisitDate = DateTime.Now.ToString("yyyy-MM-dd"),
                            PrescriptionItems = new ()
                        };
                        var masterService = await _context.MasterServices.Where(w => w.Id == vm.MasterServiceId)
                            .FirstOrDefaultAsync(cancellationToken);

                        // The prescription item uses the master service's code, name (falling back
                        // to its display name), national code, quantity and amounts, all truncated
                        // to int.
                        var bmiService = new BmiServiceItems
                        {
                            jc = masterService?.BmiServiceCode ?? "",
                            pn = masterService.ServiceName.IsNullOrEmpty()
                                ? masterService?.DisplayServiceName
                                : masterService?.ServiceName,
                            en = " ... ",
                            gc = masterService.NationalCode,
                            cn = ((int)vm.Qty).ToString(),
                            tp = ((int)serviceEvent.TotalAmount).ToString(),
                            ep = ((int)serviceEvent.PayAmount).ToString()
                        };

                        docCodeRegisColling.PrescriptionItems.Add(bmiService);

                        var bmiCost = _bmiRepository.InquiryOrRegisterCost(docCodeRegisColling, apiClient);

                        // An IsSuccess value of 0 is the success case and stores the validation
                        // code as the first insurer's claim number. Any other value returns the
                        // form with the message before anything is saved, even if Ihio or Rasa
                        // calls already ran.
                        if (bmiCost.IsSuccess == 0)
                        {
                            admission.Insurer1ClaimNumber = bmiCost.BmiObjectReturn?.message?.validation_code;
                        }
                        else
                        {
                            ModelState.AddModelError("", bmiCost.Message);
                            return PartialView("_CreateWithService", vm);
                        }
                    }
                }

                #endregion

                #region ServiceEvenAfterInquiry

                // The service event list, as left by whichever web service blocks ran, becomes the
                // admission's events.
                admission.ServiceEvents = serviceEvents;

                #endregion End ServiceEvenAfterInquiry

                ((BaseEntity)admission).ActionName = this.ControllerContext.RouteData.Values["action"]?.ToString();

                // The admission, any new patient, the updated existing patient and the service
                // events are committed together in this one save.
                await _context.AddAsync(admission, cancellationToken);
                await _context.SaveChangesAsync(cancellationToken);

                long admissionId = admission.Id;
                // The success text is combined with any web service message collected above.
                TempData["notification"] = "عملیات با موفقیت انجام شد." + errorMessage;
            }
            catch (Exception exception)
            {
                // Any exception from lookup, web service or save ends here. The user gets a
                // failure notification plus the exception message as a model error; the view then
                // returns with no dropdown data rebuilt.
                var data = exception.Data;
                var message = exception.Message;
                var hresult = exception.HResult;
                TempData["notification"] = "پذیرش انجام نشد. خطا هنگام ذخیره سازی";
                ModelState.AddModelError("", exception.Message);
            }

            return PartialView("_CreateWithService", vm);
        }

        // The invalid-model path reloads the location, because its flags decide the doctor list
        // and the view model switches below.
        var locationrow = await _context.Locations.SingleOrDefaultAsync(f => f.Id == locationid);

        var insurers = await GetInsurersAsync();
        // The first insurer list offers Primary and Both types, and the second list offers
        // Secondary and Both, each keeping the posted selection.
        ViewData["InsurerID"] = new SelectList(insurers.Where(w =>
                w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName",
            vm.InsurerID);
        ViewData["InsurerID2"] = new SelectList(insurers.Where(w =>
                w.InsurerType == InsurerType.Secondary ||
                w.InsurerType == InsurerType.Both), "Id", "InsurerName",
            vm.InsurerID2);


        // Doctors are listed only when the location does not disable doctor choice; a missing
        // location also counts as allowing it.
        if (locationrow?.IsDisableDoctor != true)
        {
            var doctors = await this.GetDoctorsByEducationLevel(vm.LocationId,
                (DoctorsEducationLevels)vm.EducationLevelId, cancellationToken);
            ViewData["DoctorID"] = new SelectList(doctors, "Id", "FullName", vm.DoctorId);
        }

        var provider = await GetProviders(vm.LocationId);
        ViewData["ProviderID"] = new SelectList(provider, "PersonId", "FullName", vm.ProviderId);
        ViewData["ProviderID2"] = new SelectList(provider, "PersonId", "FullName", vm.ProviderId2);
        ViewData["ReasonID"] = new SelectList(await _context.AdmissionReasons.Where(w => w.LocationID == vm.LocationId)
            .ToListAsync(cancellationToken), "Id", "ReasonName");

        ViewData["RelationId"] = new SelectList(await GetFamilyRelation(), "Id", "RelationName", vm.FamilyRelationId);
        ViewData["JanbazOffice"] = new SelectList(await GetJanbazOfficeAsync(), "Id", "JanbazOfficeName",
            vm.JanbazOfficeID);
        ViewBag.SubCategoryId = new SelectList(
            await GetSubCategoriesWithOutSelectGroups(vm.LocationId, vm.DoctorId, "", false), "Id", "SubCategoryName",
            vm.SubCategoryID);
        // Service names are shown as national code plus the service name, or the first 100
        // characters of the display name when the service name is empty, and are sorted by that
        // text.
        ViewBag.MasterServiceID = new SelectList(await _context.MasterServices.AsNoTracking()
            .Where(w => w.SubCategoryId == vm.SubCategoryID)
            .Select(x => new
            {
                x.Id,
                ServiceName = x.NationalCode + " " + (!string.IsNullOrEmpty(x.ServiceName)
                        ? x.ServiceName
                        : x.DisplayServiceName.Substring(0, 100))
            }).OrderBy(o => o.ServiceName).ToListAsync(), "Id", "ServiceName", vm.MasterServiceId);

        // These flags are reset from the location, not from the post, so the next submit uses the
        // location's current settings.
        vm.EnableSaveRelatedAdmissionInfo = locationrow?.EnableSaveRelatedAdmissionInfo ?? false;
        vm.DisableDoctor = locationrow?.IsDisableDoctor ?? false;
        vm.EnableSecondProvider = locationrow?.EnableSecondProvider ?? false;
        vm.ParentLocationId = this.GetParentLocationIdFromSession();
        vm.LocationReceptionType = locationrow?.LocationReceptionType ?? LocationReceptionType.X;

        vm.ShowDescription = locationrow?.NotNeedRecordNo ?? false;

        ViewData["CarId"] =
            new SelectList(await GetCarInfo(), "Id", "Name", vm.CarId);


        return PartialView("_CreateWithService", vm);

       
    }
}
