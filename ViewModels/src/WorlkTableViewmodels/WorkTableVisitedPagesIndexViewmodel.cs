/*
 * A row for a visited-pages list, extending CommonViewmodel. The form name and URL have Display
 * labels; the area, controller and action names have none.
 */
using System.ComponentModel.DataAnnotations;

namespace ViewModels.WorlkTableViewmodels
{
    public class WorkTableVisitedPagesIndexViewmodel : CommonViewModels.CommonViewmodel
	{
		[Display(Name = "نام فرم")]
		public string Name { get; set; }
		[Display(Name = "مسیر")]
		public string UrlAddress { get; set; }
		public string ControllerName { get; set; }

		public string AreaName { get; set; }
		public string ActionName { get; set; }
	}
}
