/*
 * Internal class with no members except an empty parameterless constructor.
 */
namespace Entities.HIS
{
    internal class PhysicianOrderSheet
    {
        public PhysicianOrderSheet()
        {

        }
    }
}
