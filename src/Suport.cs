/*
 * Rounds a number up to the next step of the 1.5, 2, 2.5, 3, 4, 5, 6, 8, 10 ladder, scaled by its
 * power of ten.
 */
using System;

namespace Teddy
{
    public static class Suport
    {
        /// <summary>
        /// Rundet die übergebene Zahl auf eine "schöne" Zahl auf.
        /// </summary>
        /// <param name="x">Die aufzurundende Zahl.</param>
        /// <returns>Die ganzrational gerundete Zahl.</returns>
        public static double round_up(double x)
        {
            // For example, 230 has base 100 and ratio 2.3, giving 250. An exact 1000 gives ratio 1
            // and so 1500, and 0.07 gives 0.08. A negative x makes every step NaN and returns NaN,
            // while 0 returns 0.
            double selectedBaseValue = Math.Log10(x);
            selectedBaseValue = Math.Floor(selectedBaseValue);
            selectedBaseValue = Math.Pow(10, selectedBaseValue);
            x /= selectedBaseValue;
            if (x > 8)
                return (10 * selectedBaseValue);
            else
            if (x > 6)
                return (8 * selectedBaseValue);
            else
            if (x > 5)
                return (6 * selectedBaseValue);
            else
            if (x > 4)
                return (5 * selectedBaseValue);
            else
            if (x > 3)
                return (4 * selectedBaseValue);
            else
            if (x > 2.5)
                return (3 * selectedBaseValue);
            else
            if (x > 2)
                return (2.5 * selectedBaseValue);
            else
            if (x > 1.5)
                return (2 * selectedBaseValue);
            else
                return (1.5 * selectedBaseValue);
        }
    }
}
