/*
 * Data type of a service result, which decides the input offered: free text, integer, decimal,
 * yes/no or a drop-down choice, numbered 0–4.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.HIS
{
    public enum ServiceResultType
    {
        [Display(Name = "متنی")]
        Text = 0,
        [Display(Name = "عدد صحیح")]
        Int = 1,
        [Display(Name = "اعشاری")]
        Double = 2,
        [Display(Name = "بله / خیر")]
        Bool = 3,
        [Display(Name = "انتخابی")]
        DropDown = 4,
    }
}
