/*
 * Refreshes stored dashboard report rows by running stored procedures on remote databases and
 * replacing the ReportsData rows kept for each procedure. GetDashboarDataCollector picks
 * procedures whose category is shown in the management dashboard and that have had no rows
 * inserted in the last two days. It groups them by location and runs each location's list
 * concurrently through RunQueryAsync. RunQueryAsync works out a date range for each procedure and
 * calls ExecuteSPAsync, which returns rows or null. The collected results replace the old rows in
 * the context, and one SaveChangesAsync at the end commits them all.
 */
using Common;
using Data.UnitOfWork;
using Entities.LocationsEntities;
using Entities.ReportsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace Data.PublicRepository
{
    public class DashboardDataCollector : IDashboardDataCollector, ITransientDependency
    {
        private readonly IUnitOfWork _uw;
        private readonly PortalDbContext _Context;
        private readonly ILogger<DashboardDataCollector> _logger;

        public DashboardDataCollector(IUnitOfWork uw, ILogger<DashboardDataCollector> logger, PortalDbContext Context)
        {
            _uw = uw;
            _logger = logger;
            _Context = Context;
        }

        public async Task<bool> GetDashboarDataCollector()
        {

            var locationsHaveSp = await _Context.LocationDashbordSP.Select(s => s.ProcedureID).ToListAsync();
            // The cutoff compares calendar days: if today is day 10, rows inserted on day 8, 9 or
            // 10 mark their procedure as fresh, and it is left out below.
            var receivedData = await _Context.ReportsData.Where(w => w.InsertDate.Date >= DateTime.Today.AddDays(-2)).Select(s => s.ProcedureID).Distinct().ToListAsync();
            //Procedures with data received in the last two days are not updated
            var storedprocedures = await _Context.LocationDashbordSP
                .Include(i => i.locations)
                .Include(i => i.DashboardReportCategory)
                .Where(w => w.DashboardReportCategory.CanShowInManagmentDashboard == true && !receivedData.Contains(w.ProcedureID)).ToListAsync();
            var locationGroup = storedprocedures.GroupBy(g => g.LocationID)
                .Select(s => s.Key).ToList();
            // Each task handles one location, so the locations run in parallel while the
            // procedures within one location run in order.
            var task = new List<Task<List<List<ReportsData>>>>();
            foreach (var item in locationGroup)
            {
                task.Add(RunQueryAsync(storedprocedures.Where(w => w.LocationID == item).ToList()));

            }

            // RunQueryAsync catches its own exceptions and returns null, so the tasks complete
            // rather than fault here.
            var result = await Task.WhenAll(task);

            foreach (var item in task)
            {
                // A null result means one procedure at that location threw, so every result
                // gathered for that location is dropped.
                if (item.IsCompleted && item.Result != null)
                {
                    var d = item.Result.ToList();
                    foreach (var data in d)
                    {
                        // RunQueryAsync adds only non-empty lists, so the first row supplies the
                        // ProcedureID whose old rows are removed.
                        if (data == null) continue;
                        var removedata = await _Context.ReportsData.Where(w => w.ProcedureID == data.FirstOrDefault()!.ProcedureID).ToListAsync();
                        _Context.ReportsData.RemoveRange(removedata);
                        // The removals and additions are only tracked here; nothing is written
                        // until the single save below.
                        await _Context.ReportsData.AddRangeAsync(data);
                    };

                }

            }


            // If no procedure qualified, this saves nothing and the method still returns true.
            await _Context.SaveChangesAsync();


            return true;
        }

        /// <summary>
        /// Runs one location's procedures in sequence and returns their non-empty row lists; any
        /// exception discards the whole list and returns null.
        /// </summary>
        private async Task<List<List<ReportsData>>> RunQueryAsync(List<LocationDashbordSP> storedprocedures)
        {

            var paramdate = new Dictionary<string, string>();
            var FromDate = "";
            var ToDate = "";
            var resultRunStoredProcedur = new List<List<ReportsData>>();
            foreach (var item in storedprocedures)
            {
                try
                {
                    // Both date helpers return a dictionary; if the FromDate or ToDate key is
                    // missing, the lookup throws and the catch below returns null.
                    if (item.CalendarType == ReportCalendarTypesParameter.Persian)
                    {
                        paramdate =
                            DateCoordinatorForReport.FromDateToDateForPersianDate(item.DashboardReportCategory
                                .ReportPeriodType);

                        FromDate = paramdate["FromDate"];
                        ToDate = paramdate["ToDate"];
                    }
                    else
                    {
                        paramdate =
                            DateCoordinatorForReport.FromDateToDateForMiladyDate(
                                item.DashboardReportCategory.ReportPeriodType, false);
                        FromDate = paramdate["FromDate"];
                        ToDate = paramdate["ToDate"];
                    }

                    var data = await ExecuteSPAsync(item.DbName, item.DbUserName, item.DbPassword, item.IPAddress,
                        item.ProcedureName, FromDate, ToDate, item.IsRequireParam3, item.Param3Value, item.LocationID,
                        item.locations.LocationName, item.ReportId, item.DashboardReportCategory.ReportName,
                        item.ProcedureID);
                    // ExecuteSPAsync returns null on its own failures, and null or empty results
                    // are skipped here rather than ending the location.
                    if (data == null || data.Count() == 0) continue;
                    resultRunStoredProcedur.Add(data);

                }
                catch (Exception)
                {

                    return null;
                }



            }

            return resultRunStoredProcedur;
        }

        /// <summary>
        /// Every path inside the loop returns, so at most the first procedure is run, and an empty
        /// list returns true.
        /// </summary>
        private async Task<bool> RunQuery(List<LocationDashbordSP> storedprocedures)
        {

            var paramdate = new Dictionary<string, string>();
            var FromDate = "";
            var ToDate = "";
            var resultRunStoredProcedur = new List<ReportsData>();
            foreach (var item in storedprocedures)
            {
                try
                {
                    if (item.CalendarType == ReportCalendarTypesParameter.Persian)
                    {
                        paramdate =
                            DateCoordinatorForReport.FromDateToDateForPersianDate(item.DashboardReportCategory
                                .ReportPeriodType);

                        FromDate = paramdate["FromDate"];
                        ToDate = paramdate["ToDate"];
                    }
                    else
                    {
                        paramdate =
                            DateCoordinatorForReport.FromDateToDateForMiladyDate(
                                item.DashboardReportCategory.ReportPeriodType, false);
                        FromDate = paramdate["FromDate"];
                        ToDate = paramdate["ToDate"];
                    }

                    resultRunStoredProcedur = await ExecuteSPAsync(item.DbName, item.DbUserName, item.DbPassword, item.IPAddress,
                         item.ProcedureName, FromDate, ToDate, item.IsRequireParam3, item.Param3Value, item.LocationID, item.locations.LocationName, item.ReportId, item.DashboardReportCategory.ReportName, item.ProcedureID);
                    // With no rows, the procedure's existing stored rows stay in place.
                    if (resultRunStoredProcedur == null || resultRunStoredProcedur.Count == 0)
                    {
                        return false;
                    }


                    // Unlike the batched path, this replaces the procedure's rows and saves them
                    // at once.
                    var deletedData = await _Context.ReportsData.Where(w => w.ProcedureID == item.ProcedureID).ToListAsync();
                    _Context.ReportsData.RemoveRange(deletedData);
                    _Context.ReportsData.AddRange(resultRunStoredProcedur);

                    await _Context.SaveChangesAsync();
                    return true;
                }
                catch (Exception)
                {

                    return false;
                }



            }

            return true;
        }

        public async Task<List<ReportsData>> ExecuteSPAsync(string dbName, string dbUserName, string dbPassword, string ipAddress, string procedureName, string fromdate, string todate, bool param3, string param3value, int locationid, string locationName, int reportid, string reportName, int procedureid)
        {
            var f3 = "";
            if (param3) f3 = ",@f3";
            // A null third value is sent as an empty string.
            param3value = param3value ?? "";
            string Sql = procedureName + "  @f1 , @f2 " + f3;
            // A new connection string is built from the stored database credentials on each call.
            string connection = SqlDataHelper.CreateConnectionString(dbName, dbUserName, dbPassword, ipAddress);
            List<ReportsData> result;
            try
            {
                if (param3)
                    result = await connection.CollectionFromSqlAsync(Sql, new Dictionary<string, object>() { { "@f1", fromdate }, { "@f2", todate }, { "@f3", param3value } }, locationid, locationName, reportid, reportName, procedureid);
                else
                    result = await connection.CollectionFromSqlAsync(Sql, new Dictionary<string, object>() { { "@f1", fromdate }, { "@f2", todate } }, locationid, locationName, reportid, reportName, procedureid);
            }
            catch (Exception)
            {

                return null;
            }


            return result;
        }


    }
}
