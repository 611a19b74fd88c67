/*
 * Registers the service layer in the dependency injection container. This covers the repositories
 * and services per request scope, the typed HTTP clients, the payroll database context and the
 * parts of dynamic permission checking. Order within the list does not matter, because each entry
 * resolves its dependencies only when it is first requested.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Data;
using Data.UnitOfWork;
using Service.Api;
using Service.Api.Contracts;
using Service.Contracts;
using Service.HealthCareServices;
using Service.BmiHealthService;
using Service.CustomServices;
using Service.HisRepository;
using Service.HisRepository.Interfaces;
using Service.IhioService.IHIO_hrx;
using Service.RasaApi;
using Services;
using Services.Contracts;

namespace Service
{
    public static class ServiceRegistration
    {
        /// <summary>
        /// The contracts of the managers resolve to the same instance as Identity's UserManager and
        /// RoleManager when AddIdentity is given AddUserManager/AddRoleManager of these types.
        /// </summary>
        public static IServiceCollection AddServiceLayer(this IServiceCollection services)
        {
            // TryAdd keeps an existing registration, such as the one made by Identity's
            // AddUserManager, instead of adding a second one.
            services.TryAddScoped<ApplicationUserManager>();
            services.TryAddScoped<ApplicationRoleManager>();
            // The factory hands out the scoped concrete instance, so within one request the
            // interface and the class resolve to the same object.
            services.AddScoped<IApplicationUserManager>(provider => provider.GetRequiredService<ApplicationUserManager>());
            services.AddScoped<IApplicationRoleManager>(provider => provider.GetRequiredService<ApplicationRoleManager>());
            services.AddScoped<ILocationsRepository, LocationsRepository>();
            services.AddScoped<IInsurerRepository, InsurerRepository>();
            services.AddScoped<IDoctorsRepository, DoctorsRepository>();
            services.AddScoped<IMasterServiceGroupRepository, MasterServiceGroupRepository>();
            services.AddScoped<IMasterServiceSubGroupRepository, MasterServiceSubGroupRepository>();
            services.AddScoped<IDiseaseRepository, DiseaseRepository>();
            services.AddScoped<ISurgeryRepository, SurgeryRepository>();
            services.AddScoped<IExpertProviderServiceRepository, ExpertProviderServiceRepository>();
            services.AddScoped<IAdmissionReasonRepository, AdmissionReasonRepository>();
            services.AddScoped<IJanbazOfficesRepository, JanbazOfficesRepository>();
            services.AddScoped<IMasterServiceRepository, MasterServiceRepository>();
            services.AddScoped<IServiceWrapper, ServiceWrapper>();
            services.AddScoped<IInpAdmissionService, InpAdmissionService>();
            services.AddScoped<IServiceEventRepository, ServiceEventRepository>();
            services.AddScoped<IBillingAccountRepository, BillingAccountRepository>();
            services.AddScoped<IPatientsRepository, PatientsRepository>();
            services.AddScoped<IJwtService, JwtService>();
            services.AddScoped<IHelpDeskRepository, HelpDeskRepository>();
            // AddHttpClient registers a typed client, so each resolution gets an HttpClient from
            // IHttpClientFactory injected into its constructor.
            services.AddHttpClient<IHealthCareWebServices, HealthCareWebServices>();
            services.AddHttpClient<IBmiRepository, BmiRepository>();
            services.AddScoped<IWorkTableRepository, WorkTableRepository>();
            services.AddScoped<ISmsSender, SmsSender>();
            // Open generic registration: IGUnitOfWork<T> resolves to GUnitOfWork<T> for any T.
            services.AddScoped(typeof(IGUnitOfWork<>), typeof(GUnitOfWork<>));
            // The payroll server (PW) of the payslips is always a SQL Server of its own, as the stock server is.
            services.AddDbContext<PWDbContext>((provider, options) => options.UseSqlServer(provider.GetRequiredService<IConfiguration>().GetConnectionString(nameof(PWDbContext))));
            // Singleton is possible because the service keeps no per-request state and reads the
            // action descriptors on each call.
            services.AddSingleton<IMvcActionsDiscoveryService, MvcActionsDiscoveryService>();
            services.AddScoped<ISecurityTrimmingService, SecurityTrimmingService>();
            // Added alongside any other handlers; the authorization system runs every registered
            // IAuthorizationHandler.
            services.AddScoped<IAuthorizationHandler, DynamicPermissionHandler>();
            // No BaseAddress is set here; each of these clients reads its base address from
            // configuration itself.
            services.AddHttpClient<IIhioRepository, IhioRepository>();
            services.AddHttpClient<IRasaApi, RasaApiClient>();
            return services;
        }
    }
}
