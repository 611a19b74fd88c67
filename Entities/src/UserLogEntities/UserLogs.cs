/*
 * Logs one user action by name, with a text field for the changed entities. It extends BaseEntity
 * and uses a long Id.
 */
using Entities.BaseEntities;
using System.ComponentModel.DataAnnotations;

namespace Entities.UserLogEntities
{
    public class UserLogs : BaseEntity
    {
        public long Id { get; set; }
        public string ActionName { get; set; }
        public string ChangeEntities { get; set; }
    }
}
