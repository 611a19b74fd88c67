/*
 * Lists what the IMemoryCache currently holds by reading private MemoryCache members through
 * reflection. Each action first reads the private _coherentState field and then its collection of
 * string-keyed entries. Index1 returns the keys as strings, Index returns the entry objects via
 * GetKeysAsICacheEntries, and Index_old takes a null-tolerant path. Because these member names are
 * not public API, the results depend on the runtime's internal MemoryCache layout.
 */
using Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Service.Contracts;
using System.Collections;
using System.Reflection;
namespace WebAppHis.Areas.Admin.Controllers
{
    [Area("Admin")]
    public class AdminsController : BaseAdminController
    {
        private readonly IMemoryCache _cache;

        public AdminsController(IApplicationUserManager userManager, PortalDbContext context, IMemoryCache cache) : base(userManager, context)
        {
            _cache = cache;
        }
        public IActionResult Index1()
        {


            // شناسایی فیلد داخلی کش مموری
            FieldInfo field = typeof(MemoryCache).GetField("_coherentState", BindingFlags.NonPublic | BindingFlags.Instance)!;
            // If the field is absent, field is null and this call throws NullReferenceException;
            // the ! operators only silence the compiler and add no runtime check.
            var coherentState = field.GetValue(_cache)!;

            // شناسایی پراکسی داخلی برای دسترسی به کلید کش
            // (.NET 10 keeps the entries of string keys in the dictionary _stringEntries.)
            FieldInfo prop = coherentState.GetType().GetField("_stringEntries", BindingFlags.NonPublic | BindingFlags.Instance)!;
            ICollection entriesCollection = prop.GetValue(coherentState) as ICollection;

            var keys = new List<string>();
            if (entriesCollection != null)
            {
                // Each item is a key/value pair of the entries dictionary, so its Key property
                // gives the cache key, which ToString turns into the listed text.
                foreach (var item in entriesCollection)
                {
                    PropertyInfo keyProperty = item.GetType().GetProperty("Key")!;
                    object keyValue = keyProperty.GetValue(item)!;
                    keys.Add(keyValue.ToString()!);
                }
            }
            return Json(keys);
        }

        public IActionResult Index()
        {
            return Json(GetKeysAsICacheEntries(_cache));
        }

        /// <summary>
        /// These members are resolved once when the class is first used, so every request reuses
        /// the same FieldInfo instead of repeating the lookup.
        /// </summary>
        private static readonly FieldInfo cacheEntriesStateDefinition =
            typeof(MemoryCache).GetField("_coherentState", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The lookup uses the field's declared type, and the null-conditional operator leaves this
        /// null rather than throwing when _coherentState is not found.
        /// </summary>
        private static readonly FieldInfo? cacheEntriesCollectionDefinition =
            cacheEntriesStateDefinition?.FieldType.GetField(
                "_stringEntries",
                BindingFlags.Instance | BindingFlags.NonPublic);

        public static IEnumerable<ICacheEntry> GetKeysAsICacheEntries(IMemoryCache cache)
        {
            // Returns null rather than an empty sequence when either member is missing, so Index
            // then serializes a JSON null.
            if (cacheEntriesStateDefinition == null || cacheEntriesCollectionDefinition == null)
            {
                // _coherentState or _stringEntries (the entries of string keys) was not found
                return null;
            }

            var coherentState = cacheEntriesStateDefinition.GetValue(cache);
            var entriesCollection = cacheEntriesCollectionDefinition.GetValue(coherentState);
            if (entriesCollection == null)
            {
                return null;
            }

            var cacheItems = new List<ICacheEntry>();
            foreach (var cacheItemValue in (IEnumerable)entriesCollection)
            {
                // Each item is a key/value pair whose Value is the entry object; the cast throws
                // InvalidCastException if that object does not implement ICacheEntry.
                ICacheEntry cacheItem = (ICacheEntry)cacheItemValue.GetType().GetProperty("Value").GetValue(cacheItemValue, null);
                cacheItems.Add(cacheItem);
            }

            return cacheItems;
        }
        public IActionResult Index_old()
        {
            // شناسایی فیلد داخلی کش مموری                                                  
            FieldInfo field = typeof(MemoryCache).GetField("_coherentState", BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo? prop = field?.FieldType.GetProperty("EntriesCollection", BindingFlags.NonPublic | BindingFlags.Instance);
            // Null-conditional calls at each step mean that a missing field or property, or a
            // value that is not an ICollection, ends with an empty key list instead of an
            // exception.
            ICollection? entriesCollection = prop?.GetValue(_cache) as ICollection;

            var keys = new List<string>();
            if (entriesCollection != null)
            {
                foreach (var item in entriesCollection)
                {
                    PropertyInfo? keyProperty = item.GetType().GetProperty("Key");
                    object? keyValue = keyProperty?.GetValue(item);
                    keys?.Add(keyValue?.ToString());
                }
            }
            return Json(keys);
        }
    }
}
