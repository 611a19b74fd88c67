using Microsoft.EntityFrameworkCore;
using ViewModels.VELTEVEX;

namespace Data;

/// <summary>
/// The stock and sales server (Rahkaran): only the rows its procedures answer are mapped.
/// </summary>
public class RahkaranDbContext(DbContextOptions<RahkaranDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        builder.Entity<VeltevexInVoice>(v => { v.HasNoKey(); v.ToView(null); });
    }
}
