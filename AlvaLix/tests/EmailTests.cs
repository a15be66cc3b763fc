/*
 * Checks EmailController's address list for a signed-in user. The user's own address cannot be
 * added and is hidden from the list, and duplicate addresses are refused.
 */
using System.Collections.Generic;
using System.Security.Claims;
using AlvaLix.Api;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace AlvaLix.Tests
{
    public class EmailTests
    {
        private readonly Db _db = new Db();

        private EmailController Controller()
        {
            // The signed-in user's name claim is the address the controller compares against.
            var user = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "ana@example.com") }, "test"));
            return new EmailController(_db.Context())
            {
                ControllerContext = new ControllerContext { HttpContext = new DefaultHttpContext { User = user } }
            };
        }

        [Fact]
        public void EmailsLeaveOutTheOwnAddressAndRefuseItAndDuplicates()
        {
            // The own address is refused even when its case differs.
            Assert.IsType<BadRequestObjectResult>(Controller().SaveEmail(new Email { EmailAddress = "ANA@example.com" }).Result);

            var emails = Db.Ok<List<Email>>(Controller().SaveEmail(new Email { EmailAddress = "bob@example.com" }).Result);
            var bob = Assert.Single(emails);
            Assert.IsType<BadRequestObjectResult>(Controller().SaveEmail(new Email { EmailAddress = "bob@example.com" }).Result);

            // The own address is inserted directly, bypassing the controller, to show that
            // GetEmails still leaves it out.
            _db.Add(new Email { EmailAddress = "ana@example.com" });
            Assert.Equal(bob.Id, Assert.Single(Db.Ok<List<Email>>(Controller().GetEmails().Result)).Id);

            Controller().DeleteEmail(bob.Id);
            Assert.Empty(Db.Ok<List<Email>>(Controller().GetEmails().Result));
        }
    }
}
