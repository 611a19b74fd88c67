/*
 * Versioned, authorized API that receives uploaded documents for one admission. ExtractImages
 * turns each file into MedicalFile entities tagged with the admission, national code and location
 * ids. All of them are written to MedicalFilesContext in a single save.
 */
using Asp.Versioning;
using Common.Api;
using Common.Api.Attributes;
using Common.Utilities;
using Data;
using Entities.MedicalFilesEntities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ScanDoc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace WebAppHis.Areas.MedicalFiles.Controllers.V1
{
    /// <summary>
    /// سرویس اسکن مدارک پذیرشی
    /// </summary>
    [Route("api/v{version:apiVersion}/[controller]")]
    [ApiVersion("1")]
    [Authorize]
    [ApiController]
    public class ScannedMedicalFilesController : ControllerBase
    {
        private readonly PortalDbContext _portalDbContext;
        private readonly MedicalFilesContext _medicalFilesContext;
        private readonly IWebHostEnvironment _env;

        public ScannedMedicalFilesController(PortalDbContext portalDbContext, MedicalFilesContext medicalFilesContext, IWebHostEnvironment env)
        {
            _portalDbContext = portalDbContext;
            _medicalFilesContext = medicalFilesContext;
            _env = env;
        }

        [HttpGet("{id},{admissionId}")]
        private async Task<bool> IsValidPatient(int id, long admissionId,int locationId,int parentLocationId)
        {
            // Returns true only when the admission with this id belongs to this patient id.
            var model = await _portalDbContext.Admissions.AnyAsync(f => f.PatientID == id && f.Id == admissionId);
            return model;
        }

        [HttpPost]

        public async Task Upload(long admissionId,string nationalCode,int locationId,int parentLocationId)
        {
            

            // The files come straight from the request form, while the ids and national code are
            // bound as separate parameters.
            var files = Request.Form.Files;
            foreach (var uploadFile in files)
            {
                var ext = new ExtractImages();
              var  medic= ext.ExtractImagesPDFSharp(uploadFile, admissionId, nationalCode,  locationId,  parentLocationId);
                // AddRange only stages the entities, so nothing is written until SaveChangesAsync
                // runs below.
                _medicalFilesContext.MedicalFiles.AddRange(medic);
            }


            // A single save covers every file in the request, and the affected row count is not
            // returned to the caller.
            var result = await _medicalFilesContext.SaveChangesAsync();

          

        }

    }
}
