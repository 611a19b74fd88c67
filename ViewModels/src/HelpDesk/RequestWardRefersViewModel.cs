/*
 * Lists one referral of a help-desk request: who it went to (performer and role identifiers and
 * names) and two flags for whether it was referred and whether that referral is complete.
 */
using System.ComponentModel.DataAnnotations;
using ViewModels.CommonViewModels;

namespace ViewModels.HelpDesk
{
    public class RequestWardRefersViewModel : CommonViewmodel
    {
        [Display(Name = "ارجاع :")]
        public int ReferID { get; set; }

        [Display(Name = "انجام دهنده :")]
        public string PerformerID { get; set; }

        [Display(Name = "انجام دهنده :")]
        public string PerformerName { get; set; }

        [Display(Name = "انجام دهنده :")]
        public string RoleID { get; set; }

        [Display(Name = "قسمت انجام دهنده : ")]
        public string RoleName { get; set; }

        [Display(Name = " آماده تحویل - کار انجام شده است.")]
        public bool IsReferd { get; set; }

        /// <summary>
        /// ReferIsComplete has no display attribute and is independent of IsReferd. Nothing ties
        /// the two flags together.
        /// </summary>
        public bool ReferIsComplete { get; set; }
    }
}
