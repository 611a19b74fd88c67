using System.Collections.Generic;
using Entities.HIS;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.EntityFrameworkCore;
using Service;
using System.ComponentModel;
using ViewModels.HIS;
using System.Linq.Expressions;
using System.Data;
using System.Text.Json;
using ViewModels.HIS.Views;
using System;


namespace WebAppHis.Areas.HIS.Controllers
{
    public partial class AdmissionsController : BaseHisController
    {
        public async Task<string> GetServices(int id)
        {
            if (id == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");
            var parentLocationId = GetParentLocationIdFromSession();
            var data = await _context.MasterServices
                .Include(i => i.GroupCategory)
                    .AsNoTracking()
                    .Where(w => !(w.GroupCategory.IsDrugGroup ?? false) && !(w.IsDrug ?? false) && w.IsActive == true)
                    .Where(w => w.SubCategoryId == id)
                    .OrderBy(o => o.ServiceName)
                    .Select(s => new { Id = s.Id, ServiceName = s.ServiceName+" - "+s.PersianName+" - "+s.DisplayServiceName })
                    .Distinct()
                    .ToListAsync();
            return JsonSerializer.Serialize(data);
        }
        public async Task<string> GetServicesPrice(int id)
        {
            if (id == 0)
                return JsonSerializer.Serialize("موردی یافت نشد");
            var parentLocationId = GetParentLocationIdFromSession();
            var data = await _context.MasterServicePriceView.AsNoTracking()
                    .Where(w => w.LocationId == parentLocationId)
                    .Where(w => w.IsActive)
                    .Where(w => w.SubCategoryId == id)
                    .Where(w => w.msIsActive).OrderBy(o => o.ServiceName)
                    .ThenBy(t => t.DisplayServiceName)
                    .Select(s => new { Id = s.MasterServiceId, ServiceName = $"{s.NationalCode} " + (!string.IsNullOrEmpty(s.ServiceName)
                        ? s.ServiceName
                        : s.DisplayServiceName.Substring(0, 100)) })
                    .Distinct()
                    .ToListAsync();
            return JsonSerializer.Serialize(data);
        }

#if LEGACY_MODEL
        public async Task<List<ViewModels.HIS.ReceptionTableView>> GetAdmissionsTable(int offset, int limit, string orderBy, string searchText, int locationId, DateTime insertDate, string userId, int doctorId, int? visitType)
        {
            IQueryable<ReceptionTableView> data;

            searchText = !string.IsNullOrEmpty(searchText) ? searchText.ClearAll() : "";

            var parentLocationId = await _context.Locations
                .Where(w => w.Id == locationId)
                .Select(s => s.LocationParentId)
                .FirstAsync();
            if (searchText == "")
                data = _context.MasterPatientServiceReceiveView
                    .AsNoTracking()
                    .Where(w => w.IsFinal != true)
                    .Where(w => w.IsActive != false)
                    .Where(w => w.IsCancelled != true)
                    .Where(w => w.LocationId == parentLocationId || w.LocationId == locationId)
                    .Where(w => w.PersianDateNow == insertDate.ClearTime());
            else
                data = _context.MasterPatientServiceReceiveView
                    .AsNoTracking()
                    .Where(w => w.IsFinal != true)
                    .Where(w => w.IsActive != false)
                    .Where(w => w.IsCancelled != true)
                    .Where(w => w.LocationId == parentLocationId || w.LocationId == locationId)
                    .Where(w => (w.PersianDateNow == insertDate.ClearTime()) && w.RequestNumber==1)
                    .Where(s => s.FirstName.Contains(searchText) ||
                                s.LastName.Contains(searchText) ||
                                s.RequestNumber.ToString().Contains(searchText) ||
                                s.NationalCode.Contains(searchText) ||
                                s.PhoneNumber.Contains(searchText));


             if (searchText == "")
             {
                    //حالات دفتر پزشک از نظر نسخ
                    if (visitType == 3)
                    {
                        //لیست پذیرش های پزشک که در نسخ پزشک بستری شده اند
                        var doctorPrescriptionReceptionIds =await _context.DoctorPrescription
                            .Where(w => w.IsActive)
                            .Where(w => w.DoctorId == doctorId)
                            .Select(s => s.ReceptionId).ToListAsync();
                        //لیست برگه های پذیرش که قبلا برای این پزشک بستری درج شده اند
                        var doctorPrescriptionAdmissionReceptionIds =await _context.DoctorPrescriptionAdmissionView.Where(w => w.IsActive)
                            .Where(w => w.DoctorId == doctorId)
                            .Select(s=> s.ActiveReceptionId).ToListAsync();
                        //لیست پذیرش ها که قبلا برای این پزشک بستری ثبت نشده اند
                        var receptionIds = doctorPrescriptionReceptionIds.Except(doctorPrescriptionAdmissionReceptionIds);
                        if (receptionIds.Any())
                            data = data.Where(w => receptionIds.Contains(w.ActiveReceptionId));
                        else
                            data = data.Where(w => false);
                        
                    }
             }
            if (visitType.HasValue)
            {
                if (visitType == 1)
                    data = data.Where(w => w.IsEmergency == true);
                if (visitType == 2)
                    data = data.Where(w => w.IsEmergency == false);
            }

            if (orderBy == "PersianYear,PersianMonth,PersianDay")
                orderBy = "PersianYear desc,PersianMonth desc,PersianDay desc";

            var q = data
                .FilterData(searchText, orderBy)
                .Skip(offset)
                .Take(limit);

            var list = await q.ToListAsync();
            return list;
        }
#endif
    }
}
