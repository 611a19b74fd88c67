/*
 * Binds selection forms that assign reports or locations to a role, a user or a doctor view. Each
 * class pairs the selected ids, carried as one string or an int array, with the TreeViewmodel<int>
 * tree offered for choosing them and, where present, the role or user they apply to.
 */
using Entities.IdentityEntities;
using System.Collections.Generic;
using ViewModels.ReportRequiermentsViewModels;

namespace ViewModels.Location
{
    public class ReportAccessRolesViewModel
    {
        public string ReportIds { get; set; }
        public List<TreeViewmodel<int>> Reports { get; set; }
        
        public string RoleId { get; set; }
        public Role Role { get; set; }
    }

    public class LocationRolesViewModel
    {
        public string LocationIDs { get; set; }
        public List<TreeViewmodel<int>> Locations { get; set; } 

        public string RoleID { get; set; }
        public Role Role { get; set; }
    }

    public class LocationUsersViewModel
    {
        public string LocationIDs { get; set; }
        public List<TreeViewmodel<int>> Locations { get; set; }

        public string UserID { get; set; }
        public User Users { get; set; }
    }
    public class LocationsDoctorsViewModel
    {
        /// <summary>
        /// Stores both arguments as given, with no copy or null check, so the caller's array and
        /// list are shared with this object.
        /// </summary>
        public LocationsDoctorsViewModel(List<TreeViewmodel<int>> locationsTree, int[] locationIds)
        {
            LocationIds = locationIds;
            LocationsTree = locationsTree;
        }

        public List<TreeViewmodel<int>> LocationsTree { get; set; }
        public int[] LocationIds { get; set; }
    }


    public class ProviderLocationsUsersViewModel
    {
        public string LocationIDs { get; set; }
        public List<TreeViewmodel<int>> Locations { get; set; }

        public string UserID { get; set; }
        public User Users { get; set; }
    }
}
