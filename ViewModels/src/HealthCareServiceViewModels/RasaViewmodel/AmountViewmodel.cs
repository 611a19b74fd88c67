/*
 * Models an insurer's amount reply as a three-level tree. AmountViewmodel holds the totals for the
 * whole claim and a list of ServiceGroup. Each ServiceGroup holds its own totals and a list of
 * ServiceItem. Each ServiceItem holds tariff, quantity and share amounts for one service. All
 * amounts are long values that are only stored. Nothing here computes them or checks that a
 * group's totals equal the sum of its items, so whoever fills the tree keeps those figures
 * consistent.
 */
using Entities.HIS;
using Entities.Person;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ViewModels.CommonViewModels;
using ViewModels.HIS;

namespace ViewModels.HealthCareServiceViewmodels.RasaViewmodel
{
    /// <summary>
    /// Totals for one whole claim. ServiceGroups has no initializer, so it is null until assigned.
    /// ErrorMessage travels in the same object as the amounts.
    /// </summary>
    public class AmountViewmodel
    {
        public long TotalAmount { get; set; }
        public long CoveredAmount { get; set; }
        public long FirstCoverAmount { get; set; }
        public long FranchiseAmount { get; set; }
        public long InsuredAmount { get; set; }
        /// <summary>
        /// Named NonInsuredExpense and FirstCoverAmount here and in ServiceItem, but
        /// NoneInsuredExpense and FirstCoveredAmount in ServiceGroup. Code that maps between levels
        /// or binds by name must use each class's own spelling.
        /// </summary>
        public long NonInsuredExpense { get; set; }
        public long ExtraCoverageCeiling { get; set; }
        public long CeilingRemainedAmount { get; set; }
        public string ContractNumber { get; set; }
        public string ErrorMessage { get; set; }
        public List<ServiceGroup> ServiceGroups { get; set; }
    }
    /// <summary>
    /// Totals for one group of services, stored in private fields behind plain get and set
    /// properties with no checks.
    /// </summary>
    public class ServiceGroup
    {
        private string serviceGroupCode;
        private long totalAmount;
        private long noneInsuredExpense;
        private long firstCoveredAmount;
        private long coveredAmount;
        private long insuredAmount;
        private long franchiseAmount;
        /// <summary>
        /// Neither constructor sets extraCoverageCeiling. It stays 0 until ExtraCoverageCeiling is
        /// assigned.
        /// </summary>
        private long extraCoverageCeiling;
        /// <summary>
        /// This public field and the ServiceItems property read and write the same list, so adding
        /// through either one is seen by the other.
        /// </summary>
        public List<ServiceItem> serviceItems;
        /// <summary>
        /// Copies seven values straight into the fields with no checks. A negative or zero amount
        /// is kept as given. The order of the six long parameters must be matched exactly, because
        /// the compiler cannot catch two amounts swapped.
        /// </summary>
        public ServiceGroup(string serviceGroupCode, long totalAmount, long noneInsuredExpense, long firstCoveredAmount, long coveredAmount, long insuredAmount, long franchiseAmount)
             
        {
            this.serviceGroupCode = serviceGroupCode;
            this.totalAmount = totalAmount;
            this.noneInsuredExpense = noneInsuredExpense;
            this.firstCoveredAmount = firstCoveredAmount;
            this.coveredAmount = coveredAmount;
            this.insuredAmount = insuredAmount;
            this.franchiseAmount = franchiseAmount;
            // Both constructors create an empty list, so a new group can take items without a null
            // check.
            serviceItems = new List<ServiceItem>();
        }
        /// <summary>
        /// Leaves every amount at 0 and the code null, but still creates the empty item list.
        /// </summary>
        public ServiceGroup()
        {
           
            serviceItems = new List<ServiceItem>();
        }

        public string ServiceGroupCode
        {
            get
            {
                return serviceGroupCode;
            }
            set
            {
                serviceGroupCode = value;
            }
        }

        public long TotalAmount
        {
            get
            {
                return totalAmount;
            }
            set
            {
                totalAmount = value;
            }
        }

        public long NoneInsuredExpense
        {
            get
            {
                return noneInsuredExpense;
            }
            set
            {
                noneInsuredExpense = value;
            }
        }
        
        public long FirstCoveredAmount
        {
            get
            {
                return firstCoveredAmount;
            }
            set
            {
                firstCoveredAmount = value;
            }
        }
        
        public long CoveredAmount
        {
            get
            {
                return coveredAmount;
            }
            set
            {
                coveredAmount = value;
            }
        }
        
        public long InsuredAmount
        {
            get
            {
                return insuredAmount;
            }
            set
            {
                insuredAmount = value;
            }
        }

        public long FranchiseAmount
        {
            get
            {
                return franchiseAmount;
            }
            set
            {
                franchiseAmount = value;
            }
        }
        public long ExtraCoverageCeiling
        {
            get
            {
                return extraCoverageCeiling;
            }
            set
            {
                extraCoverageCeiling = value;
            }
        }

        /// <summary>
        /// The setter accepts null and replaces the list created by the constructor. After that,
        /// code that adds items through either member fails on null.
        /// </summary>
        public List<ServiceItem> ServiceItems 
        {
            get
            {
                return serviceItems;
            }
            set
            {
                serviceItems = value;
            }
        }
    }
    /// <summary>
    /// Describes one service line. There is no constructor, so every number starts at 0 and every
    /// string starts at null.
    /// </summary>
    public class ServiceItem
    {
        private string serviceItemCode;
        private string serviceItemDesc;
        /// <summary>
        /// TariffUnit, Tariff, Quantity and the three cost parts Technical, Professional and
        /// Anesthesia are stored separately. No code here multiplies or adds them into TotalAmount.
        /// </summary>
        private long tariffUnit;
        private long tariff;
        private long quantity;
        private long technical;
        private long professional;
        private long anesthesia;
        private string terminologyName;
        private long totalAmount;
        private long nonInsuredExpense;
        private long firstCoverAmount;
        private long coveredAmount;
        private long insuredAmount;
        private long franchiseAmount;
        /// <summary>
        /// QuantityDeliver is a double while Quantity is a long, so a delivered amount can be
        /// fractional (for example 2.5) even when the ordered quantity is whole.
        /// </summary>
        private double quantityDeliver;
        /// <summary>
        /// CycleUse and ConsumptionFactor are ints defaulting to 0, and nothing here reads them.
        /// </summary>
        private int cycleUse;
        private int consumptionFactor;
        public string ServiceItemCode
        {
            get
            {
                return serviceItemCode;
            }
            set
            {
                serviceItemCode = value;
            }
        }
        public string ServiceItemDesc
        {
            get
            {
                return serviceItemDesc;
            }
            set
            {
                serviceItemDesc = value;
            }
        }
        public long TariffUnit
        {
            get
            {
                return tariffUnit;
            }
            set
            {
                tariffUnit = value;
            }
        }
        public long Tariff
        {
            get
            {
                return tariff;
            }
            set
            {
                tariff = value;
            }
        }
        public long Quantity
        {
            get
            {
                return quantity;
            }
            set
            {
                quantity = value;
            }
        }

        public long Technical
        {
            get
            {
                return technical;
            }
            set
            {
                technical = value;
            }
        }
        public long Professional
        {
            get
            {
                return professional;
            }
            set
            {
                professional = value;
            }
        }
        public long Anesthesia
        {
            get
            {
                return anesthesia;
            }
            set
            {
                anesthesia = value;
            }
        }
        public string TerminologyName
        {
            get
            {
                return terminologyName;
            }
            set
            {
                terminologyName = value;
            }
        }
        public long TotalAmount
        {
            get
            {
                return totalAmount;
            }
            set
            {
                totalAmount = value;
            }
        }
        public long NonInsuredExpense
        {
            get
            {
                return nonInsuredExpense;
            }
            set
            {
                nonInsuredExpense = value;
            }
        }
        public long FirstCoverAmount
        {
            get
            {
                return firstCoverAmount;
            }
            set
            {
                firstCoverAmount = value;
            }
        }
        public long CoveredAmount
        {
            get
            {
                return coveredAmount;
            }
            set
            {
                coveredAmount = value;
            }
        }
        public long InsuredAmount
        {
            get
            {
                return insuredAmount;
            }
            set
            {
                insuredAmount = value;
            }
        }
        
        public long FranchiseAmount 
        {
            get
            {
                return franchiseAmount;
            }
            set
            {
                franchiseAmount = value;
            }
        }
        
        public double QuantityDeliver
        {
            get
            {
                return quantityDeliver;
            }
            set
            {
                quantityDeliver = value;
            }
        }
        
        public int CycleUse
        {
            get
            {
                return cycleUse;
            }
            set
            {
                cycleUse = value;
            }
        }
        
        public int ConsumptionFactor
        {
            get
            {
                return consumptionFactor;
            }
            set
            {
                consumptionFactor = value;
            }
        }
    }

}
