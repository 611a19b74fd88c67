using Coravel.Invocable;
using Microsoft.AspNetCore.Mvc;
using ViewModels.HIS;
using Service.IServices;
using Service.Caching;
using ViewModels;
using Service.ElasicSearchServices;
using System.Transactions;
using Service.Helper;
using Microsoft.AspNetCore.Identity;
using Service.Jobs;
using Common.Constants;
using ViewModels.HIS.Reports;
using Service.ExcelDocumentGenerator.Constants;
using Service.ExcelDocumentGenerator;
using Service.HISServices.IHISServices;
using Service.DocumentGenerator.Services.Stimulsoft;
using LIS.Service.ServicesContracts.Items;
using Microsoft.EntityFrameworkCore;
using ViewModels.HIS.Views;
using ViewModels.PackageInitVM;
using Entities.HIS;
using ViewModels.HIS.ViewModels.ApiViewModels;
using Microsoft.AspNetCore.SignalR;
using WebApp.CentralHubRealTime;
using Service.Enums;
using Service.Helper.Extensions;
using Microsoft.AspNetCore.Http;
using Service.ExcelDocumentGenerator.Services;
using WebAppHis.Controllers;
using static System.Runtime.InteropServices.JavaScript.JSType;
using System.Net.NetworkInformation;
using IHisAdmissionServicesService;
using IHisAdmissionServices;
using IHisAdmissionServices.Constants;
using Service.DocumentGenerator.Services;
using Service.HISServices;

namespace WebAppHis.Areas.HIS.Controllers;

[Area("HIS")]
[System.ComponentModel.DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
public partial class AdmissionsController : BaseHisController
{
}
