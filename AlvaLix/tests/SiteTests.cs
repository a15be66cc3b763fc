/*
 * Boots the real program through WebApplicationFactory and checks sign-in redirection and
 * registration end to end. One factory is shared by both tests, on the database named by
 * DefaultConnection, so rows from earlier runs can still be there. For that reason a new random
 * email address is used on every registration.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AlvaLix.Data;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace AlvaLix.Tests
{
    /// <summary>
    /// The whole program, through its own start and pipeline, on the database its settings name.
    /// </summary>
    public class SiteTests : IClassFixture<WebApplicationFactory<ApplicationDbContext>>
    {
        private readonly WebApplicationFactory<ApplicationDbContext> _site;

        public SiteTests(WebApplicationFactory<ApplicationDbContext> site)
        {
            _site = site;
        }

        [Fact]
        public async Task AnonymousCallsAreSentToSignIn()
        {
            // Redirects are not followed, so the status and Location of the first response can be
            // checked.
            var client = _site.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

            var page = await client.GetAsync("/");
            Assert.Equal(HttpStatusCode.Redirect, page.StatusCode);
            Assert.StartsWith("/Identity/Account/Login", page.Headers.Location.PathAndQuery);

            // The API answers 401 here instead of redirecting to the sign-in page.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/api/Order/GetOrderProducts")).StatusCode);
        }

        [Fact]
        public async Task ARegisteredUserGetsTheFloorWithTheOrderForm()
        {
            var client = _site.CreateClient();
            var register = await client.GetStringAsync("/Identity/Account/Register");
            // The antiforgery token is taken from the register form's hidden field, because the
            // post is refused without it.
            var token = Regex.Match(register, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var email = Guid.NewGuid().ToString("N") + "@example.com";

            // The password meets the default Identity rules: length, digit, upper and lower case,
            // and a symbol. The client follows the redirect after registration.
            var signedUp = await client.PostAsync("/Identity/Account/Register", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["Input.Email"] = email,
                ["Input.Password"] = "Secreto1!",
                ["Input.ConfirmPassword"] = "Secreto1!",
                ["__RequestVerificationToken"] = token
            }));

            var floor = await signedUp.Content.ReadAsStringAsync();
            Assert.Equal("/", signedUp.RequestMessage.RequestUri.AbsolutePath);
            Assert.Contains(email, floor);
            Assert.Contains("id=\"orderFormModal\"", floor);
            // The board label is checked as raw template text, as the page sends it before any
            // client-side rendering.
            Assert.Contains("Mesa {{board.identification}}", floor);
        }
    }
}
