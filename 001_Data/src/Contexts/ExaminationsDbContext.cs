using Microsoft.EntityFrameworkCore;
using ViewModels.QuanoriaViews;

namespace Data.Contexts;

/// <summary>
/// Only the two view sets are mapped. Their shape comes from conventions on the view types.
/// </summary>
public class ExaminationsDbContext(DbContextOptions<ExaminationsDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
    }
    public virtual DbSet<ExamServiceView> ExamServiceView { get; set; }
    public virtual DbSet<ExamDrugView> ExamDrugView { get; set; }
}
