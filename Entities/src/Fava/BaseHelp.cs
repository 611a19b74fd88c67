/*
 * Stores help text for each controller name, together with an access list string and the base
 * entity columns.
 */
using Common;
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.Fava
{
    public class BaseHelp : Entities.BaseEntities.BaseEntity
    {
        public int Id { get; set; }
        public string ContollerName { get; set; }
        public string Help { get; set; }
        public string AccessList { get; set; }
    }
}
