using System.Linq;
using AlvaLix.Data;
using AlvaLix.Models.ViewModels;
using AlvaLix.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace AlvaLix.Controllers
{
    [Authorize]
    public class OrderController : Controller
    {
        private readonly ApplicationDbContext _context;
        private readonly MovementRepository _repo;

        public OrderController(ApplicationDbContext context)
        {
            _context = context;
            _repo = new MovementRepository(context);
        }

        /// <summary>
        /// The floor: every board with its open order, and the order form that a click on a board
        /// opens.
        /// </summary>
        public IActionResult Index()
        {
            var boards = _context.Board.ToList()
                .Select(x => new BoardDto(x.Id, x.Identification.ToString(), x.Top, x.Left, x.State, _repo.GetCurrentOrder(x.Id)))
                .ToList();

            return View(boards);
        }
    }
}
