/*
 * A cash session with start and end amounts and dates. IsClosed marks closing, and SessionEndDate
 * is nullable for sessions that are still open.
 */
using Entities.BaseEntities;
using System;

namespace Entities.HIS
{
    public class CashSession : BaseEntity
    {
        public long SessionId { get; set; }
        public decimal StartAmount { get; set; }
        public decimal EndAmount { get; set; }
        public DateTime SessionStartDate { get; set; }
        public DateTime? SessionEndDate { get; set; }
        public bool IsClosed { get; set; }

    }
}
