/*
 * Exposes authorized endpoints for the settings screens: board colours, the background images
 * stored under the web root's img folder, and expense types. Each public action delegates to a
 * private helper or queries the shared ApplicationDbContext directly, and every write ends in its
 * own SaveChanges call. Image rows and image files are kept in step: creating stores the name
 * returned by Common.ValidateImage, deleting removes the file before the row. At most one image is
 * meant to be Selected at a time, and the selected one cannot be deleted.
 */
using AlvaLix.Commons;
using AlvaLix.Data;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AlvaLix.Api
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ConfigController : ControllerBase
    {
        private readonly ApplicationDbContext _context;
        /// <summary>
        /// The web root path locates the img folder for both creating and deleting image files.
        /// </summary>
        private IHostingEnvironment _env;

        #region Place images
        [HttpGet("GetColors")]
        public ActionResult<IEnumerable<BoardColor>> GetColors()
        {
            var colors = _GetColors();
            return Ok(colors);
        }

        [HttpPost("SaveColors")]
        public ActionResult SaveColors(List<BoardColor> colors)
        {
            _SaveColors(colors);

            return Ok();
        }

        [HttpDelete("DeletePlaceImage/{id}")]
        public ActionResult DeletePlaceImage(int id)
        {
            // Find looks up by primary key and returns null for an unknown id, which becomes 404.
            var image = _context.PlaceImage.Find(id);
            if (image == null) return NotFound();

            // Refusing to delete the selected image keeps GetPlaceImage from pointing at a missing
            // file; the user must select another one first.
            if (image.Selected)
            {
                return BadRequest("Esa imagen esta seleccionada actualmente. " +
                    "Por favor, seleccione otra y guarde los cambios antes de eliminar.");
            }

            // GetFullPath resolves segments such as "..", so the StartsWith check below compares
            // real locations: a stored name like "../x.jpg" resolves outside the folder and its
            // file is not touched.
            var imgFolder = Path.GetFullPath(_env.WebRootPath + "/img/");
            var path = Path.GetFullPath(Path.Combine(_env.WebRootPath + "/img/" + image.ImgName));

            // A file that is missing or outside the folder is skipped, but the row is still
            // removed below.
            if (path.StartsWith(imgFolder, StringComparison.Ordinal) && System.IO.File.Exists(path))
            {

                try
                {
                    System.IO.File.Delete(path);
                }
                catch (Exception)
                {
                    return BadRequest("Error al eliminar el archivo. Por favor, intente nuevamente");
                }
            }

            // The row is deleted only after the file delete succeeded, so a failed delete leaves
            // both file and row in place.
            _context.Entry(image).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;
            _context.SaveChanges();

            return Ok();
        }

        [HttpPost("SavePlaceImage")]
        public ActionResult SavePlaceImage(PlaceImage img)
        {
            // Only the posted Id is used; the image's other fields come from the stored row.
            var image = _context.PlaceImage.Find(img.Id);

            if (image == null)
            {
                return BadRequest();
            }

            // Clearing Selected on every other image and setting it here, saved in one
            // SaveChanges, leaves exactly this image selected.
            _context.PlaceImage.Where(x => x.Id != image.Id).ToList().ForEach(x => x.Selected = false);
            image.Selected = true;

            _context.SaveChanges();

            return Ok();
        }

        [HttpPost("CreatePlaceImage")]
        public ActionResult CreatePlaceImage(IFormFile file)
        {
            if (file == null) return BadRequest("No hay elementos");

            try
            {
                // Any exception thrown while validating or saving the image is turned into a 400
                // whose body is the exception message.
                var fileName = Common.ValidateImage(file, _env.WebRootPath);

                var img = new PlaceImage { ImgName = fileName };

                _context.Entry(img).State = Microsoft.EntityFrameworkCore.EntityState.Added;
                _context.SaveChanges();
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

            return Ok();
        }

        [HttpGet("GetPlaceImages")]
        public ActionResult<IEnumerable<PlaceImage>> GetPlaceImages()
        {
            var images = _GetPlaceImages();
            return Ok(images);
        }

        [HttpGet("GetPlaceImage")]
        public ActionResult<string> GetPlaceImage()
        {
            var img = _GetPlaceImage();

            if (img == null)
            {
                // With no image selected the client gets a fixed default file name.
                return Ok("vereda.jpg");
            }

            return Ok(img.ImgName);
        }
        #endregion

        #region Expense types
        [HttpDelete("DeleteExpenseType/{id}")]
        public ActionResult<List<ExpenseType>> DeleteExpenseType(int id)
        {
            // Expense types are soft-deleted: the row stays with Status.Deleted and can be brought
            // back through RestoreExpenseType.
            _DeleteExpenseType(id);

            return Ok();
        }

        [HttpGet("GetExpenseTypes")]
        public ActionResult<List<ExpenseType>> GetExpenseTypes()
        {
            return Ok(_GetExpenseTypes());
        }

        [HttpDelete("RestoreExpenseType/{id}")]
        public ActionResult<List<ExpenseType>> RestoreExpenseType(int id)
        {
            _RestoreExpenseType(id);

            return Ok();
        }

        [HttpPost("SaveExpenseType")]
        public ActionResult<List<ExpenseType>> SaveExpenseType(ExpenseType expenseType)
        {
            _SaveExpenseType(expenseType);

            // The full refreshed list is returned so the client can redraw without a second
            // request.
            return Ok(_GetExpenseTypes());
        }
        #endregion

        public ConfigController(ApplicationDbContext context, IHostingEnvironment env)
        {
            _context = context;
            _env = env;
        }

        #region Colors
        private IEnumerable<BoardColor> _GetColors()
        {
            return _context.BoardColor.OrderBy(x => x.Id).ToList();
        }
        #endregion

        #region Images
        private PlaceImage _GetPlaceImage()
        {
            return _context.PlaceImage.FirstOrDefault(x => x.Selected);
        }

        private IEnumerable<PlaceImage> _GetPlaceImages()
        {
            // Returns the DbSet itself, so the query runs when the result is enumerated for the
            // response.
            return _context.PlaceImage;
        }

        private void _SaveColors(List<BoardColor> colors)
        {
            colors.ForEach(x =>
            {
                // Marking each posted colour Modified writes all of its columns, overwriting
                // stored values with whatever the client sent; an empty list saves nothing.
                _context.Entry(x).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            });

            _context.SaveChanges();
        }
        #endregion

        #region Expense type

        private void _DeleteExpenseType(int id)
        {
            // The id must name an existing row, since Find's result is dereferenced directly.
            _context.ExpenseType.Find(id).Status = Status.Deleted;

            _context.SaveChanges();
        }

        private List<ExpenseType> _GetExpenseTypes()
        {
            // Includes deleted as well as active types, which lets the client show and restore
            // deleted ones.
            return _context.ExpenseType.ToList();
        }

        private void _RestoreExpenseType(int id)
        {
            _context.ExpenseType.Find(id).Status = Status.Active;

            _context.SaveChanges();
        }

        private void _SaveExpenseType(ExpenseType expenseType)
        {
            // An Id of 0 means a new row and is inserted; any other Id updates every column of
            // that row.
            if (expenseType.Id == 0)
            {
                _context.Entry(expenseType).State = Microsoft.EntityFrameworkCore.EntityState.Added;
            }
            else
            {
                _context.Entry(expenseType).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            }

            _context.SaveChanges();
        }
        #endregion
    }
}
