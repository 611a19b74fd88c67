using Microsoft.AspNetCore.Http;

namespace Common.Utilities
{
    public static class FileExtensions
    {
        public enum FileType
        {
            Image,
            Document,
            Compress,
            Draw
        }

        private static readonly Dictionary<string, byte[][]> ImageSignatures = new(StringComparer.OrdinalIgnoreCase)
        {
            ["jpg"] = [[0xFF, 0xD8, 0xFF]],
            ["jpeg"] = [[0xFF, 0xD8, 0xFF]],
            ["png"] = [[0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]],
            ["gif"] = [[0x47, 0x49, 0x46, 0x38]],
            ["bmp"] = [[0x42, 0x4D]]
        };

        private static readonly byte[] Zip = [0x50, 0x4B, 0x03, 0x04], Ole = [0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1];

        private static readonly Dictionary<string, byte[][]> DocumentSignatures = new(StringComparer.OrdinalIgnoreCase)
        {
            ["pdf"] = [[0x25, 0x50, 0x44, 0x46]],
            ["doc"] = [Ole], ["xls"] = [Ole], ["ppt"] = [Ole],
            ["docx"] = [Zip], ["xlsx"] = [Zip], ["pptx"] = [Zip]
        };

        private static readonly Dictionary<string, byte[][]> CompressSignatures = new(StringComparer.OrdinalIgnoreCase)
        {
            ["zip"] = [Zip],
            ["rar"] = [[0x52, 0x61, 0x72, 0x21]],
            ["7z"] = [[0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C]]
        };

        /// <summary>
        /// The messenger's attachments (images, PDF, Office files, archives), keyed by the
        /// content type its callers pass.
        /// </summary>
        private static readonly Dictionary<string, byte[][]> DrawSignatures = new(StringComparer.OrdinalIgnoreCase)
        {
            ["image/jpeg"] = ImageSignatures["jpg"],
            ["image/png"] = ImageSignatures["png"],
            ["image/gif"] = ImageSignatures["gif"],
            ["image/bmp"] = ImageSignatures["bmp"],
            ["application/pdf"] = DocumentSignatures["pdf"],
            ["application/msword"] = [Ole],
            ["application/vnd.ms-excel"] = [Ole],
            ["application/vnd.openxmlformats-officedocument.wordprocessingml.document"] = [Zip],
            ["application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"] = [Zip],
            ["application/zip"] = [Zip],
            ["application/x-zip-compressed"] = [Zip],
            ["application/x-rar-compressed"] = CompressSignatures["rar"],
            ["application/vnd.rar"] = CompressSignatures["rar"]
        };

        /// <summary>
        /// Whether the file's extension is one of the type's and its first bytes are that
        /// format's signature.
        /// </summary>
        public static bool IsValidFile(this byte[] file, FileType type, string extension)
        {
            var signatures = type switch { FileType.Image => ImageSignatures, FileType.Document => DocumentSignatures, FileType.Draw => DrawSignatures, _ => CompressSignatures };
            return file != null && signatures.TryGetValue(extension?.Trim().TrimStart('.') ?? "", out var starts)
                   && starts.Any(start => file.Length >= start.Length && file.AsSpan(0, start.Length).SequenceEqual(start));
        }

        /// <summary>
        /// Saves the uploaded file at filePath, over a file that is there.
        /// </summary>
        public static async Task UploadFileAsync(this IFormFile file, string filePath, FileType type)
        {
            await using var stream = new FileStream(filePath, FileMode.Create);
            await file.CopyToAsync(stream);
        }

        /// <summary>
        /// Saves an uploaded image at filePath, taken under the current directory (the content
        /// root of the running site) even when it starts with '/', making its folder. The image is
        /// stored as sent: width and height (the size of a thumbnail) are not applied, since no
        /// image library is at hand here.
        /// </summary>
        public static async Task UploadFileImageAsync(this IFormFile file, string filePath, int width, int height)
        {
            var fullPath = Path.Combine(Directory.GetCurrentDirectory(), filePath.TrimStart('/', '\\'));
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
            await file.UploadFileAsync(fullPath, FileType.Image);
        }

        /// <summary>
        /// Deletes the file at this path, if there is one.
        /// </summary>
        public static void DeleteFile(this string filePath)
        {
            if (File.Exists(filePath))
                File.Delete(filePath);
        }
    }
}
