/*
 * Versioned, authorized API that saves each multipart form file under wwwroot/upload, using
 * UploadFileImageAsync with the arguments 150 and 150.
 */
using Asp.Versioning;
using Common.Utilities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.IO;
using System.Threading.Tasks;
using ViewModels.MedicalFiles;

namespace WebAppHis.Areas.MedicalFiles.Controllers.V1
{
    [Common.Api.Attributes.ApiResultFilterAttribute]
    [Route("api/v{version:apiVersion}/[controller]")]
    [ApiVersion("1")]
    [Authorize]
    [ApiController]
    public class FileController : ControllerBase
    {
        [HttpPost]
        public async Task<IActionResult> Upload([FromForm] ScannedMedicalFilesViewmodel vm)
        {

            var files = Request.Form.Files;
            foreach (var item in files)
            {
                // A random 10-character prefix keeps uploads that share a file name from
                // overwriting each other.
                var Id = StringExtensions.GenerateId(10);
                var fileName = Id + Path.GetFileName(item.FileName);
                await item.UploadFileImageAsync("/wwwroot/upload/" + fileName, 150, 150);
            }

            return Ok("");



        }
    }
}
