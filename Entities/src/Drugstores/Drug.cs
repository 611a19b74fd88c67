/*
 * Drug store enums for document status, document type (entry and exit documents, in and out
 * transfer bills), dosage form and the status of a request line. Members are identified by their
 * integer values, so renumbering changes the meaning of any value already stored or sent as JSON.
 * Labels come from Display and, for DrugForm, also from Description.
 */
using Entities.BaseEntities;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Entities.Drugstores;
[Description("")]
public enum DrugDocStatusType
{
    [Display(Name = "ثبت اولیه")]
    Initial = 0,
    [Display(Name = "ثبت نهایی")]
    Final = 1,
    [Display(Name = "بسته شده")]
    Closed = 2,
    [Display(Name = "حذف شده")]
    Deleted = 10,
}

public enum DrugDocType
{
    [Display(Name = "سند ورودی")]
    InDoc = 0,
    [Display(Name = "سند خروجی")]
    OutDoc = 1,
    [Display(Name = "حواله ورودی")]
    BillIn = 2,
    [Display(Name = "حواله خروجی")]
    BillOut = 3,
}

/// <summary>
/// Each member carries two labels: Display holds an English token with underscores and Description
/// the Persian name. The enum's own Description gives the group title, and UnDefine = 0 is what an
/// unset form reads as.
/// </summary>
[Description("اشکال دارویی")]
public enum DrugForm
{
    [Display(Name = "-")]
    [Description("-")]
    UnDefine = 0,
    [Display(Name = "Tablet_Oral")]
    [Description("قرص خوراکی")]
    TabletOral = 1,
    [Display(Name = "Tablet_Chewable")]
    [Description("قرص جویدنی")]
    TabletChewable = 2,
    [Display(Name = "Tablet_Sublingual")]
    [Description("قرص زیرزبانی")]
    TabletSublingual = 3,
    [Display(Name = "Tablet_Effervecent")]
    [Description("قرص جوشان")]
    TabletEffervecent = 4,
    [Display(Name = "Tablet_Vaginal")]
    [Description("قرص واژينال")]
    TabletVaginal = 5,
    [Display(Name = "Suppository")]
    [Description("شیاف")]
    Suppository = 6,
    [Display(Name = "Ointment")]
    [Description("پماد")]
    Ointment = 7,
    [Display(Name = "Cream")]
    [Description("کرم")]
    Cream = 8,
    [Display(Name = "Gel")]
    [Description("ژل")]
    Gel = 9,
    [Display(Name = "Paste")]
    [Description("خمیر")]
    Paste = 10,
    [Display(Name = "Syrup")]
    [Description("شربت")]
    Syrup = 11,
    [Display(Name = "Elixir")]
    [Description("اکسیر")]
    Elixir = 12,
    [Display(Name = "Lotion")]
    [Description("لوسیون")]
    Lotion = 13,
    [Display(Name = "Extract")]
    [Description("عصاره")]
    Extract = 14,
    [Display(Name = "Suspension")]
    [Description("سوسپانسیون")]
    Suspension = 15,
    [Display(Name = "Emolsion")]
    [Description("امولسیون")]
    Emolsion = 16,
    [Display(Name = "Ophtalamic_Drop")]
    [Description("قطره چشمی")]
    DropOphtalamic = 17,
    [Display(Name = "Ear_Drop")]
    [Description("قطره گوش")]
    DropEar = 18,
    [Display(Name = "Nasal_Drop")]
    [Description("قطره بینی")]
    DropNasal = 19,
    [Display(Name = "Oral_Drop")]
    [Description("قطره خوراکی")]
    DropOral = 20,
    [Display(Name = "Sachet")]
    [Description("ساشه")]
    Sachet = 21,
    [Display(Name = "Enema")]
    [Description("انما")]
    Enema = 22,
    [Display(Name = "Spray_Oral")]
    [Description("اسپری دهانی")]
    SprayOral = 23,
    [Display(Name = "Spray_Nasa")]
    [Description("اسپری بینی")]
    SprayNasa = 24,
    [Display(Name = "Capsule")]
    [Description("کپسول")]
    Capsule = 25,
}

/// <summary>
/// Values are 1, 2, 4 and 5, with 3 unused and no zero member, so default(DetailStatusType) and a
/// cast from 3 both give unnamed values.
/// </summary>
public enum DetailStatusType
{
    [Display(Name = "درخواست شده")]
    Requested = 1,
    [Display(Name = "رد شده")]
    Rejected = 2,
    [Display(Name = "اضافه شده توسط داروخانه")]
    Add = 4,
    [Display(Name = "تایید شده")]
    Approved = 5,
}
