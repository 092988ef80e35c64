/*
 * Sorts currency codes so that TWD always comes first, and compares every other pair
 * alphabetically without regard to case.
 */
using System;
using System.Collections.Generic;

namespace CYBERIO.Invoice.ViewModel
{
    public class CurrencyOrder : IComparer<string>
    {
        public int Compare(String x, String y)
        {
            if (x.Equals(y))
            {
                return 0;
            }

            if (x.Equals("TWD")) 
            {
                return -1;
            }
            if (y.Equals("TWD"))
            {
                return 1;
            }

            // Only codes that are not equal and are not TWD get here, so "usd" and "USD" compare
            // as 0 at this step.
            return String.Compare(x, y, true);
        }
    }
}
