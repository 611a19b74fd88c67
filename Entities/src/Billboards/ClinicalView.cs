/*
 * Declares ClinicalView as an empty internal class, visible only inside this assembly.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.HIS;

namespace Entities.Billboards
{
    class ClinicalView
    {
    }
}
