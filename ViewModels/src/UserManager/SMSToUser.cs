/*
 * Holds a target Id and a required message text of at most 200 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.UserManager
{
  public    class SMSToUser
    {
        public string Id { get; set; }

        [Display(Name = "متن پیام")]
        [Required]
        [StringLength(200,ErrorMessage = "حداکثر طول پیام 200 کاراکتر میباشد")]
        public string Massage { get; set; }
    }
}
