/*
 * Covers OrderController's life of an order on a board: opening, adding units, serving, renaming,
 * changing lines, transferring, cancelling and closing. Products are posted as DTOs through Order.
 * Boards are read back detached through Board, shaped the way the page sends them. The tests then
 * check the stored rows with new contexts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlvaLix.Api;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using AlvaLix.Repositories;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace AlvaLix.Tests
{
    public class OrderTests
    {
        private readonly Db _db = new Db();
        private readonly Product _pizza;
        private readonly Product _agua;

        public OrderTests()
        {
            // Two types are created, so the product list has two groups.
            _pizza = _db.AddProduct("Pizza", 50, "Comidas");
            _agua = _db.AddProduct("Agua", 100, "Bebidas");
        }

        private OrderController Controller() => new OrderController(_db.Context());

        private void Order(int boardId, params (int id, int units)[] products)
        {
            Assert.IsType<OkResult>(Controller().SaveOrderProducts(new OrderDto
            {
                BoardId = boardId,
                Products = products.Select(x => new ProductDto { Id = x.id, Units = x.units }).ToList()
            }));
        }

        /// <summary>The board as the page posts it back: detached, with its open order and prices.</summary>
        private Board Board(int id)
        {
            using (var context = _db.Context())
            {
                // AsNoTracking, plus the disposal of the context when the method returns, leaves
                // the board and its order unattached, so the controller must attach what is posted
                // to it.
                var board = context.Board.AsNoTracking().Single(x => x.Id == id);
                board.Order = new MovementRepository(context).GetCurrentOrder(id);
                // Products are filled in on each line so that prices are available when the order
                // is closed.
                board.Order?.OrderProducts.ForEach(x => x.Product = context.Product.Find(x.ProductId));
                return board;
            }
        }

        [Fact]
        public void SaveOrderProductsOpensAnOrderOnAFreeBoardAndAddsUnits()
        {
            var deleted = _db.AddProduct("Vino", 300, "Bebidas");
            // Vino is soft-deleted, so it must be missing from the order form's list.
            using (var context = _db.Context()) { context.Product.Find(deleted.Id).Delete(); context.SaveChanges(); }
            var list = ((IEnumerable<OrderProductListDto>)Db.Ok<object>(Controller().GetOrderProducts().Result)).ToList();
            // Groups are expected in type name order, and each holds only active products.
            Assert.Equal(new[] { "Bebidas", "Comidas" }, list.Select(x => x.TypeName));
            Assert.Equal("Agua", Assert.Single(list[0].Products).Name);

            // A board id with no board row is refused.
            Assert.IsType<BadRequestObjectResult>(Controller().SaveOrderProducts(new OrderDto { BoardId = 99, Products = new List<ProductDto>() }));
            Order(1, (_pizza.Id, 2));
            // Posting Pizza again to the same open order adds to its line. It does not open a
            // second order or add a second line, so the units become 2 + 1 = 3.
            Order(1, (_pizza.Id, 1), (_agua.Id, 1));

            var board = Board(1);
            Assert.Equal(State.NotEmpty, board.State);
            // A new order is named after the board's Identification.
            Assert.Equal("Orden Mesa 1", board.Order.Name);
            Assert.Equal(new[] { 3, 1 }, board.Order.OrderProducts.OrderBy(x => x.Id).Select(x => x.Units));
            Assert.Single(_db.Context().Order);
        }

        [Fact]
        public async Task OrderLinesAreServedChangedAndRemoved()
        {
            Order(1, (_pizza.Id, 2), (_agua.Id, 1));
            var order = Board(1).Order;
            var lines = order.OrderProducts.OrderBy(x => x.Id).ToList();

            await Controller().Serve(lines[0]);
            Assert.True(_db.Context().OrderProduct.Find(lines[0].Id).Served);
            // Serve toggles the flag, so a second call clears it.
            await Controller().Serve(lines[0]);
            Assert.False(_db.Context().OrderProduct.Find(lines[0].Id).Served);
            await Controller().ServeAll(order);
            Assert.All(_db.Context().OrderProduct, x => Assert.True(x.Served));

            order.Name = "Cumple";
            // With the lines set to null, SaveOrder renames the order and leaves its lines as they
            // were.
            order.OrderProducts = null;
            await Controller().SaveOrder(order);
            Assert.Equal("Cumple", Board(1).Order.Name);

            lines[0].Units = 5;
            // SaveOrderProduct returns the stored unit count.
            Assert.Equal(5, Db.Ok<int>(Controller().SaveOrderProduct(lines[0])));
            lines[0].Units = 0;
            // Zero units removes the line. Removing the last line also deletes the order and frees
            // the board.
            Controller().SaveOrderProduct(lines[0]);
            Assert.Equal(new[] { 1 }, Board(1).Order.OrderProducts.Select(x => x.Units));
            lines[1].Units = 0;
            Controller().SaveOrderProduct(lines[1]);
            Assert.Equal(State.Empty, Board(1).State);
            Assert.Empty(_db.Context().Order);
        }

        [Fact]
        public async Task TransferMovesTheOrderAndCancelOrderFreesTheBoard()
        {
            Order(1, (_pizza.Id, 1));
            var from = Board(1);
            var to = Board(2);
            // The page makes the move itself: the order now points at board 2, the states are
            // swapped, and both boards are posted together.
            to.Order = from.Order;
            to.Order.BoardId = 2;
            to.State = State.NotEmpty;
            from.Order = null;
            from.State = State.Empty;

            await Controller().Transfer(new List<Board> { from, to });
            Assert.Null(Board(1).Order);
            Assert.Equal(State.NotEmpty, Board(2).State);

            // Cancelling deletes the order and its lines, and sets the board back to Empty.
            await Controller().CancelOrder(Board(2).Order);
            Assert.Equal(State.Empty, Board(2).State);
            Assert.Empty(_db.Context().Order);
            Assert.Empty(_db.Context().OrderProduct);
        }

        [Fact]
        public void CloseChargesTheTotalLessTheDiscountFreesTheBoardAndRollsTheBox()
        {
            // The box sits in last month, so closing an order today must roll it as well.
            _db.SetBoxDate(Db.LastMonth);
            Order(3, (_pizza.Id, 2));
            var board = Board(3);
            board.Order.Discount = 10;

            Controller().Close(board);

            var context = _db.Context();
            var order = context.Order.Single();
            // Two pizzas at 50 come to 100, and the discount of 10 leaves 90.
            Assert.Equal(90, order.AmountCharged);
            Assert.Equal(DateTime.Today, order.EndDateTime.Value.Date);
            Assert.Equal(State.Empty, context.Board.Find(3).State);
            Assert.Equal(Db.ThisMonth, context.Box.Single().Date);
            // The closing input is written before the opening one.
            Assert.Equal(new[] { "Cierre de caja", "Apertura de Caja" }, context.ExtraInput.OrderBy(x => x.Id).Select(x => x.Description));
        }
    }
}
