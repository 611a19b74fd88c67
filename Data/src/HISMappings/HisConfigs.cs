/*
 * Gathers the HIS entity type configurations into one ModelBuilder extension, so a context's
 * model-building step can call ApplyHisConfigs once instead of applying each class itself. The
 * method constructs each configuration class and passes it to ApplyConfiguration in a fixed
 * sequence. It keeps no state and returns nothing. It acts on the builder it is given, so it has
 * to run while that builder is still being configured, before the model is finalized.
 */
using Entities.HIS;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS;

namespace Data.HISMappings
{
    /// <summary>
    /// Collects every HIS entity configuration so the context can register them with one call. A
    /// mapping class that is not listed here never has its Configure run, so its lengths, keys and
    /// precision are not applied.
    /// </summary>
    public static class HisConfigs
    {
        /// <summary>
        /// Runs while the model is being built. Each ApplyConfiguration call runs that class's
        /// Configure against the entity's builder. Order matters only when two configurations set
        /// the same facet of the same entity, and then the later call wins. Relationships may name
        /// entities configured further down, because EF Core resolves the model as a whole after
        /// all the calls.
        /// </summary>
        public static void ApplyHisConfigs(this ModelBuilder modelBuilder)
        {
            // Each call creates a new configuration object that is used once and then dropped.
            // ApplyConfiguration returns the same ModelBuilder, and that result is ignored because
            // these are separate statements rather than a chain. This first group covers
            // admissions: the admission records themselves, their reasons, info, cancellation
            // reasons and ward details.
            modelBuilder.ApplyConfiguration(new ApplyAdmissionsMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionReasonMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionInfoMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionInformationsMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionCancelReasonMapping());
            modelBuilder.ApplyConfiguration(new ApplyAdmissionWardWardDetailMapping());
            // The amputation-level and insurance web-service response mappings sit between the
            // admission and outpatient groups. Their position affects nothing unless another class
            // sets the same facet of the same entity.
            modelBuilder.ApplyConfiguration(new ApplyAmputationLevelMapping());
            modelBuilder.ApplyConfiguration(new ApplyWebServiceInsurance2ResponseMapping());
            modelBuilder.ApplyConfiguration(new ApplyOpAdmissionMapping());
            modelBuilder.ApplyConfiguration(new ApplyBillingAccountMapping());
            // The doctor group covers doctors, their field and job categories, their field
            // services and their drug profiles with details. Profile details are applied after
            // profiles, but the relationships resolve either way.
            modelBuilder.ApplyConfiguration(new ApplyDoctorsMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorFieldCategoryMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorFiledServiceMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorJobCategoryMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorDrugProfileMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorDrugProfileDetailsMapping());
            modelBuilder.ApplyConfiguration(new ApplyDoctorFieldServiceMapping());
            modelBuilder.ApplyConfiguration(new ApplyJanbazOfficeMapping());
            // The patient group covers patients, their records and the lookup tables a patient
            // refers to: family relation, education level and marital status, followed by disease
            // and surgery histories.
            modelBuilder.ApplyConfiguration(new ApplyPatientMapping());
            modelBuilder.ApplyConfiguration(new ApplyPatientRecordsMapping());
            modelBuilder.ApplyConfiguration(new ApplyFamilyRelationMapping());
            modelBuilder.ApplyConfiguration(new ApplyEducationLevelsMapping());
            modelBuilder.ApplyConfiguration(new ApplyMaritalStatusMapping());
            modelBuilder.ApplyConfiguration(new ApplyDiseaseHistoryMapping());
            modelBuilder.ApplyConfiguration(new ApplyPatientDiseaseHistoryMapping());
            modelBuilder.ApplyConfiguration(new ApplySurgeryHistoryMapping());
            modelBuilder.ApplyConfiguration(new ApplyPatientSurgeryHistoryMapping());
            modelBuilder.ApplyConfiguration(new ApplyInsurerMapping());
            // From this line, several classes lack the Apply prefix. The calls still work because
            // ApplyConfiguration only needs an instance that implements IEntityTypeConfiguration
            // for its entity type, whatever the class is called.
            modelBuilder.ApplyConfiguration(new InsurerHistoryMapping());
            modelBuilder.ApplyConfiguration(new InsurerHistoryDetailMapping());
            modelBuilder.ApplyConfiguration(new InsurersLocationsMapping());
            modelBuilder.ApplyConfiguration(new InsuranceGroupMapping());
            // The master service group covers services, their insurance contracts, group and sub
            // categories, RVU services and versions, results, and the automatic and routine
            // service sets with their details.
            modelBuilder.ApplyConfiguration(new MasterServiceMapping());
            modelBuilder.ApplyConfiguration(new MasterServiceInsuranceContractMapping());
            modelBuilder.ApplyConfiguration(new MasterServiceGroupCategoryMapping());
            modelBuilder.ApplyConfiguration(new MasterServiceSubCategoryMapping());
            modelBuilder.ApplyConfiguration(new RVUServicesMapping());
            modelBuilder.ApplyConfiguration(new RVUVersionsMapping());
            modelBuilder.ApplyConfiguration(new MasterServiceResultMapping());
            modelBuilder.ApplyConfiguration(new AutomaticServiceMapping());
            modelBuilder.ApplyConfiguration(new AutomaticServiceDetailMapping());
            modelBuilder.ApplyConfiguration(new ApplyServiceEventResultMapping());
            modelBuilder.ApplyConfiguration(new RoutineServiceMapping());
            modelBuilder.ApplyConfiguration(new RoutineServiceDetailMapping());
            // The service event group covers events, their web service messages, providers and
            // roles. The event result mapping was already applied a few lines earlier.
            modelBuilder.ApplyConfiguration(new ApplyServiceEventMapping());
            modelBuilder.ApplyConfiguration(new ApplyServiceEventWebServiceMessageMapping());
            modelBuilder.ApplyConfiguration(new ApplyServiceEventProviderMapping());
            modelBuilder.ApplyConfiguration(new ApplyServiceEventRolesMapping());
            // The cash group covers cash records, discounts and discount types, payment devices
            // and payment details, followed by the insurance floppy setting.
            modelBuilder.ApplyConfiguration(new ApplyCashMapping());
            modelBuilder.ApplyConfiguration(new ApplyCashDiscountMapping());
            modelBuilder.ApplyConfiguration(new ApplyCashDiscountTypeMapping());
            modelBuilder.ApplyConfiguration(new ApplyCashPaymentDeviceMapping());
            modelBuilder.ApplyConfiguration(new ApplyCashPaymentDetailsMapping());
            modelBuilder.ApplyConfiguration(new ApplyInsuranceFloppySettingMapping());
            // Province, city and city district are applied from the broadest to the narrowest
            // region, though the order is not required for their relationships to resolve.
            modelBuilder.ApplyConfiguration(new ApplyProvinceMapping());
            modelBuilder.ApplyConfiguration(new ApplyCityMapping());
            modelBuilder.ApplyConfiguration(new ApplyCityDistrictMapping());
            // The bank, bank branch and bank cash mappings follow.
            modelBuilder.ApplyConfiguration(new ApplyBankMapping());
            modelBuilder.ApplyConfiguration(new ApplyBankBranchMapping());
            modelBuilder.ApplyConfiguration(new ApplyBankCashMapping());
            // These three configuration classes are nested inside CarConfigs, so they are named
            // with that qualifier here.
            modelBuilder.ApplyConfiguration(new CarConfigs.ApplyCarMapping());
            modelBuilder.ApplyConfiguration(new CarConfigs.ApplyCarDriverMapping());
            modelBuilder.ApplyConfiguration(new CarConfigs.ApplyCarTypeMapping());
            // The turn rating group covers reception, quotas with their details, lots, lot events
            // and cancellation reasons, with the sickness type applied between them.
            modelBuilder.ApplyConfiguration(new ApplyTurnRatingReceptionMapping());
            modelBuilder.ApplyConfiguration(new ApplyTurnRatingQoutaMapping());
            modelBuilder.ApplyConfiguration(new ApplyTurnRatingQoutaDetailsMapping());
            modelBuilder.ApplyConfiguration(new ApplyTurnRatingRkLotsMapping());
            modelBuilder.ApplyConfiguration(new ApplyTurnRatingLotEventMapping());
            modelBuilder.ApplyConfiguration(new ApplySicknessTypeMapping());
            // A new HIS configuration is registered by adding another ApplyConfiguration call to
            // this method. A class that is never passed here keeps EF Core's conventions only.
            modelBuilder.ApplyConfiguration(new ApplyTurnRatintCancellationReasonMapping());
        }
    }
}
