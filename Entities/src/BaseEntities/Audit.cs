/*
 * Holds one stored audit row, built by AuditEntry.ToAudit. It records who made the change, when,
 * and in which table. The old values, new values, affected columns and primary key are stored as
 * JSON text. The P-prefixed fields repeat the change text and columns with Persian labels, and two
 * location ids are copied from the entry.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System.Text.Json;
using Common.Utilities;

namespace Entities.BaseEntities
{
    public class Audit
    {
        public long Id { get; set; }
        public string? CommitValue { get; set; }
        public DateTime DateTime { get; set; }
        public string? UserId { get; set; }
        public string? UserName { get; set; }
        public string? Type { get; set; }
        public string? TableName { get; set; }
        public string? OldValues { get; set; }
        public string? NewValues { get; set; }
        public string? AffectedColumns { get; set; }
        public string? PrimaryKey { get; set; }
        public string? IdKey { get; set; }
        public string? ActionName { get; set; }

        public string? PCommitValue { get; set; }
        public string? PersianTableName { get; set; }
        public string? PAffectedColumns { get; set; }
        public int ParentLocationId { get; set; }
        public int LocationId { get; set; }

    }
}
