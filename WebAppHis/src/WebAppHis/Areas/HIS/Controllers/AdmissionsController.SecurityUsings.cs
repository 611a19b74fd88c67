using AutoMapper;
using Common;
using Data.Contracts;
using Entities.Common;
using Entities.His;
using Entities.His.Admission;
using Entities.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Service.Services.His;
using Service.Services.Security;
using System.ComponentModel;
using ViewModels;
using ViewModels.HIS;
using ViewModels.Security;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
    public partial class AdmissionsController : BaseHisController
    {
    }
}
