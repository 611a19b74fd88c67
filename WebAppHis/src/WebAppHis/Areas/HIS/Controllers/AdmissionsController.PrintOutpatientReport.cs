/*
 * Turns outpatient-report parameters saved in TempData into a Stimulsoft report viewer response.
 * The location's report entry supplies the template file name and decides where the data comes
 * from. With a stored procedure, its result goes through JSON into a DataSet. Otherwise the
 * admission view row, its active service events and the billing balance are used. Data is
 * registered first, and the template is then loaded from a folder named after the usage type.
 */
namespace WebAppHis.Areas.HIS.Controllers;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;
using ViewModels.HIS;
using ViewModels.HIS.Views;
using Stimulsoft.Report;
using Stimulsoft.Report.Mvc;
using Stimulsoft.Base;
using Entities.ReportsEntities;
using ViewModels.ReportRequiermentsViewModels;

public partial class AdmissionsController : BaseHisController
{
    #region AdmissionList
    public async Task<IActionResult> PrintOutpatientReport(CancellationToken cancellationToken)
    {
        // An earlier request must have stored the serialized parameters under this key; when it is
        // absent the action redirects to the admission page.
        var re = TempData["outpReport"] as string;

        if (re != null)
        {
            var prm = JsonSerializer.Deserialize<AdmissionParamsViewModel>(re);

            // If the parameters fail to deserialize, this falls back to OutpAdmission usage, with
            // location 0 and report 0 in the lookup.
            ReportUsageType reportUsageType = prm?.ReportUsageType ?? ReportUsageType.OutpAdmission;
            var locationReports = await _locations.GetLocationReports(prm?.LocationId ?? 0, reportUsageType, prm?.ReportId ?? 0);

            // Only a null result gives NotFound; an empty list continues with an empty file name.
            if (locationReports == null)
                return NotFound();

            var reportName = locationReports?.FirstOrDefault()?.FileName ?? "";
            var isUsingStoredProcedure = locationReports?.FirstOrDefault()?.IsUsingStoredProcedure ?? false;
            var storedProcedure = locationReports?.FirstOrDefault()?.StoredProcedureName ?? "";
            // A missing admission id falls back to 1.
            long admissionId = prm?.AdmissionID ?? 1L;

            StiReport report = new StiReport();
            // For usage OutpAdmission and file "a.mrt" this yields
            // {WebRootPath}/Reports/GeneralReports/OutpAdmission/a.mrt.
            var path = Path.Combine($"{_environment.WebRootPath}/Reports/GeneralReports/{reportUsageType}/{reportName}");

            if (isUsingStoredProcedure)
            {
                if (prm != null)
                {
                    prm.StoredProcedureName = storedProcedure;

                    var data = await GetStoredProcedureDataForAdmission(admissionId, prm.StoredProcedureName, cancellationToken);

                    // The procedure result is round-tripped through JSON so the converter can
                    // build a DataSet, registered under the same "dt" name as the other branch.
                    var jsonStr = JsonSerializer.Serialize(data);

                    var d = StiJsonToDataSetConverter.GetDataSet(jsonStr);
                    report.RegData("dt", d);
                }
            }
            else
            {
                var dt = await _context.AdmissionView
                    .Where(w => w.AdmissionId == admissionId)
                    .FirstOrDefaultAsync();

                report.RegData("dt", dt);
                var billingAccount = await _billingAccount.GetSumBillingAccountByAdmissionId(admissionId);
                // With no billing account the balance is 0; the same value is copied onto every
                // detail row.
                var mandeh = billingAccount?.Mandeh ?? 0;

                var dtDetails = await _context.ServiceEvents
            .Where(w => w.IsActive && w.AdmissionId == admissionId)
            .Include(i => i.MasterService)
            .Select(s => new
            {
                ServiceName = s.MasterService.ServiceName,
                Qty = s.Qty,
                AdmissionID = s.AdmissionId,
                CategoryName = s.MasterService.SubCategory.SubCategoryName,
                Mandeh = mandeh
            }).ToListAsync(cancellationToken);

                report.RegData("dtDetails", dtDetails);

                report.CacheAllData = true;
                HttpContext.Session.Remove("sessionReport");
            }

            // Removing the key means a later reload of this action finds nothing and redirects.
            TempData.Remove("outpReport");
            report.Load(StiNetCoreHelper.MapPath(this, path));
            return await StiNetCoreViewer.GetReportResultAsync(this, report);
        }
        else
        {
            return RedirectToAction("OutPatientAdmission");
        }
    }
    #endregion
}
