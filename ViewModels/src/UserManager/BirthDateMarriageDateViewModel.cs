/*
 * Groups users into two lists, one for birth dates and one for marriage dates.
 */
using System.Collections.Generic;

namespace ViewModels.UserManager
{
    public class BirthDateMarriageDateViewModel
    {

        public List<UsersViewModel> BirthDate { get; set; }
        public List<UsersViewModel> MarriageDate { get; set; }
    }
}
