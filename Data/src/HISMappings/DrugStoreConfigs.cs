/*
 * Gathers the drugstore entity configurations into one ModelBuilder extension method, so a context
 * can register them all with a single call while its model is being built.
 */
using Entities.Drugstores;
using Microsoft.EntityFrameworkCore;

namespace Data.HISMappings
{
    public static class DrugStoreConfigs
    {
        /// <summary>
        /// Each ApplyConfiguration call runs the given class's Configure against this ModelBuilder
        /// right away; the order of calls matters only where two configurations set the same thing,
        /// and then the later one wins.
        /// </summary>
        public static void ApplyDrugStoreConfigs(this ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration<DrugDoc>(new ApplyDrugDocMapping());
            modelBuilder.ApplyConfiguration<DrugDocDetails>(new ApplyDrugDocDetailsMapping());
            modelBuilder.ApplyConfiguration<DrugCompany>(new ApplyDrugCompanyMapping());
            modelBuilder.ApplyConfiguration<DrugsRequest>(new ApplyDrugsRequestMapping());
            modelBuilder.ApplyConfiguration<DrugsRequestDetails>(new ApplyDrugsRequestDetailsMapping());
            modelBuilder.ApplyConfiguration<DrugDosageType>(new ApplyDrugDosageMapping());
            modelBuilder.ApplyConfiguration<Prescription>(new ApplyPrescriptionMapping());
            modelBuilder.ApplyConfiguration<PrescriptionDetail>(new ApplyPrescriptionDetailMapping());
            modelBuilder.ApplyConfiguration<PrescriptionSetting>(new ApplyPrescriptionSettingMapping());
        }
    }
}
