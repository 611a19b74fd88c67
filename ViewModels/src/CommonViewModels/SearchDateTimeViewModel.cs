/*
 * Holds an optional date range for searches; either bound can be null when not given.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.CommonViewModels
{
    public class SearchDateTimeViewModel
    {
        [Display(Name = "از تاریخ: ")]
        public DateTime? FromDate { get; set; }

        [Display(Name = "تا تاریخ: ")]
        public DateTime? ToDate { get; set; }
    }
}
