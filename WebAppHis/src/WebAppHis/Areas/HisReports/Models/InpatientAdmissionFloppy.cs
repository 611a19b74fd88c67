/*
 * Filter model for an inpatient admission report: a discharge date range held as strings, the
 * chosen insurer and location ids, and tree models that populate those pickers. Each JSON name
 * repeats the property name, so serialized keys do not depend on a naming policy.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ViewModels.ReportRequiermentsViewModels;


namespace WebAppHis.Areas.HisReports.Models;

public class InpatientAdmissionFloppy
{
    [Display(Name = "ترخیص از")]
    [JsonPropertyName("PersianDateOutFrom")]
    public string PersianDateOutFrom { get; set; }

    [Display(Name = "ترخیص تا")]
    [JsonPropertyName("PersianDateOutTo")]
    public string PersianDateOutTo { get; set; }

    /// <summary>
    /// Unlike LocationIds, this has no Required attribute, so it may be null.
    /// </summary>
    [Display(Name = "بیمه پایه")]
    [JsonPropertyName("InsurerIds")]
    public int[] InsurerIds { get; set; }

    [JsonPropertyName("InsurerList")]
    public TreeViewmodel<int> InsurerList { get; set; }
    
    [Display(Name = "مکان مراجعه")]
    [JsonPropertyName("LocationIds")]
    [Required(ErrorMessage = "انتخاب کردن '{0}' الزامی است")]
    public int[] LocationIds { get; set; }
    
    [JsonPropertyName("LocationsList")]
    public TreeViewmodel<int> LocationsList { get; set; }
}
