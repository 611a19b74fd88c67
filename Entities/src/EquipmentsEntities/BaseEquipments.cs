/*
 * Holds the fields that equipment shares, as a plain class not derived from BaseEntity. These are
 * the codes, serial and model; optional buy, install and guarantee dates; a usage type; and the
 * two user ids UserBaileeID and UserTelerID, which have Persian display names. Two location lists
 * hold parent locations and sub-locations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Entities.BaseEntities;
using Entities.LocationsEntities;

namespace Entities.EquipmentsEntities
{
    public class BaseEquipments
    {

        public string? CodeNo { get; set; }
        public string? SerialNo { get; set; }
        public string? Model { get; set; }
        public DateTime? BuyDate { get; set; }
        public DateTime? InstallDate { get; set; }
        public DateTime? GuaranteeDate { get; set; }
        public ComputersUsageType ComputersUsageTypes { get; set; }
        [Display(Name = "تحویل گیرنده")]
        public int UserBaileeID { get; set; }
        [Display(Name = "تحویل دهنده")]
        public int UserTelerID { get; set; }

        public List<Locations>? ParenetLocation { get; set; }
        public List<Locations>? SubLocations { get; set; }

    }
}
