/*
 * Cancel causes use explicit values 1, 4 and 5. Casting any other integer yields an unnamed value
 * without a label.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HealthCareServiceViewModels;

public enum RasaCancelCause
{
    [Display(Name = "عدم ارائه خدمات به بيمه شده")]
    NotReceivedService = 1,

    [Display(Name = "اشتباه کاربر در انتخاب خدمت ")]
    UserMistake = 4,

    [Display(Name = "اشتباه در ثبت پرونده ")]
    RecordMistake = 5,
}
