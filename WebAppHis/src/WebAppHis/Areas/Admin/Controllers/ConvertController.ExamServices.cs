/*
 * Copies master service records from another SQL Server database into MasterServices, skipping any
 * whose UserCode already exists. CreateMasterServiceFromExam reads the whole source table and
 * converts each column with ConvertFromDBVal, so null and DBNull become the target type's default.
 * It saves the entities in batches of up to 1000, plus a final remainder. The reply reports how
 * many entities were built without error.
 */
using Entities.HIS;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Linq;
using System;
using System.Threading.Tasks;
using Entities.BaseEntities;
using Data;
using Entities.LocationsEntities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Collections.Generic;

namespace WebAppHis.Areas.Admin.Controllers
{
    public partial class ConvertController : Controller
    {

        [HttpPost]
        public async Task<IActionResult> CreateMasterServiceFromExam(HisServerSenderView vm)
        {


            // The location list is filled before the validity check, so the view returned on
            // invalid input still has it.
            ViewBag.location = new SelectList(await _context.Locations.Where(w => w.ParentLocationID == null).ToListAsync(), "Id", "LocationName");

            if (ModelState.IsValid)
            {
                string Query = "SELECT * FROM  MasterService";
                int x = 0;

                string con = SqlDataHelper.CreateConnectionString(vm.DbName, vm.DbUserName, vm.DbPassword, vm.IPAddress);

                var List = await SqlDataHelper.CollectionFromSql(
                    con,
                    sql: Query,
                    new Dictionary<string, object>()
                    {
                       { "1","1" }
                    }
                );



                // No rows means 200 OK and nothing saved.
                if (List is null || !List.Any()) return Ok();

                var existService = await _context.MasterServices.Select(s => s.UserCode).ToListAsync();

                int counter = 0;
                List<MasterService> services = new();

                // Known UserCode values are loaded once, and rows whose UserCode is among them are
                // skipped.
                foreach (var item in List.Distinct().Where(w => !existService.Contains(w.UserCode)))
                {
                    try
                    {
                        counter += 1;
                        // counter rises before the entity is built, so a row that later throws
                        // still counts toward the flush. The first batch holds 999 entities.
                        if (counter == 1000)
                        {
                            _context.AddRange(services);
                            await _context.SaveChangesAsync();
                            services.Clear();
                            counter = 0;
                        }

                        // Every column passes through ConvertFromDBVal. A NULL text column becomes
                        // null, and a NULL GroupCategoryId, SubCategoryId, IsDrug or IsGlobal
                        // becomes 0 or false.
                        var ctx = new MasterService
                        {
                            NationalCode = ConvertFromDBVal<string>(item.NationalCode),
                            IsActive = true,
                            ServiceName = ConvertFromDBVal<string>(item.ServiceName),
                            GenericCode = ConvertFromDBVal<string>(item.GenericCode),
                            DisplayServiceName = ConvertFromDBVal<string>(item.DisplayServiceName),
                            BehdashtCode = ConvertFromDBVal<string>(item.BehdashtCode),
                            AbstractName = ConvertFromDBVal<string>(item.AbstractName),
                            GroupCategoryId = ConvertFromDBVal<int>(item.GroupCategoryId),
                            SubCategoryId = ConvertFromDBVal<int>(item.SubCategoryId),
                            IsDrug = ConvertFromDBVal<bool>(item.IsDrug),
                            IsGlobal = ConvertFromDBVal<bool>(item.IsGlobal),
                            PersianName = ConvertFromDBVal<string>(item.PersianName),
                            LatinName = ConvertFromDBVal<string>(item.LatinName),
                            UserCode = ConvertFromDBVal<string>(item.UserCode)
                        };



                        services.Add(ctx);

                        // Unlike counter, x counts only rows built without an exception, and it is
                        // the number shown in the reply.
                        x += 1;
                    }
                    catch (Exception e)
                    {
                        // A row that fails conversion is left out, and the loop continues.
                        var errror = e.Message;
                        var e2 = e.ToString();
                        var e3 = e.Data;
                    }
                }

                _context.AddRange(services);
                await _context.SaveChangesAsync();
                return Json("خدمات اضافه شدند"+$" :  {x}");
            }


            // An invalid model returns the form with the posted values.
            return View(vm);
        }

        /// <summary>
        /// A column of another database's row as T: its default when the column is empty.
        /// </summary>
        private static T ConvertFromDBVal<T>(object value)
        {
            // For a reference type or a Nullable T this gives null, for int 0 and for bool false.
            if (value == null || value is DBNull)
                return default;
            // Nullable.GetUnderlyingType lets T be int? as well as int, because Convert.ChangeType
            // is given the plain underlying type. The string "5" becomes 5 and a decimal 5.0
            // becomes 5. Text that cannot be parsed throws, which the caller's catch turns into a
            // skipped row.
            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }
    }
}
