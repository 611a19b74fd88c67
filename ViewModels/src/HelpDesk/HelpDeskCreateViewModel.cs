/*
 * Form model for creating and showing a help-desk request that one ward (the demander) sends to
 * another (the recepter). It extends CommonViewmodel and overrides Title and Description to make
 * them Required. The parameterless constructor serves model binding, and the second attaches the
 * request's list of refers. Ward IDs are the bound inputs, while the ward name strings are for
 * display. The status and priority enums each have a separate int Value property.
 */
using Common;
using Entities.HelpDesk;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.HelpDesk
{
    public class HelpDeskCreateViewModel : ViewModels.CommonViewModels.CommonViewmodel
    {

        /// <summary>
        /// Model binding needs this constructor; it leaves RefersVM null, so views must handle a
        /// missing list.
        /// </summary>
        public HelpDeskCreateViewModel()
        {

        }
        /// <summary>
        /// Keeps the caller's list reference itself, so later changes to that list are visible
        /// through RefersVM.
        /// </summary>
        public HelpDeskCreateViewModel(List<RequestWardRefersViewModel> refersVM)
        {
            this.RefersVM = refersVM;
        }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        [Display(Name = "شناسه")]
        public int RequestWardID { get; set; }

        /// <summary>
        /// Overriding lets this model attach Required and a label to a member declared in
        /// CommonViewmodel.
        /// </summary>
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        [Display(Name = "عنوان :")]
        public override string Title { get; set; }

        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        [Display(Name = "توضیحات :")]
        public override string Description { get; set; }

        /// <summary>
        /// Both ward IDs are the values posted back; DemanderWard and RecepterWard below only carry
        /// the matching names for display.
        /// </summary>
        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        [Display(Name = "درخواست کننده :")]
        public int DemanderWardID { get; set; }

        [Required(ErrorMessage = "وارد کردن {0} اجباری است")]
        [Display(Name = "از قسمت :")]
        public int RecepterWardID { get; set; }

        [Display(Name = "درخواست کننده :")]
        public string DemanderWard { get; set; }

        [Display(Name = "انجام دهنده :")]
        public string RecepterWard { get; set; }

        public string ReferRequestWard { get; set; }


        [Display(Name = "وضعیت :")]
        public RequestStatusType RequestStatusType { get; set; }

        /// <summary>
        /// Set separately from RequestStatusType; nothing here keeps the int and the enum in step,
        /// and the same holds for the priority pair.
        /// </summary>
        public int RequestStatusTypeValue { get; set; }

        [Display(Name = "اولویت :")]
        public RequestPriorityType RequestPriorityType { get; set; }
        public int RequestPriorityTypeValue { get; set; }

        /// <summary>
        /// An int, so leading zeros in an entered room or extension number are lost.
        /// </summary>
        [Display(Name = "شماره اتاق یا تلفن داخلی :")]
        [Required(ErrorMessage = "شماره داخلی جهت تماس با شما و یا شماره اتاق مورد نظر را وارد فرمایید")]
        public int PartNo { get; set; }

        public List<RequestWardRefersViewModel> RefersVM { get; set; }
        public string RoleName { get; set; }


        [Display(Name = " آماده تحویل - کار انجام شده است.")]
        public bool IsComplete { get; set; }

        [Display(Name = "زمان مشاهده :")]

        public DateTime? VisitDate { get; set; }
        public bool IsReferd { get; set; }
    }
}
