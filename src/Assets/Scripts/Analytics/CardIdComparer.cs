/*
 * Compares card ids in natural order so that a set of ids sorts the same way every time. Both
 * strings are walked together: runs of digits are compared as numbers, and every other character
 * is compared by its character code. A null id sorts before any non-null id.
 */
using System.Collections.Generic;

namespace Boomlagoon.Monsu.Analytics
{
    /// <summary>
    /// Orders card ids so that the same set of cards always gives the same combination key;
    /// numbers inside ids compare by value ("card2" before "card10").
    /// </summary>
    class CardIdComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    int startX = i, startY = j;
                    while (i < x.Length && char.IsDigit(x[i])) i++;
                    while (j < y.Length && char.IsDigit(y[j])) j++;
                    // Leading zeros are dropped, so a longer run means a bigger number: "10"
                    // (length 2) beats "2" (length 1). Equal lengths compare digit by digit. No
                    // integer is parsed, so long digit runs cannot overflow.
                    string numberX = x.Substring(startX, i - startX).TrimStart('0');
                    string numberY = y.Substring(startY, j - startY).TrimStart('0');
                    int result = numberX.Length != numberY.Length ? numberX.Length.CompareTo(numberY.Length) : string.CompareOrdinal(numberX, numberY);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                else
                {
                    if (x[i] != y[j])
                    {
                        return x[i].CompareTo(y[j]);
                    }
                    i++;
                    j++;
                }
            }
            // The string with characters left over sorts later. "card07" and "card7" tie on value,
            // so the ordinal fallback ('0' before '7') keeps different ids from comparing equal.
            int remaining = (x.Length - i).CompareTo(y.Length - j);
            return remaining != 0 ? remaining : string.CompareOrdinal(x, y);
        }
    }
}
