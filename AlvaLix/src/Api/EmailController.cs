/*
 * Manages the list of email addresses other than the signed-in user's own, whose name is compared
 * with each stored address. Listing hides the user's address, saving refuses it, and deleting
 * throws for it. Saves insert or update depending on whether the Id is 0 and return the refreshed
 * list.
 */
using AlvaLix.Data;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlvaLix.Api
{
    [Route("api/Email")]
    [Authorize]
    [ApiController]
    public class EmailController : ControllerBase
    {
        private readonly ApplicationDbContext _context;

        [HttpDelete("DeleteEmail/{id}")]
        public ActionResult<List<Email>> DeleteEmail(int id)
        {
            _DeleteEmail(id);

            return Ok();
        }

        [HttpGet("GetEmails")]
        public ActionResult<List<Email>> GetEmails()
        {
            return Ok(_GetEmails());
        }

        [HttpPost("SaveEmail")]
        public ActionResult<List<Email>> SaveEmail(Email email)
        {
            if (email.EmailAddress.ToUpper() == User.Identity.Name.ToUpper())
            {
                return BadRequest("No es necesario añadir su propio email.");
            }

            try
            {
                _SaveEmail(email);
            }
            catch (Exception)
            {
                // Every failure while saving gets this message, which points to a duplicate
                // address as the likely cause.
                return BadRequest("No se pudo guardar la dirección de Email (seguramente ya se encuentre en la lista). Por favor, verifique los datos e intente nuevamente.");
            }

            return Ok(_GetEmails());
        }

        #region Métodos privados

        private void _DeleteEmail(int id)
        {
            var email = _context.Email.Find(id);

            // This check compares with exact case, unlike the upper-cased checks in SaveEmail and
            // _GetEmails.
            if (email.EmailAddress == User.Identity.Name)
            {
                throw new Exception("No se puede eliminar a usted mismo.");
            }

            _context.Entry(email).State = Microsoft.EntityFrameworkCore.EntityState.Deleted;

            _context.SaveChanges();
        }

        private List<Email> _GetEmails()
        {
            // Filters out the signed-in user's own address, compared case-insensitively.
            return _context.Email
                .Where(x => x.EmailAddress.ToUpper() != User.Identity.Name.ToUpper())
                .ToList();
        }

        private void _SaveEmail(Email email)
        {
            // An Id of 0 inserts a new address; otherwise all columns of the existing row are
            // overwritten.
            if (email.Id == 0)
            {
                _context.Entry(email).State = Microsoft.EntityFrameworkCore.EntityState.Added;
            }
            else
            {
                _context.Entry(email).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
            }

            _context.SaveChanges();
        }

        #endregion

        public EmailController(ApplicationDbContext context)
        {
            _context = context;
        }
    }
}
