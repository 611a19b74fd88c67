/*
 * Numbers reception points in ranges: 0 to 2 for a ward, its rooms and its beds; 10 to 20 for
 * clinic-style points; 40 to 101 for treatment and support units such as physiotherapy, cash and
 * operating room; 200 and 300 for laboratory and radiology; 401 to 420 for drug stores; and 500 to
 * 520 for desks and management.
 */
using System.ComponentModel.DataAnnotations;

namespace Entities.LocationsEntities;

public enum LocationReceptionType
{
    /// <summary>
    /// X, at -1 and labelled 0-0, is the only negative value, which keeps it apart from the 0
    /// default, Ward.
    /// </summary>
    [Display(Name = "0-0")] X = -1,
    [Display(Name = "بخش بستری")] Ward = 0,
    [Display(Name = "اتاق بخش")] Room = 1,
    [Display(Name = "تخت بخش")] Bed = 2,
    [Display(Name = "درمانگاه")] Clinic = 10,
    [Display(Name = "لیزر")] Laser = 11,
    [Display(Name = "توانبخشی روزانه")] Rehabilitationِaily = 12,
    [Display(Name = "مطب")] Matab = 13,
    [Display(Name = "مطب هلال ")] Quanoria = 14,
    [Display(Name = "زیبایی")] Beauty = 20,

    [Display(Name = "فیزیوتراپی")]
    Physiotherapy = 40,
    [Display(Name = "اورتز - پروتز")] Ortez = 50,
    [Display(Name = "سهمیه جانبازان")] Quota = 51,
    [Display(Name = "امداد آمبولانس")] Ambulance = 60,
    [Display(Name = "درمان در منزل")] HomeTreatment = 70,
    [Display(Name = "دندانپزشکی")] Dental = 80,
    [Display(Name = "صندوق")] Cash = 90,
    [Display(Name = "آنژیوگرافی")] Angio = 100,
    [Display(Name = "اتاق عمل")] OpRoom = 101,
    [Display(Name = "آزمایشگاه")] Laboratory = 200,
    [Display(Name = "رادیولوژی")] Radiology = 300,

    [Display(Name = "داروخانه بخش")]
    DrugstoreWard = 401,

    [Display(Name = "داروخانه اتاق عمل")]
    DrugstoreOp = 402,

    [Display(Name = "استوک بخش")]
    DrugWardStock = 410,

    [Display(Name = "انبار دارویی")]
    DrugWarehouse = 420,

    [Display(Name = "پیشخوان عمومی")]
    GeneralDesk = 500,

    [Display(Name = "پذیرش خدمات")]
    ServicesReception = 510,

    [Display(Name = "مدیریت")]
    Manager = 520
}
