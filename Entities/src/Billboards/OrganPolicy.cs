/*
 * An OrganPolicy is a title with an int Id plus the shared base columns.
 */
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;

namespace Entities.Billboards
{
    public class OrganPolicy: MedicalBaseEntities<int>
    {
        public string Title { get; set; }
    }
}
