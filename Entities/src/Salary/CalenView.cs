/*
 * Subclass of CALEN with an empty constructor and no members of its own.
 */
using PublicTools;

namespace Entities.Salary
{
    public class CalenView:CALEN
    {
        #region Constructor
        public CalenView()
        {
            
        }

        #endregion
    }
}
