using AutoMapper.QueryableExtensions;
using Coravel.Queuing.Interfaces;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Service;
using ViewModels.HIS;
using ViewModels.HIS.HisAdmin;
using ViewModels.HIS.Views;

namespace WebAppHis.Areas.HIS.Controllers
{
	public partial class AdmissionsController : BaseHisController
	{

#if LEGACY_MODEL
		public async Task<IActionResult> UpdatePatientInsurer(ServiceEventUpdatePriceViewmodel viewmodel)
		{
			Admission admission = new Admission();
			// Both ids may be 1; any other shared id is rejected.
			if (viewmodel.InsurerId1 == viewmodel.InsurerId2 && viewmodel.InsurerId1 != 1) ModelState.AddModelError("", "بیمه پایه و بیمه تکمیلی یکسان انتخاب شده اند");
			if (ModelState.IsValid)
			{
				var ls = await _context.ServiceEvents
						.Include(i => i.Admission).ThenInclude(i => i.Insurers)
						.Include(i => i.MasterService)
						.Where(w => w.AdmissionId == viewmodel.AdmissionId).ToListAsync();

				// With no service events, the form is shown again and nothing is saved.
				if (ls?.Count == 0 || ls == null) return View("_UpdateInsurerAndServiceEventPrice", viewmodel);

				List<long> masterIds = ls.Select(s => s.MasterServiceId).ToList();
				var prlist = await GetMasterServicePrice(masterIds, viewmodel.InsurerId1, viewmodel.InsurerId2);
				// The update stops unless at least one tariff has a positive total.
				if (prlist == null || !prlist.Any(w => w.TotalAmount > 0 ))
				{
					ModelState.AddModelError("", "تعرفه ای وارد نشده است و یا اطلاعات محاسباتی خوانده نشده است. بازخوانی نمایید.");
					return View("_UpdateInsurerAndServiceEventPrice", viewmodel);

				}
				var primaryInsurerpr = new MasterServicePriceView();
				var selectedInsurerpr = new MasterServicePriceView();
				foreach (ServiceEvent item in ls)
				{
					// A second family member pays half: a tariff of 1000 gives 500 per unit.
					var FamilyMember = item.VisitFamilyType == VisitFamilyType.نفر_دوم ? 2 : 1;

					// The branch depends on the insurer type already loaded on the admission, not
					// on the newly chosen insurers. All events share one admission, so the first
					// event stands for all.
					if (ls.FirstOrDefault()?.Admission.Insurers.InsurerType == InsurerType.Secondary  ||
						ls.FirstOrDefault()?.Admission.Insurers.InsurerType == InsurerType.Both
						)
					{
						// The tariff must be valid on FollowDate, or on ServiceDate when
						// FollowDate is null; a null EffectiveTo leaves the range open.
						primaryInsurerpr = prlist.Where(w => w.InsurerID == viewmodel.InsurerId1).FirstOrDefault(f => f.ExtraInsurerID == null && ((f.EffectiveFrom <= (item.FollowDate == null ? item.ServiceDate : item.FollowDate)) && (f.EffectiveTo == null || f.EffectiveTo >= (item.FollowDate == null ? item.ServiceDate : item.FollowDate))));
						selectedInsurerpr = primaryInsurerpr;

					}
					else
					{
						primaryInsurerpr = prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId1);
						selectedInsurerpr = prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId2);
					}


					//  مبلغ کل 

					decimal TotalAmount = decimal.Zero;
					decimal amount = 0;
					decimal insurer1TotalAmount = decimal.Zero;
					decimal Insurer1ShareAmount = 0;
					decimal Insurer3ShareAmount = 0;
					decimal Qty = item.Qty;

					// The second insurer's tariff is used when InsurerId2 is 1 or no base tariff
					// matched.
					var primaryprice = ((viewmodel.InsurerId2 == 1 || primaryInsurerpr == null) ? selectedInsurerpr?.TotalAmount : primaryInsurerpr.TotalAmount) ?? decimal.Zero;
					var customTprice = primaryprice / FamilyMember;

					TotalAmount = customTprice * Qty;

					// Events priced at zero are skipped and keep their earlier amounts, but they
					// are still saved with the rest.
					if (TotalAmount == decimal.Zero)
					{
						continue;
					}


					item.TotalAmount = TotalAmount;
					item.Amount = customTprice;
					amount = (prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId1)
						?.TotalAmount ?? decimal.Zero) / FamilyMember;

					var hasStar = prlist.FirstOrDefault(f => f.InsurerID == viewmodel.InsurerId1)?.HasStar ?? false;
					var insuranceBoxId = prlist.FirstOrDefault(f => f.InsurerID == viewmodel.InsurerId1)?.InsuranceBoxId ?? 1;

					// For insurance boxes 3, 4 and 5, a starred tariff or insurer 1 has no base
					// amount.
					if (hasStar || viewmodel.InsurerId1 == 1)
					{
						if (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)
						{
							amount = 0;
						}
					}
					int Insurer1Percent = 0;
					insurer1TotalAmount = amount * item.Qty;

					var IsDiffrentInsurerPercent = prlist.FirstOrDefault(f => f.InsurerID == viewmodel.InsurerId1)?.IsDiffrentInsurerPercent ?? false;
					Insurer1Percent = IsDiffrentInsurerPercent ? prlist.FirstOrDefault(f => f.InsurerID == viewmodel.InsurerId1)?.DiffrentInsurerPercent ?? 0 : prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId1)?.OutPatientPercentage ?? 0;

					if (hasStar)
					{
						if (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)
						{
							amount = 0;
							insurer1TotalAmount = 0;
							Insurer1ShareAmount = 0;

						}
					}
					else if (!(viewmodel.InsurerId1 == 1 && (insuranceBoxId == 3 || insuranceBoxId == 4 || insuranceBoxId == 5)))
					{
						amount = (prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId1)?.TotalAmount ?? decimal.Zero) / FamilyMember;
						insurer1TotalAmount = (prlist.FirstOrDefault(w => w.InsurerID == viewmodel.InsurerId1)?.TotalAmount ?? decimal.Zero) / FamilyMember * item.Qty;
						Insurer1ShareAmount = prlist.Where(w => w.InsurerID == viewmodel.InsurerId1).Select(s => s.TotalAmount).FirstOrDefault();

					}
					item.Insurer1Percent = Insurer1Percent;

					item.Insurer1Amount = amount;
					item.Insurer1TotalAmount = insurer1TotalAmount;

					// For example, a base total of 2000 at 70 percent gives a share of 1400 and a
					// patient amount of 600.
					Insurer1ShareAmount = insurer1TotalAmount * Insurer1Percent / 100;

					item.Insurer1ShareAmount = Insurer1ShareAmount;
					item.PatientAmount = insurer1TotalAmount - Insurer1ShareAmount;
					item.PayAmount = TotalAmount - Insurer1ShareAmount;
					// وقتی بیمه تکمیلی اضافی داشته باشد
					if (primaryInsurerpr != null && viewmodel.InsurerId2 != 1)
					{
						var insurer2price = primaryInsurerpr.TotalAmount;
						var priceCalcInsurer2 = insurer2price / FamilyMember;
						var Insur2Qty = priceCalcInsurer2 * Qty;
						item.Insurer2Amount = priceCalcInsurer2;
						item.Insurer2Amount = priceCalcInsurer2;
						if (insurer1TotalAmount > decimal.Zero)
						{
							// When the base insurer covers something, the supplementary share is
							// the tariff total minus the base share.
							Insurer3ShareAmount = Insur2Qty - item.Insurer1ShareAmount ?? 0;
						}
						else
						{
							// The percentage used here is the one already stored on the event; the
							// form's Insurer2Percent is only assigned to the event further down.
							Insurer3ShareAmount = Insur2Qty * (item.Insurer2Percent ?? 0) / 100;
						}

						//- سهم تکمیلی <= هزینه بیمار:
						//       سقف سهم بیمه تکمیلی = هزینه بیمار
						//-سهم تکمیلی > هزینه بیمار:
						//       سقف سهم بیمه تکمیلی = هزینه بیمار
						//در صورتی که سهم بیمه تکمیلی <= هزینه بیمار باشد،
						//این مبلغ عیناً منظور می گردد و اگر بزرگتر از هزینه بیمار باشد
						//مبلغ هزینه بیمار منظور می گردد.
						if (Insurer3ShareAmount > TotalAmount - Insurer1ShareAmount) Insurer3ShareAmount = TotalAmount - Insurer1ShareAmount;
						item.Insurer2ShareAmount = Insurer3ShareAmount > item.PayAmount ? item.PayAmount : Insurer3ShareAmount;



						item.Insurer2Percent = viewmodel.Insurer2Percent;

						item.PayAmount = TotalAmount - (Insurer3ShareAmount + Insurer1ShareAmount);
					}
					else
					{
						item.Insurer2Amount = 0;
						item.Insurer2ShareAmount = 0;
						item.Insurer2ShareAmount = 0;
						item.Insurer2Percent = 0;

					}
					item.ActionName = ControllerContext.RouteData.Values["action"]?.ToString();
				}
				// The list is known to be non-empty here, and every event points to the same
				// admission.
				ls.FirstOrDefault().Admission.InsurerID = viewmodel.InsurerId1;
				ls.FirstOrDefault().Admission.Insurer1Percent = viewmodel.Insurer1Percent;
				ls.FirstOrDefault().Admission.InsurerID2 = viewmodel.InsurerId2;
				ls.FirstOrDefault().Admission.Insurer2Percent = viewmodel.Insurer2Percent;


				_context.ServiceEvents.UpdateRange(ls);
				await _context.SaveChangesAsync();
			}
			else
			{
				// On invalid input, both insurer lists are rebuilt so the form can be shown again.
				// Insurers of type اصلی_تکمیلی appear in both lists.
				var primaryInsurerVM = await GetInsurersAsync();
				ViewData["InsurerID"] = new SelectList(primaryInsurerVM.Where(w => w.InsurerType == InsurerType.Primary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", viewmodel.InsurerId1);
				ViewData["InsurerID2"] = new SelectList(primaryInsurerVM.Where(w => w.InsurerType == InsurerType.Secondary || w.InsurerType == InsurerType.Both), "Id", "InsurerName", viewmodel.InsurerId2);
			}

			return View("_UpdateInsurerAndServiceEventPrice", viewmodel);

		}
#endif

	}
}
