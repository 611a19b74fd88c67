/*
 * A flat, display-ready row for one prescription line: the date, dosage and drug form travel as
 * text, so this row is shown rather than computed on.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HIS;

public class PrescriptionDetailViewmodel
{
    public long Id { get; set; }

    public long PrescriptionId { get; set; }

    [Display(Name = "نام خدمت")]
    public string ServiceName { get; set; }

    [Display(Name = "شکل دارو")]
    public string PersianName { get; set; }

    [Display(Name = "تعداد")]
    public decimal Qty { get; set; }

    /// <summary>
    /// Held as preformatted text, so no date parsing or conversion happens on this type.
    /// </summary>
    [Display(Name = "زمان درخواست")]
    public string PersianServiceDate { get; set; }

    [Display(Name = "مقدار مصرف")]
    public string DrugDosageTypeName { get; set; }
    [Display(Name = "دستور")]
    public string DrugOrder { get; set; }
}
