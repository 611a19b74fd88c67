/*
 * Models an asset document header: its number and date, a type and kind, totals of in and out
 * prices, an optional shop, a required location, and the issuing user. The detail lines belong to
 * the document and point back to it through their own document id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;
using Entities.IdentityEntities;
using Entities.LocationsEntities;

namespace Entities.AssetsEntities
{
    public class AssetsDocuments : BaseEntity
    {
        public long AssetsDocumentsID { get; set; }
        public string DocNo { get; set; }
        public DateTime DocDate { get; set; }
        public AssetsDocumentType AssetsDocumentType { get; set; }
        public AssetsDocumentKind AssetsDocumentKind { get; set; }
        public decimal TotalInPrice { get; set; }
        public decimal TotalOutPrice { get; set; }
        /// <summary>
        /// ShopID is nullable, so a document can exist with no shop, while LocationID must always
        /// hold a value.
        /// </summary>
        public int? ShopID { get; set; }
        public Shops Shops { get; set; }
        public int LocationID { get; set; }
        public Locations Locations { get; set; }
        public string UserID { get; set; }
        public User User { get; set; }
        public ICollection<AssetsDocumentsDetails> AssetsDocumentsDetails { get; set; }

    }
}
