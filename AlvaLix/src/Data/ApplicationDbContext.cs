/*
 * Defines the database the site runs on: the Identity tables plus one set per entity, with a
 * unique index on email addresses and seed rows built in OnModelCreating. The seed rows are
 * written only when the schema is created with EnsureCreated. The board state values are used as
 * the BoardColor keys, so each state has exactly one colour row.
 */
using System;
using AlvaLix.Models.Entities;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace AlvaLix.Data
{
    /// <summary>
    /// Identity store and the site's own tables, created at start with the rows that no screen
    /// creates: one colour per board state, the opened box and the boards.
    /// </summary>
    public class ApplicationDbContext : IdentityDbContext
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options)
            : base(options)
        {
        }

        public DbSet<Board> Board { get; set; }
        public DbSet<BoardColor> BoardColor { get; set; }
        public DbSet<Box> Box { get; set; }
        public DbSet<Email> Email { get; set; }
        public DbSet<Expense> Expense { get; set; }
        public DbSet<ExpenseType> ExpenseType { get; set; }
        public DbSet<ExtraInput> ExtraInput { get; set; }
        public DbSet<Order> Order { get; set; }
        public DbSet<OrderProduct> OrderProduct { get; set; }
        public DbSet<PlaceImage> PlaceImage { get; set; }
        public DbSet<Product> Product { get; set; }
        public DbSet<ProductType> ProductType { get; set; }

        protected override void OnModelCreating(ModelBuilder builder)
        {
            base.OnModelCreating(builder);

            // Email addresses are kept unique at the database level as well, so a duplicate insert
            // fails even if a caller skips its own check.
            builder.Entity<Email>().HasIndex(x => x.EmailAddress).IsUnique();

            builder.Entity<BoardColor>().HasData(
                new BoardColor { Id = State.Empty, Color = "#000000", BackgroundColor = "#ffffff", BorderColor = "#28a745" },
                new BoardColor { Id = State.NotEmpty, Color = "#ffffff", BackgroundColor = "#dc3545", BorderColor = "#dc3545" },
                new BoardColor { Id = State.Hidden, Color = "#6c757d", BackgroundColor = "#e9ecef", BorderColor = "#6c757d" });

            // The date is the first day of the month in which the model is built. For example, a
            // build on 17 May gives 1 May.
            builder.Entity<Box>().HasData(
                new Box { Id = 1, Date = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) });

            // Six boards are laid out in a three-column grid with 120 units between them. Integer
            // division picks the row and the remainder picks the column. For i = 5, (4)/3 = 1 and
            // (4)%3 = 1, which gives Top 160 and Left 160. Every board starts Empty.
            for (var i = 1; i <= 6; i++)
            {
                // An anonymous object is passed so that HasData can set the properties by name.
                builder.Entity<Board>().HasData(
                    new { Id = i, Identification = i, Top = 40.0 + (i - 1) / 3 * 120, Left = 40.0 + (i - 1) % 3 * 120, State = State.Empty });
            }
        }
    }
}
