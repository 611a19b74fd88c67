/*
 * Records a shop by name, phone and address, tied to one location, together with the asset
 * documents that name it. Those documents link back through their nullable ShopID.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.AssetsEntities
{
    public class Shops : BaseEntity
    {
        public int ShopID { get; set; }
        public string ShopName { get; set; }
        public string PhoneNumber  { get; set; }
        public string Address  { get; set; }

        public int LocationID { get; set; }
        public Locations Locations { get; set; }

        public ICollection<AssetsDocuments> AssetsDocuments { get; set; }
    }
}
