/*
 * Declares PatientView as an empty internal class, visible only inside this assembly.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Entities.Billboards
{
    class PatientView
    {
    }
}
