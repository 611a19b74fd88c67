/*
 * Binds a provider chosen from a drop-down of SelectListItem options, plus a remember-me flag.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ViewModels.UserManager
{
    public class SendCodeViewModel
    {
        public string SelectedProvider { get; set; }
        public ICollection<SelectListItem> Providers { get; set; }
        public bool RememberMe { get; set; }

    }
}
