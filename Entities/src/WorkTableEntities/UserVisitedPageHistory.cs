using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;
using Entities.IdentityEntities;

namespace Entities.WorkTableEntities
{
    /// <summary>
    /// A page a user opened, shown again on the user's home page.
    /// </summary>
    public class UserVisitedPageHistory : BaseEntity
    {
        public int Id { get; set; }

        public string UserId { get; set; }
        public User User { get; set; }

        [Display(Name = "نام فرم")]
        public string Name { get; set; }
        public string AreaName { get; set; }
        public string ControllerName { get; set; }
        public string ActionName { get; set; }
    }
}
