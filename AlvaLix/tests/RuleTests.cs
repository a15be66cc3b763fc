/*
 * Checks the domain rules without a database: when the monthly box rolls over or refuses a date,
 * how a price update is computed, how closing an order sets its charge, and how a stored password
 * hash is matched.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using AlvaLix.Models.Entities;
using AlvaLix.Models.ViewModels;
using Xunit;

namespace AlvaLix.Tests
{
    public class RuleTests
    {
        [Fact]
        public void TheBoxAdmitsItsOwnAndLaterMonthsAndRollsOnlyForLaterOnes()
        {
            var box = new Box { Date = new DateTime(2024, 3, 1) };

            // The box rolls only for a month after its own, whatever the day. Its own month and
            // earlier months do not roll it.
            Assert.True(box.HaveToOpenAndClose(new DateTime(2024, 5, 1)));
            Assert.True(box.HaveToOpenAndClose(new DateTime(2025, 1, 1)));
            Assert.False(box.HaveToOpenAndClose(new DateTime(2024, 3, 31)));
            Assert.False(box.HaveToOpenAndClose(new DateTime(2023, 5, 1)));

            // Movements are accepted in the box's own month and in any later month. Earlier months
            // are refused.
            Assert.True(box.AdmitNewMovement(new DateTime(2024, 3, 31)));
            Assert.True(box.AdmitNewMovement(new DateTime(2025, 1, 1)));
            Assert.False(box.AdmitNewMovement(new DateTime(2024, 2, 29)));
            Assert.False(box.AdmitNewMovement(new DateTime(2023, 5, 1)));
        }

        [Fact]
        public void UpdatePriceAddsAnAmountAsItIsOrAPercentRoundedToTheFactor()
        {
            var product = new Product { Price = 105 };
            // With PriceCondition set, the Amount is added as it is and not rounded: 105 + 7.5 =
            // 112.5.
            product.UpdatePrice(new UpdateCondition { PriceCondition = true, Amount = 7.5, Round = 10 });
            Assert.Equal(112.5, product.Price);

            product.Price = 105;
            product.UpdatePrice(new UpdateCondition { Percent = 10, Round = 10 });
            Assert.Equal(120, product.Price);

            product.Price = 100;
            // A 2% rise gives 102, which rounds to the nearest multiple of 10, so the price stays
            // at 100.
            product.UpdatePrice(new UpdateCondition { Percent = 2, Round = 10 });
            Assert.Equal(100, product.Price);
        }

        [Fact]
        public void CloseChargesTheTotalLessTheDiscount()
        {
            var order = new Order(1, 4) { Discount = 10 };
            order.OrderProducts.Add(new OrderProduct { Units = 2, Product = new Product { Price = 50 } });

            order.Close();

            Assert.Equal(90, order.AmountCharged);
            Assert.NotNull(order.EndDateTime);
        }

        [Fact]
        public void PasswordsMatchTheirSaltedOrPlainHashOnly()
        {
            var password = new Password();
            // A password with no hash matches nothing.
            Assert.False(password.HashesAreEqual("secreto"));

            password.SetHash("secreto");
            var first = password.PasswordHash;
            Assert.True(password.HashesAreEqual("secreto"));
            Assert.False(password.HashesAreEqual("Secreto"));
            // Hashing the same text twice gives different stored values, so each hash carries its
            // own salt.
            password.SetHash("secreto");
            Assert.NotEqual(first, password.PasswordHash);

            // A plain SHA-256 of the UTF-8 text, written as uppercase hex, is also accepted as a
            // match.
            password.PasswordHash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("secreto")));
            Assert.True(password.HashesAreEqual("secreto"));
            Assert.False(password.HashesAreEqual("otro"));
        }
    }
}
