/*
 * Registers all ten push-data entity configurations on a ModelBuilder through one extension
 * method. It has effect only while the model is being built, such as in OnModelCreating.
 */
using Microsoft.EntityFrameworkCore;


namespace Data.PushDataMapping
{
    public static class PushTableConfigs
    {
        public static void ApplyTempTableConfigs(this ModelBuilder modelBuilder)
        {
            modelBuilder.ApplyConfiguration(new ApplyTempAdmissionMapping());
            modelBuilder.ApplyConfiguration(new ApplyTempPatientMapping());
            modelBuilder.ApplyConfiguration(new ApplyTempAdmissionWardDetailMapping());
            modelBuilder.ApplyConfiguration(new ApplyTempDoctorsMapping());
            modelBuilder.ApplyConfiguration(new ApplyTempMasterServiceMapping());
            modelBuilder.ApplyConfiguration(new ApplyTempServiceEventsMapping());

            // The Base mappings follow the Temp ones, but since no two configurations set the same
            // property, this order doesn't change the resulting model.
            modelBuilder.ApplyConfiguration(new ApplyBaseDoctorsMapping());
            modelBuilder.ApplyConfiguration(new ApplyBaseMasterServiceMapping());
            modelBuilder.ApplyConfiguration(new ApplyBasePatientMapping());
            modelBuilder.ApplyConfiguration(new ApplyBaseUserMapping());
        }
    }
}
