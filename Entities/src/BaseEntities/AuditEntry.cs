/*
 * Collects one tracked entity change and turns it into an Audit row. The key, old-value and
 * new-value dictionaries, the changed column lists, and the user, table and location data are
 * filled in first. ToAudit then serializes them to JSON and builds readable change text from the
 * pairs that differ. When the database assigns keys only during the save, SetSavedKeys must be
 * called afterwards with the row ToAudit returned, so that the key fields are replaced with the
 * saved values.
 */
using System;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Common.Utilities;
using System.Text.Json;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

namespace Entities.BaseEntities
{
    public class AuditEntry
    {
        /// <summary>
        /// Keeps the EF Core entry so that SetSavedKeys can read its current key values and ToAudit
        /// can look up Display names on the entity's type.
        /// </summary>
        public AuditEntry(EntityEntry entry)
        {
            Entry = entry;
        }

        public EntityEntry Entry { get; }
        public string? UserId { get; set; }
        public string? UserName { get; set; }
        public string? TableName { get; set; }
        public string? PersianTableName { get; set; }

        /// <summary>
        /// These maps go from property name to value. ToAudit compares OldValues with NewValues key
        /// by key to find what changed.
        /// </summary>
        public Dictionary<string, object> KeyValues { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> OldValues { get; } = new Dictionary<string, object>();
        public Dictionary<string, object> NewValues { get; } = new Dictionary<string, object>();
        public AuditType AuditType { get; set; }
        public List<string> ChangedColumns { get; } = new List<string>();
        public List<string> PChangedColumns { get; } = new List<string>();
        public int ParentLocationId { get; set; }
        public int LocationId { get; set; }
        public string? ActionName { get; set; }

        public Audit ToAudit()
        {
            var audit = new Audit();
            audit.UserId = UserId;
            audit.UserName = UserName;
            audit.Type = AuditType.ToString();
            audit.TableName = TableName;
            audit.PersianTableName = PersianTableName;
            audit.DateTime = DateTime.Now;
            // The keys are serialized even when there are none, which gives "{}" rather than null,
            // unlike the value and column fields below.
            audit.PrimaryKey = JsonSerializer.Serialize(KeyValues);
            audit.OldValues = OldValues.Count == 0 ? null : JsonSerializer.Serialize(OldValues);
            audit.NewValues = NewValues.Count == 0 ? null : JsonSerializer.Serialize(NewValues);
            audit.AffectedColumns = ChangedColumns.Count == 0 ? null : JsonSerializer.Serialize(ChangedColumns);
            audit.PAffectedColumns = ChangedColumns.Count == 0 ? null : JsonSerializer.Serialize(PChangedColumns);
            audit.ParentLocationId = ParentLocationId;
            audit.LocationId = LocationId;
            audit.ActionName = ActionName;
            // Holds the first key value as text, or null when KeyValues is empty. With a composite
            // key, only that one part is kept.
            audit.IdKey = KeyValues.Values.FirstOrDefault()?.ToString();
            foreach (var newItem in NewValues)
            {
                // Dictionary keys are unique, so at most one old value matches each new one, and
                // the pair is kept only when the values differ. Equals treats two nulls as equal,
                // so null to null is skipped.
                foreach (var item in OldValues.Where(w => w.Key == newItem.Key && !Equals(w.Value, newItem.Value)))
                {
                    // Appending to the null CommitValue starts from empty. For example, old Name
                    // "A" and new Name "B" give " Name : A -> B;\n". For DeleteBy, a fixed Persian
                    // note replaces the ";\n" ending.
                    audit.CommitValue += " " + item.Key + " : " + item.Value + " -> " + (newItem.Value ?? "") + (item.Key == "DeleteBy" ? "تغییر در جداول مرتبط " : ";\n");
                    // The label is the entity property's Display name, or the property name when it
                    // has none.
                    audit.PCommitValue += " " + (Entry.Entity.GetType().GetProperty(item.Key)?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? item.Key) + " : " + item.Value + " -> " + newItem.Value + "; \n";
                }
            }
            // When no pair differs, as for an insert whose OldValues is empty, a fixed Persian
            // message takes the place of the change text.
            if (audit.CommitValue.IsNullOrEmpty()) audit.CommitValue = "درج رکورد جدید در جدول مرتبط";
            return audit;
        }

        /// <summary>
        /// After the save, writes the keys that the database gave the entity into its audit row,
        /// which was built before them.
        /// </summary>
        public void SetSavedKeys(Audit audit)
        {
            // Reads CurrentValue of each primary-key property, which after the save holds the
            // value the database gave. It overwrites whatever KeyValues held before the save.
            foreach (var key in Entry.Properties.Where(p => p.Metadata.IsPrimaryKey()))
                KeyValues[key.Metadata.Name] = key.CurrentValue;
            // ToAudit rebuilds a whole row, but only the two key fields are copied. The stored row
            // therefore keeps its original time and change text.
            var saved = ToAudit();
            audit.PrimaryKey = saved.PrimaryKey;
            audit.IdKey = saved.IdKey;
        }

    }
}
