/*
 * Exposes two database views as keyless query sets in their own EF context, which is built from
 * options typed to this context.
 */
using Microsoft.EntityFrameworkCore;
using ViewModels.QuanoriaViews;

namespace Data.Contexts;

public class ExaminationsDbContext(DbContextOptions<ExaminationsDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        // Keyless entities are not change-tracked, so SaveChanges cannot insert or update these
        // sets and they serve queries only.
        builder.Entity<ExamServiceView>(v => { v.HasNoKey(); v.ToView("ExamServiceView"); });
        builder.Entity<ExamDrugView>(v => { v.HasNoKey(); v.ToView("ExamDrugView"); });
    }
    public virtual DbSet<ExamServiceView> ExamServiceView { get; set; }
    public virtual DbSet<ExamDrugView> ExamDrugView { get; set; }
}
