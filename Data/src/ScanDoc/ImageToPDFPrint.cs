using PdfSharp.Drawing;
using PdfSharp.Pdf;
using ViewModels.MedicalFiles;

namespace ScanDoc
{
    /// <summary>
    /// Puts scanned images back into one PDF (PDFsharp).
    /// </summary>
    public static class ImageToPDFPrint
    {
        /// <summary>
        /// A PDF with one page for each image (Images) in order: the page is pageWidth points wide
        /// and as high as the image's proportions make it, and the image fills it.
        /// </summary>
        public static MemoryStream ImageToPDF(List<ScannedDoc> docs, int pageWidth)
        {
            using var document = new PdfDocument();
            foreach (var doc in docs.Where(d => d.Images != null))
            {
                using var imageStream = new MemoryStream(doc.Images);
                var image = XImage.FromStream(imageStream);
                var page = document.AddPage();
                page.Width = XUnit.FromPoint(pageWidth);
                page.Height = XUnit.FromPoint(pageWidth * (double)image.PixelHeight / image.PixelWidth);
                using var gfx = XGraphics.FromPdfPage(page);
                gfx.DrawImage(image, 0, 0, page.Width.Point, page.Height.Point);
            }
            var stream = new MemoryStream();
            document.Save(stream, false);
            return stream;
        }
    }
}
