/*
 * Holds one line of an asset document: a quantity of one goods item, with in and out prices and
 * optional manufacture and expiration dates. AssetsDocumentID and AssetsDocuments link the line to
 * its header, and GoodsID and Goods link it to the item.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Entities.BaseEntities;

namespace Entities.AssetsEntities
{
    public class AssetsDocumentsDetails : BaseEntity
    {
        public long DetailID { get; set; }
        public decimal Qty { get; set; }
        public decimal InPrice { get; set; }
        public decimal OutPrice { get; set; }
        public DateTime? ManufactureDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public int GoodsID { get; set; }
        public Goods Goods { get; set; }
        public long AssetsDocumentID { get; set; }
        public AssetsDocuments AssetsDocuments { get; set; }
    }
}
