/*
 * Holds one user's id and full name with the master service sub-categories tied to them, both as a
 * single string and as a collection.
 */
using Entities.HIS;
using ViewModels.ReportRequiermentsViewModels;
using System.Collections.Generic;

namespace ViewModels.Location
{
    public class ProviderFieldServiceUsersViewModel
    {
        public string UserID { get; set; }
        public string FullName { get; set; }

        public string SubCategories { get; set; }

        public ICollection<MasterServiceSubCategory> MasterServiceSubCategories { get; set; }


    }
}
