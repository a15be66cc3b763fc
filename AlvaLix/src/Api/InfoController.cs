/*
 * Serves income and expense data for a date range and records or deletes expenses and extra
 * inputs, all through one MovementRepository built from the request's DbContext. Saving a movement
 * is gated by the currently opened box: future dates are refused, the box decides whether it
 * admits the date, and when it says so the box is closed and a new one opened on the movement's
 * date before the movement is stored. Deleting is allowed only when the movement falls in the same
 * month and year as the opened box.
 */
using AlvaLix.Commons;
using AlvaLix.Data;
using AlvaLix.Models.Entities;
using AlvaLix.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace AlvaLix.Api
{
    [Route("api/Info")]
    [Authorize]
    [ApiController]
    public class InfoController : ControllerBase
    {
        private readonly MovementRepository repo;

        public InfoController(ApplicationDbContext context)
        {
            // The repository is created here rather than injected, so it shares this request's
            // context.
            repo = new MovementRepository(context);
        }

        #region Index
        [HttpGet("GetInputs")]
        public async Task<ActionResult> GetInputs(string dateFrom, string dateTo)
        {
            // DateTime.Parse uses the server's current culture; a missing or malformed query value
            // throws instead of returning 400.
            var fromDate = DateTime.Parse(dateFrom);
            var toDate = DateTime.Parse(dateTo);

            var result = await repo.GetInputs(fromDate, toDate);

            return Ok(result);
        }
        #endregion

        #region Expenses
        [HttpGet("GetExpenseTypes")]
        public async Task<ActionResult> GetExpenseTypes()
        {
            var result = await repo.GetExpenseTypes();

            return Ok(result);
        }

        [HttpGet("GetExpensesByDate")]
        public async Task<ActionResult> GetExpensesByDate(string dateFrom, string dateTo)
        {
            var fromDate = DateTime.Parse(dateFrom);
            var toDate = DateTime.Parse(dateTo);

            var result = await repo.GetExpensesByDate(fromDate, toDate);

            return Ok(result);
        }

        [HttpPost("SaveExpense")]
        public ActionResult SaveExpense(Expense expense)
        {
            if (!Common.IsFuture(expense.Date))
            {
                var box = repo.GetOpenedBox();

                // Only a date the opened box admits may proceed; anything else falls through to
                // the 400 below.
                if (box.AdmitNewMovement(expense.Date))
                {
                    // Closing must come first because CloseBox returns the balance that seeds the
                    // new box opened on the movement's date.
                    if (box.HaveToOpenAndClose(expense.Date))
                    {
                        var lastBalance = repo.CloseBox();
                        repo.OpenBox(expense.Date, lastBalance);
                    }

                    // The movement is stored only after any box rollover, so it lands in the box
                    // that covers its date.
                    repo.SaveExpense(expense);

                    return Ok();
                }
            }

            return BadRequest("No se puede guardar un movimiento a futuro o de una caja ya cerrada.");
        }

        [HttpPost("SaveExtra")]
        public ActionResult SaveExtra(ExtraInput extra)
        {
            // Same gate and rollover sequence as SaveExpense, applied to an extra input.
            if (!Common.IsFuture(extra.Date))
            {
                var box = repo.GetOpenedBox();

                if (box.AdmitNewMovement(extra.Date))
                {
                    if (box.HaveToOpenAndClose(extra.Date))
                    {
                        var lastBalance = repo.CloseBox();
                        repo.OpenBox(extra.Date, lastBalance);
                    }

                    repo.SaveExtra(extra);

                    return Ok();
                }
            }

            return BadRequest("No se puede guardar un movimiento a futuro o de una caja ya cerrada.");
        }

        [HttpDelete("DeleteExpense/{id}")]
        public async Task<ActionResult> DeleteExpense(int id)
        {
            var expense = repo.GetExpense(id);

            // Comparing "MM/yyyy" strings matches month and year only: a box dated in March and an
            // expense in March of the same year pass, an expense in February does not.
            if (repo.GetOpenedBox().Date.ToString("MM/yyyy") == expense.Date.ToString("MM/yyyy"))
            {
                await repo.DeleteExpense(expense);

                return Ok();
            }

            return BadRequest("No se puede eliminar un movimiento de una caja ya cerrada.");
        }

        [HttpDelete("DeleteExtra/{id}")]
        public async Task<ActionResult> DeleteExtra(int id)
        {
            var expense = repo.GetExtra(id);

            // Same month-and-year rule as DeleteExpense, applied to an extra input.
            if (repo.GetOpenedBox().Date.ToString("MM/yyyy") == expense.Date.ToString("MM/yyyy"))
            {
                await repo.DeleteExtra(expense);

                return Ok();
            }

            return BadRequest("No se puede eliminar un movimiento de una caja ya cerrada.");
        }
        #endregion
    }
}
