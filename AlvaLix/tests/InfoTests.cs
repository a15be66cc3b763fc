/*
 * Exercises InfoController's cash movements: expenses, extra inputs and closed orders, and the
 * monthly box that limits which dates may change. A fresh controller and context are built for
 * each call. Rows the controller would refuse are seeded through Db. The box is seeded at the
 * first day of the current month unless a test moves it with SetBoxDate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaLix.Api;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Xunit;

namespace AlvaLix.Tests
{
    public class InfoTests
    {
        private readonly Db _db = new Db();
        private readonly ExpenseType _gas;

        public InfoTests()
        {
            // Every expense in these tests uses this type.
            _gas = _db.Add(new ExpenseType { Description = "Gas" });
        }

        private InfoController Controller() => new InfoController(_db.Context());

        private Expense Expense(DateTime date, double amount) => new Expense { ExpenseTypeId = _gas.Id, Date = date, Amount = amount };

        private ExtraInput Extra(DateTime date, double amount) => new ExtraInput { Date = date, Amount = amount, Description = "Propina" };

        private Order ClosedOrder(DateTime end, double charged)
        {
            using (var context = _db.Context())
            {
                // The end time is written through the change tracker's property entry, so the
                // saved order counts as closed at the given moment.
                var order = new Order(1, 1) { AmountCharged = charged };
                context.Order.Add(order);
                context.Entry(order).Property(x => x.EndDateTime).CurrentValue = end;
                context.SaveChanges();
                return order;
            }
        }

        [Fact]
        public async Task ExpensesAndExtrasAreSavedListedAndDeleted()
        {
            _db.Add(new ExpenseType { Description = "Luz", Status = Status.Deleted });
            // Types marked Deleted are left out of this controller's list.
            Assert.Equal(_gas.Id, Assert.Single(Db.Ok<List<ExpenseType>>(await Controller().GetExpenseTypes())).Id);

            Assert.IsType<OkResult>(Controller().SaveExpense(Expense(DateTime.Today, 30)));
            Assert.IsType<OkResult>(Controller().SaveExtra(Extra(DateTime.Today, 100)));
            // Seeded directly, because the controller refuses last month while the box is at this
            // month.
            var old = _db.Add(Extra(Db.LastMonth, 5));
            var order = ClosedOrder(DateTime.Now, 90);
            // The range runs from the first of last month to tomorrow, so it covers every movement
            // saved here.
            string from = Db.LastMonth.ToString("yyyy-MM-dd"), to = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

            var expenses = Db.Ok<object>(await Controller().GetExpensesByDate(from, to));
            // The expense comes back as an anonymous object, whose ToString shows the joined type
            // description.
            Assert.Contains("ExpenseTypeDescription = Gas", Assert.Single((IEnumerable<object>)expenses).ToString());

            var extra = _db.Context().ExtraInput.Single(x => x.Amount == 100).Id;
            var inputs = Db.Ok<List<InputDto>>(await Controller().GetInputs(from, to));
            // Each input is tagged "e" for an extra input or "o" for an order. Only this month's
            // extra is editable. The old extra and the order are read-only.
            Assert.Equal(new[] { ("e", old.Id, true), ("o", order.Id, true), ("e", extra, false) },
                inputs.Select(x => (x.Type, x.Id, x.ReadOnly)));

            Assert.IsType<OkResult>(await Controller().DeleteExpense(_db.Context().Expense.Single().Id));
            Assert.IsType<OkResult>(await Controller().DeleteExtra(extra));
            Assert.Empty(_db.Context().Expense);
            Assert.Equal(old.Id, _db.Context().ExtraInput.Single().Id);
        }

        [Fact]
        public async Task MovementsInTheFutureOrInAClosedMonthAreRefused()
        {
            // A date after today is refused, and so is last month while the box is open for this
            // month.
            Assert.IsType<BadRequestObjectResult>(Controller().SaveExpense(Expense(DateTime.Today.AddDays(1), 30)));
            Assert.IsType<BadRequestObjectResult>(Controller().SaveExtra(Extra(Db.LastMonth, 30)));

            var expense = _db.Add(Expense(Db.LastMonth, 30));
            var extra = _db.Add(Extra(Db.LastMonth, 30));
            // Rows in a month before the box cannot be deleted either, so both rows survive.
            Assert.IsType<BadRequestObjectResult>(await Controller().DeleteExpense(expense.Id));
            Assert.IsType<BadRequestObjectResult>(await Controller().DeleteExtra(extra.Id));
            Assert.Single(_db.Context().Expense);
            Assert.Single(_db.Context().ExtraInput);
        }

        [Fact]
        public void AMovementInALaterMonthClosesTheBoxToZeroAndOpensTheNextWithItsBalance()
        {
            // The box is moved back a month, so that a movement dated today must roll it forward.
            _db.SetBoxDate(Db.LastMonth);
            _db.Add(Extra(Db.LastMonth, 100));
            _db.Add(Expense(Db.LastMonth.AddDays(1), 30));
            ClosedOrder(Db.LastMonth.AddDays(2), 50);
            // This order falls in the new month, so its 1000 is not part of the closing balance.
            ClosedOrder(Db.ThisMonth, 1000);

            Assert.IsType<OkResult>(Controller().SaveExpense(Expense(DateTime.Today, 20)));

            var context = _db.Context();
            Assert.Equal(Db.ThisMonth, context.Box.Single().Date);
            var closing = context.ExtraInput.Single(x => x.Description == "Cierre de caja");
            // The balance of last month is 100 - 30 + 50 = 120. A closing input of -120 on the
            // last day of last month brings it to zero, and an opening input of +120 on the first
            // day carries it into this month.
            Assert.Equal((Db.ThisMonth.AddDays(-1), -120.0), (closing.Date, closing.Amount));
            var opening = context.ExtraInput.Single(x => x.Description == "Apertura de Caja");
            Assert.Equal((Db.ThisMonth, 120.0), (opening.Date, opening.Amount));
            Assert.Equal(2, context.Expense.Count());
        }
    }
}
