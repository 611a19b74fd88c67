/*
 * Tree node with an id, a title and child nodes held in subs.
 */
using System.Collections.Generic;

namespace ViewModels.ReportRequiermentsViewModels
{
    public class Select2ViewModel
    {
        public int id { get; set; }

        public string title { get; set; }

        public List<Select2ViewModel> subs { get; set; }

        public Select2ViewModel()
        {
            // Starts with an empty list, so children can be added without a null check.
            this.subs = new List<Select2ViewModel>();
        }
    }
}
