using Entities.MedicalFilesEntities;
using Microsoft.AspNetCore.Http;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;

namespace ScanDoc
{
    /// <summary>
    /// Takes the scanned pages out of an uploaded PDF (PDFsharp).
    /// </summary>
    public class ExtractImages
    {
        /// <summary>
        /// One active medical file of the admission for each JPEG image (DCTDecode, as scanners
        /// store pages) on the PDF's pages, page by page; the image's bytes are stored as they
        /// are in the PDF. Images in other encodings are passed over.
        /// </summary>
        public IEnumerable<MedicalFile> ExtractImagesPDFSharp(IFormFile file, long admissionId, string nationalCode, int locationId, int parentLocationId)
        {
            using var stream = new MemoryStream();
            file.CopyTo(stream);
            stream.Position = 0;
            using var document = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
            var medicalFiles = new List<MedicalFile>();
            for (var pageNo = 0; pageNo < document.PageCount; pageNo++)
            {
                var xObjects = document.Pages[pageNo].Elements.GetDictionary("/Resources")?.Elements.GetDictionary("/XObject");
                if (xObjects == null)
                    continue;
                foreach (var item in xObjects.Elements.Values)
                {
                    if ((item as PdfReference)?.Value is not PdfDictionary xObject
                        || xObject.Elements.GetName("/Subtype") != "/Image"
                        || xObject.Elements["/Filter"]?.ToString().Contains("/DCTDecode") != true)
                        continue;
                    medicalFiles.Add(new MedicalFile
                    {
                        AdmissionId = admissionId,
                        NationalCode = nationalCode,
                        LocationId = locationId,
                        ParentLocationId = parentLocationId,
                        Title = Path.GetFileNameWithoutExtension(file.FileName) + " - " + (pageNo + 1),
                        FileName = file.FileName,
                        Image = xObject.Stream.Value,
                        IsActive = true,
                        InsertDate = DateTime.Now
                    });
                }
            }
            return medicalFiles;
        }
    }
}
