using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;

namespace WebAppHis.Areas.HIS.Controllers
{
    [Area("HIS")]
    [DisplayName("مدیریت بیماران|پذیرش درمانگاه")]
    public partial class AdmissionsController : BaseHisController
    {
    }

}
