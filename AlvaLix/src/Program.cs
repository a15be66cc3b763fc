/*
 * Starts the web site. It registers SQLite through the DefaultConnection string, the default
 * Identity user stores in the same context, MVC with Newtonsoft JSON, and Razor Pages. Before any
 * request is served, it creates the schema and seed rows if they do not exist yet. It then builds
 * the pipeline and maps the routes.
 */
using System.IO;
using AlvaLix.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Newtonsoft.Json;

namespace AlvaLix
{
    public class Program
    {
        public static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);

            builder.Services.AddDbContext<ApplicationDbContext>(options =>
                options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
            builder.Services.AddDefaultIdentity<IdentityUser>()
                .AddEntityFrameworkStores<ApplicationDbContext>();
            builder.Services.AddControllersWithViews()
                .AddNewtonsoftJson(options => options.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore);
            builder.Services.AddRazorPages();

            var app = builder.Build();

            using (var scope = app.Services.CreateScope())
            {
                // EnsureCreated builds the tables and seed data only when the database does not
                // exist. It applies no migrations to a database that is already there.
                scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
            }

            app.UseStaticFiles();
            // Files under the content root's node_modules folder are served from /lib, next to the
            // normal web root files.
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules")),
                RequestPath = "/lib"
            });
            // Routing has to come before authentication and authorization so that those steps can
            // see the selected endpoint's requirements.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();

            // A bare "/" resolves to Order/Index.
            app.MapControllerRoute("default", "{controller=Order}/{action=Index}/{id?}");
            app.MapRazorPages();

            app.Run();
        }
    }
}
