/*
 * Reads and writes boards, their orders and order lines, and the money records (closed orders,
 * extra inputs and expenses) through one shared ApplicationDbContext. A board gets an order from
 * CreateOrder, is filled through UpdateCurrentOrder or SaveOrderProduct, and is freed by Close,
 * CancelOrder or the removal of its last line. The first Box row marks the month currently open
 * for accounting, and only extra inputs and expenses dated in that month come back editable. When
 * Close ends an order in a later month than the box, CloseBox books the old month's balance out
 * and OpenBox books it into the new month and moves the box forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaLix.Data;
using AlvaLix.Models;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace AlvaLix.Repositories
{
    public class MovementRepository
    {
        /// <summary>
        /// Shared by every method. Changes are written by marking entities in this context and
        /// calling SaveChanges, so any other pending tracked edits are saved along with them.
        /// </summary>
        private readonly ApplicationDbContext _context;

        public MovementRepository(ApplicationDbContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Both ends of the range are inclusive, so a to value at midnight leaves out later times
        /// on that day. Orders appear only once closed and are always read-only.
        /// </summary>
        public async Task<List<InputDto>> GetInputs(DateTime from, DateTime to)
        {
            // Formatted as month/year so that each extra input's date can be compared to it as
            // text, ignoring the day.
            var openedBox = GetOpenedBox().Date.ToString("MM/yyyy");

            // Both lists are loaded before they are merged. Sorting by calendar day and then
            // Position puts all orders (0) ahead of extra inputs (1) on the same day, and only
            // then by time. Extra inputs show "--:--" in place of a time.
            return (await (from o in _context.Order
                    where o.EndDateTime.HasValue && o.EndDateTime.Value >= @from && o.EndDateTime.Value <= to
                    select new InputDto
                    {
                        Id = o.Id,
                        Position = 0,
                        Type = "o",
                        DateTime = o.EndDateTime.Value,
                        Date = o.EndDateTime.Value.ToString("dd/MM/yyyy"),
                        Time = o.EndDateTime.Value.ToString("HH:mm"),
                        Amount = o.AmountCharged,
                        Description = o.Name,
                        DateForDTP = string.Empty,
                        ReadOnly = true
                    }).ToListAsync())
                .Union(await _context.ExtraInput.Where(x => x.Date >= from && x.Date <= to)
                    .Select(x => new InputDto
                    {
                        Id = x.Id,
                        Position = 1,
                        Type = "e",
                        DateTime = x.Date,
                        Date = x.Date.ToString("dd/MM/yyyy"),
                        Time = "--:--",
                        Amount = x.Amount,
                        Description = x.Description,
                        DateForDTP = x.Date.ToString("yyyy-MM-dd"),
                        ReadOnly = x.Date.ToString("MM/yyyy") != openedBox
                    }).ToListAsync())
                .OrderBy(x => x.DateTime.Date)
                .ThenBy(x => x.Position)
                .ThenBy(x => x.DateTime)
                .ToList();
        }

        /// <summary>
        /// Each board and its attached order, if any, is marked modified, so edits made outside
        /// this context are all written in one save.
        /// </summary>
        public async Task Transfer(List<Board> boards)
        {
            foreach (var board in boards)
            {
                _context.Entry(board).State = EntityState.Modified;

                if (board.Order != null) _context.Entry(board.Order).State = EntityState.Modified;
            }

            await _context.SaveChangesAsync();
        }

        public async Task ServeAll(Order order)
        {
            // Every line of the order is set to served, whether or not it already was, and all are
            // saved together.
            foreach (var orderProduct in order.OrderProducts)
            {
                orderProduct.Served = true;
                _context.Entry(orderProduct).State = EntityState.Modified;
            }

            await _context.SaveChangesAsync();
        }

        public async Task Serve(OrderProduct op)
        {
            // Toggles rather than sets, so a second call on the same line puts it back to not
            // served.
            op.Served = !op.Served;
            _context.Entry(op).State = EntityState.Modified;
            await _context.SaveChangesAsync();
        }

        public async Task SaveOrder(Order order)
        {
            _context.Entry(order).State = EntityState.Modified;
            await _context.SaveChangesAsync();
        }

        public Board GetBoard(int boardId)
        {
            return _context.Board.Find(boardId);
        }

        /// <summary>
        /// The open order of a board is the one with no EndDateTime. Its lines are loaded so that
        /// products can be matched against them, and null is returned when the board has no open
        /// order.
        /// </summary>
        public Order GetCurrentOrder(int boardId)
        {
            return _context.Order
                .Include(x => x.OrderProducts)
                .FirstOrDefault(x => x.BoardId == boardId && x.EndDateTime == null);
        }

        /// <summary>
        /// No Entry call is made, so the board must already be tracked, as it is when returned by
        /// GetBoard, for SaveChanges to insert the new order and store the NotEmpty state.
        /// </summary>
        public void CreateOrder(Board board)
        {
            board.Order = new Order(board.Id, board.Identification);
            board.Orders.Add(board.Order);
            board.State = State.NotEmpty;
            _context.SaveChanges();
        }

        public void UpdateCurrentOrder(OrderDto order, Board board)
        {
            // Requires board.Order with its OrderProducts loaded. A product listed twice in
            // order.Products has both deltas applied to the same line.
            foreach (var product in order.Products)
            {
                // Units are added as a delta, so a negative value lowers the count. The line is
                // dropped once it reaches zero or below, and a new line needs units above zero.
                var op = board.Order.OrderProducts.FirstOrDefault(x => x.ProductId == product.Id);

                if (op != null)
                {
                    op.Units += product.Units;
                    if (op.Units <= 0) board.Order.OrderProducts.Remove(op);
                }
                else if (product.Units > 0)
                {
                    board.Order.OrderProducts.Add(new OrderProduct(board.Order.Id, product.Id, product.Units));
                }
            }

            _context.SaveChanges();
        }

        public void Close(Board board)
        {
            // EndDateTime is read with .Value below, so Close must leave it set.
            board.Order.Close();

            var box = GetOpenedBox();
            // True when the order ends in a later month than the open box. Box month 11 of year Y
            // with the order in month 1 of Y+1 passes the year test. Box month 3 with the order in
            // month 5 of the same year passes the month test. The same month and year fails both.
            if (box.Date.Month < board.Order.EndDateTime.Value.Date.Month &&
                box.Date.Year <= board.Order.EndDateTime.Value.Date.Year ||
                box.Date.Year < board.Order.EndDateTime.Value.Date.Year)
            {
                // CloseBox runs first, as the argument, while the box still points at the old
                // month, and the balance it returns becomes the opening amount of the new month.
                OpenBox(board.Order.EndDateTime.Value.Date, CloseBox());
            }

            board.State = State.Empty;

            _context.Entry(board.Order).State = EntityState.Modified;
            _context.Entry(board).State = EntityState.Modified;
            _context.SaveChanges();
        }

        /// <summary>
        /// Returns the unit count it saved. Only exactly zero deletes the line, and any other
        /// value, negative included, is stored as it is.
        /// </summary>
        public int SaveOrderProduct(OrderProduct op)
        {
            var result = op.Units;

            if (result == 0)
            {
                _context.Entry(op).State = EntityState.Deleted;

                // The line is checked against the database, where it still exists until
                // SaveChanges, so it is excluded by Id. When it was the order's last line, the
                // whole order is removed and its board freed.
                var otherOrderProductExists = _context.OrderProduct.Any(x => x.OrderId == op.OrderId && op.Id != x.Id);
                if (!otherOrderProductExists)
                {
                    var order = _context.Order.Find(op.OrderId);
                    _context.Board.Find(order.BoardId).State = State.Empty;
                    _context.Order.Remove(order);
                }
            }
            else
            {
                _context.Entry(op).State = EntityState.Modified;
            }

            _context.SaveChanges();

            return result;
        }

        public async Task CancelOrder(Order order)
        {
            // The board is freed in the same save that deletes the order.
            _context.Board.Find(order.BoardId).State = State.Empty;

            _context.Entry(order).State = EntityState.Deleted;

            await _context.SaveChangesAsync();
        }

        /// <summary>
        /// Returns active product types sorted by name, each with its active products sorted by
        /// name, and types with no active products get an empty list. The projection runs in memory
        /// after AsEnumerable, and nothing is read until the caller enumerates the result.
        /// </summary>
        public object GetOrderProducts()
        {
            return _context.ProductType
                .Include(x => x.Products)
                .Where(x => x.Status == Status.Active)
                .AsEnumerable()
                .Select(pt => new OrderProductListDto(pt.Name, pt.Products
                    .Where(x => x.Status == Status.Active)
                    .Select(x => new ProductDto(x.Id, x.Name))
                    .OrderBy(x => x.Name)))
                .OrderBy(p => p.TypeName);
        }

        public void SaveExpense(Expense expense)
        {
            // An Id of 0 means the expense has never been stored, so it is inserted. Any other Id
            // updates the existing row.
            if (expense.Id == 0)
                _context.Entry(expense).State = EntityState.Added;
            else
                _context.Entry(expense).State = EntityState.Modified;

            _context.SaveChanges();
        }

        public Expense GetExpense(int id)
        {
            return _context.Expense.Find(id);
        }

        public async Task DeleteExpense(Expense expense)
        {
            _context.Entry(expense).State = EntityState.Deleted;

            await _context.SaveChangesAsync();
        }

        public ExtraInput GetExtra(int id)
        {
            return _context.ExtraInput.Find(id);
        }

        internal void SaveExtra(ExtraInput extra)
        {
            // Uses the same insert-or-update rule on Id as SaveExpense.
            if (extra.Id == 0)
                _context.Entry(extra).State = EntityState.Added;
            else
                _context.Entry(extra).State = EntityState.Modified;

            _context.SaveChanges();
        }

        public async Task DeleteExtra(ExtraInput extra)
        {
            _context.Entry(extra).State = EntityState.Deleted;

            await _context.SaveChangesAsync();
        }

        public async Task<List<ExpenseType>> GetExpenseTypes()
        {
            return await _context.ExpenseType.Where(x => x.Status == Status.Active).ToListAsync();
        }

        public async Task<object> GetExpensesByDate(DateTime from, DateTime to)
        {
            // Same month/year test as in GetInputs: only expenses dated in the open box month come
            // back editable.
            var openedBox = GetOpenedBox().Date.ToString("MM/yyyy");

            return await _context.Expense.Where(x => x.Date >= from && x.Date <= to)
                .OrderBy(x => x.Date).ThenBy(x => x.ExpenseType)
                .Select(x => new
                {
                    x.Id,
                    DateForDTP = x.Date.ToString("yyyy-MM-dd"),
                    Date = x.Date.ToString("dd/MM/yyyy"),
                    x.Amount,
                    x.Description,
                    ExpenseTypeId = x.ExpenseTypeId,
                    ExpenseTypeDescription = x.ExpenseType.Description,
                    ReadOnly = x.Date.ToString("MM/yyyy") != openedBox
                })
                .ToListAsync();
        }

        /// <summary>
        /// Books amount as an opening extra input on day 1 of date's month and moves the box to
        /// that day, both written in one save. With a closing balance of 400, the new month starts
        /// with a +400 entry.
        /// </summary>
        public void OpenBox(DateTime date, double amount)
        {
            var extraInput = new ExtraInput
            {
                Date = new DateTime(date.Year, date.Month, 1),
                Amount = amount,
                Description = "Apertura de Caja"
            };

            var box = GetOpenedBox();
            box.Date = extraInput.Date;

            _context.Entry(extraInput).State = EntityState.Added;
            _context.SaveChanges();
        }

        /// <summary>
        /// The first Box row holds the open month in its Date, and every month check here compares
        /// against it.
        /// </summary>
        public Box GetOpenedBox()
        {
            return _context.Box.FirstOrDefault();
        }

        /// <summary>
        /// The open month's balance is its extra inputs plus the charges of orders closed in it,
        /// minus its expenses. The opening entry from OpenBox is an extra input, so the carried
        /// balance counts: opening 100, orders 500 and expenses 200 give 400.
        /// </summary>
        public double CloseBox()
        {
            var openedBox = GetOpenedBox();
            var closedDate = new DateTime(openedBox.Date.Year, openedBox.Date.Month,
                DateTime.DaysInMonth(openedBox.Date.Year, openedBox.Date.Month));
            // AsEnumerable loads every row of the three tables, so dates can be formatted and
            // matched as month/year text in memory.
            var amount = _context.ExtraInput.AsNoTracking().AsEnumerable().Where(x => x.Date.ToString("MM/yyyy") == closedDate.Date.ToString("MM/yyyy"))
                             .Sum(x => x.Amount)
                         + _context.Order.AsNoTracking().AsEnumerable().Where(x => x.EndDateTime.HasValue && x.EndDateTime.Value.Date.ToString("MM/yyyy") == closedDate.Date.ToString("MM/yyyy"))
                             .Sum(x => x.AmountCharged)
                         - _context.Expense.AsNoTracking().AsEnumerable().Where(x => x.Date.ToString("MM/yyyy") == closedDate.Date.ToString("MM/yyyy"))
                             .Sum(x => x.Amount);
            // Booked on the month's last day with the opposite sign, so the month nets to zero. It
            // is added after the sum, so it is not counted in it.
            var extraInput = new ExtraInput
            {
                Date = closedDate,
                Amount = -amount,
                Description = "Cierre de caja"
            };

            _context.Entry(extraInput).State = EntityState.Added;
            _context.SaveChanges();

            // The positive balance is returned so that OpenBox can carry it into the next month.
            return amount;
        }
    }
}
