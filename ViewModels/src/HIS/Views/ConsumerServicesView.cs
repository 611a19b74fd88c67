/*
 * Flat row listing a service with its quantity, doctor, counter and location, and its group and
 * sub-category ids.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace ViewModels.HIS.Views
{
    public class ConsumerServicesView
    {

        public long MasterServiceId { get; set; }
        public string Name { get; set; }
        public string ServiceName { get; set; }
        public string PersianName { get; set; }
        public int DoctorID { get; set; }

        /// <summary>
        /// EF Core maps Qty as decimal(18,2): up to 16 digits before the point and 2 after, so 2.5
        /// fits.
        /// </summary>
        [Precision(18, 2)]
        public decimal Qty { get; set; }
        public int CounterId { get; set; }
        public bool IsDrug { get; set; }
        public int LocationID { get; set; }
        public string DisplayServiceName { get; set; }
        public int GroupCategoryId { get; set; }
        public int SubCategoryId { get; set; }
    }
}
