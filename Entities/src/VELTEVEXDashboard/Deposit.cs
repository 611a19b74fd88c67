/*
 * One dated deposit or payment amount of a given DepositType, optionally tied to a location.
 */
using System.ComponentModel;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.VELTEVEXDashboard
{
    [Description("سپرده / دریافت و پرداخت")]
    public class Deposit : BaseEntity
    {
        public int DepositID { get; set; }
        public DepositType DepositTypes { get; set; }
        public double Amounts { get; set; }
        public DateTime DepositDate { get; set; }
        /// <summary>
        /// Nullable, so a deposit can exist without a location.
        /// </summary>
        public int? LocationID { get; set; }

        public Locations Locations { get; set; }


    }
}
