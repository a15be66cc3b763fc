/*
 * Drives ConfigController directly, against an in-memory database and a throwaway web root. The
 * tests cover board colours, place images and expense types. xUnit builds a new instance for each
 * test, so every test gets its own database and temporary folder, and Dispose removes both. Each
 * call gets a fresh controller and context, so every assertion reads what was actually saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using AlvaLix.Api;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using Xunit;

#pragma warning disable CS0618 // ConfigController takes the obsolete IHostingEnvironment.

namespace AlvaLix.Tests
{
    public class ConfigTests : IDisposable
    {
        /// <summary>
        /// Only WebRootPath is filled in. Uploaded images are written under it.
        /// </summary>
        private class WebRoot : IHostingEnvironment
        {
            public string EnvironmentName { get; set; }
            public string ApplicationName { get; set; }
            public string WebRootPath { get; set; }
            public IFileProvider WebRootFileProvider { get; set; }
            public string ContentRootPath { get; set; }
            public IFileProvider ContentRootFileProvider { get; set; }
        }

        private readonly Db _db = new Db();
        private readonly WebRoot _env = new WebRoot { WebRootPath = Directory.CreateTempSubdirectory().FullName };

        private ConfigController Controller() => new ConfigController(_db.Context(), _env);

        private static IFormFile Upload(string name, string contentType)
        {
            var content = new MemoryStream(Encoding.ASCII.GetBytes("image"));
            // Headers must exist before ContentType is set, because FormFile stores the content
            // type in its headers.
            return new FormFile(content, 0, content.Length, "file", name) { Headers = new HeaderDictionary(), ContentType = contentType };
        }

        [Fact]
        public void SaveColorsChangesWhatGetColorsReturns()
        {
            // Only the NotEmpty colour is posted. The other two seeded rows must stay in place.
            Controller().SaveColors(new List<BoardColor> { new BoardColor { Id = State.NotEmpty, Color = "#111", BackgroundColor = "#222", BorderColor = "#333" } });

            var colors = Db.Ok<IEnumerable<BoardColor>>(Controller().GetColors().Result).ToList();
            // GetColors still returns all three states in Empty, NotEmpty, Hidden order, so index
            // 1 is the row that changed.
            Assert.Equal(new[] { State.Empty, State.NotEmpty, State.Hidden }, colors.Select(x => x.Id));
            Assert.Equal("#222", colors[1].BackgroundColor);
        }

        [Fact]
        public void PlaceImagesAreStoredSelectedAndDeleted()
        {
            // A null upload and a non-image upload are both refused with a message. While no image
            // is stored, GetPlaceImage falls back to vereda.jpg.
            Assert.Equal("No hay elementos", Assert.IsType<BadRequestObjectResult>(Controller().CreatePlaceImage(null)).Value);
            Assert.StartsWith("El archivo no es una imagen", (string)Assert.IsType<BadRequestObjectResult>(Controller().CreatePlaceImage(Upload("notas.txt", "text/plain"))).Value);
            Assert.Equal("vereda.jpg", Db.Ok<string>(Controller().GetPlaceImage().Result));

            Assert.IsType<OkResult>(Controller().CreatePlaceImage(Upload("patio.png", "image/png")));
            Assert.IsType<OkResult>(Controller().CreatePlaceImage(Upload("salon.jpg", "image/jpeg")));
            var images = Db.Ok<IEnumerable<PlaceImage>>(Controller().GetPlaceImages().Result).ToList();
            // Stored images land in an img folder under the web root, under the name recorded in
            // ImgName.
            var files = images.Select(x => Path.Combine(_env.WebRootPath, "img", x.ImgName)).ToList();
            Assert.All(files, x => Assert.True(File.Exists(x)));

            // Only the Id is posted to choose the selected image.
            Controller().SavePlaceImage(new PlaceImage { Id = images[0].Id });
            Assert.Equal(images[0].ImgName, Db.Ok<string>(Controller().GetPlaceImage().Result));

            // The selected image cannot be deleted. Deleting the other one removes both its file
            // and its row.
            Assert.IsType<BadRequestObjectResult>(Controller().DeletePlaceImage(images[0].Id));
            Assert.IsType<OkResult>(Controller().DeletePlaceImage(images[1].Id));
            Assert.False(File.Exists(files[1]));
            Assert.Equal(images[0].Id, Assert.Single(_db.Context().PlaceImage).Id);
        }

        [Fact]
        public void ExpenseTypesAreSavedSoftDeletedAndRestored()
        {
            var saved = Db.Ok<List<ExpenseType>>(Controller().SaveExpenseType(new ExpenseType { Description = "Luz" }).Result);
            var id = Assert.Single(saved).Id;

            // Deleting marks the type as Deleted instead of removing it, so this controller's list
            // still returns it with that status.
            Controller().DeleteExpenseType(id);
            Assert.Equal(Status.Deleted, Assert.Single(Db.Ok<List<ExpenseType>>(Controller().GetExpenseTypes().Result)).Status);

            Controller().RestoreExpenseType(id);
            Assert.Equal(Status.Active, Assert.Single(Db.Ok<List<ExpenseType>>(Controller().GetExpenseTypes().Result)).Status);
        }

        public void Dispose()
        {
            _db.Dispose();
            Directory.Delete(_env.WebRootPath, true);
        }
    }
}
