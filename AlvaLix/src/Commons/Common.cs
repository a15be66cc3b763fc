using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace AlvaLix.Commons {
    public static class Common {

        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        /// <summary>
        /// True for any day after today; a time later today is not future.
        /// </summary>
        public static bool IsFuture(DateTime date) {
            return date.Date > DateTime.Today;
        }

        /// <summary>
        /// Stores the uploaded image under wwwroot/img with a new unique name and returns that
        /// name. Throws, with the message the client is shown, when the file is not an image.
        /// </summary>
        public static string ValidateImage(IFormFile file, string webRootPath) {
            var extension = Path.GetExtension(file.FileName).ToLowerInvariant();

            if (!ImageExtensions.Contains(extension) || file.ContentType == null || !file.ContentType.StartsWith("image/")) {
                throw new Exception("El archivo no es una imagen válida (jpg, jpeg, png, gif o bmp).");
            }

            var fileName = Guid.NewGuid().ToString("N") + extension;
            var folder = Path.Combine(webRootPath, "img");
            Directory.CreateDirectory(folder);

            using (var stream = new FileStream(Path.Combine(folder, fileName), FileMode.Create)) {
                file.CopyTo(stream);
            }

            return fileName;
        }
    }
}
