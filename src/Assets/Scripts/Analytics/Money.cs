using System;
using System.Globalization;
using Boomlagoon.Analytics;

//! An amount of real money spent, as the analytics report it.
public class Money
{
    public int AmountInCents { get; private set; }

    public Currency Currency { get; private set; }

    public Money(int amountInCents, Currency currency)
    {
        AmountInCents = amountInCents;
        Currency = currency ?? Currency.Unknown;
    }

    //! Money from the price the store shows for an in-app purchase ("6.00", "0,99").
    public static Money ParseFromIAPString(string price, Currency currency)
    {
        decimal amount;
        string normalized = string.IsNullOrEmpty(price) ? "0" : price.Trim().Replace(',', '.');
        if (!decimal.TryParse(normalized, NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
        {
            amount = 0;
        }
        return new Money((int)Math.Round(amount * 100), currency);
    }
}
