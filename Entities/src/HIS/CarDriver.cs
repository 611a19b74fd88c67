/*
 * Join row that assigns a user as driver of a car; a car can have several such rows.
 */
using Entities.BaseEntities;
using Entities.IdentityEntities;
using System.ComponentModel;

namespace Entities.HIS
{
    /// <summary>
    /// تعریف راننده
    /// </summary>
    [Description(" تعریف راننده")]
    public class CarDriver : BaseEntity
    {
        public int Id { get; set; }
        public int CarId { get; set; }
        public Car Car { get; set; }

        /// <summary>
        /// UserId is nullable, so a row can be saved before a driver is chosen.
        /// </summary>
        public string? UserId { get; set; }
        public User User { get; set; }

    }
}
