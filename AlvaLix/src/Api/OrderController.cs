/*
 * Routes order actions for boards (tables) to MovementRepository, which holds all the logic; the
 * controller only passes the posted objects through and returns 200. SaveOrderProducts is the
 * exception: it checks that the board exists, loads its current order, has the repository create
 * one when there is none, and then applies the posted products to that board's order. Exceptions
 * thrown by the repository are not caught here.
 */
using AlvaLix.Data;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using AlvaLix.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlvaLix.Api
{
    [Route("api/Order")]
    [ApiController]
    [Authorize]
    public class OrderController : ControllerBase
    {
        /// <summary>
        /// Built per request from the injected context, like InfoController's repository.
        /// </summary>
        private readonly MovementRepository _repo;

        public OrderController(ApplicationDbContext context)
        {
            _repo = new MovementRepository(context);
        }

        [HttpGet("GetOrderProducts")]
        public ActionResult<List<OrderProductListDto>> GetOrderProducts()
        {
            return Ok(_repo.GetOrderProducts());
        }

        [HttpPost("CancelOrder")]
        public async Task<ActionResult> CancelOrder(Order order)
        {
            await _repo.CancelOrder(order);

            return Ok();
        }

        [HttpPost("SaveOrderProduct")]
        public ActionResult SaveOrderProduct(OrderProduct op)
        {
            // The id returned by the repository is sent back so the client can refer to the saved
            // row.
            var newId = _repo.SaveOrderProduct(op);

            return Ok(newId);
        }

        [HttpPost("SaveOrderProducts")]
        public ActionResult SaveOrderProducts(OrderDto order)
        {
            var board = _repo.GetBoard(order.BoardId);
            if (board == null)
            {
                return BadRequest("La mesa especificada no existe");
            }

            // The current order is loaded onto the board first, so CreateOrder runs only when the
            // board has none and an existing order is not duplicated.
            board.Order = _repo.GetCurrentOrder(order.BoardId);

            if (board.Order == null)
            {
                _repo.CreateOrder(board);
            }

            // Receives the same board instance, whose Order was loaded above or handled by
            // CreateOrder.
            _repo.UpdateCurrentOrder(order, board);

            return Ok();
        }

        [HttpPost("Transfer")]
        public async Task<ActionResult> Transfer(List<Board> boards)
        {
            // The posted boards are passed to the repository as they are; no board is looked up
            // here.
            await _repo.Transfer(boards);

            return Ok();
        }

        [HttpPost("SaveOrder")]
        public async Task<ActionResult> SaveOrder(Order order)
        {
            await _repo.SaveOrder(order);

            return Ok();
        }

        [HttpPost("ServeAll")]
        public async Task<ActionResult> ServeAll(Order order)
        {
            await _repo.ServeAll(order);

            return Ok();
        }

        [HttpPost("Serve")]
        public async Task<ActionResult> Serve(OrderProduct op)
        {
            await _repo.Serve(op);

            return Ok();
        }

        [HttpPost("Close")]
        public ActionResult Close(Board board)
        {
            // Takes the posted Board as it is, without the existence check SaveOrderProducts
            // makes.
            _repo.Close(board);

            return Ok();
        }
    }
}
