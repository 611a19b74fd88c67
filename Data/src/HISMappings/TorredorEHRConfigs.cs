/*
 * Registers the TorredorEHR entity configurations on a ModelBuilder in one extension call made
 * during model creation: the organization type mapping and the two Maxa coding mappings.
 */
using Data.TorredorEHRMappings;
using Entities.TorredorEHRs;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.HISMappings;

public static class TorredorEHRConfigs
{
    public static void ApplyTorredorEHRConfigs(this ModelBuilder modelBuilder)
    {

        modelBuilder.ApplyConfiguration(new ApplyOrganizationTypeMapping());
        modelBuilder.ApplyConfiguration(new ApplyMaxaCodingMapping());
        modelBuilder.ApplyConfiguration(new ApplyMaxaCodingDetailMapping());
    }
}
