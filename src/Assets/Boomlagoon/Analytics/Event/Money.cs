/*
 * Holds an amount in whole cents with its currency, and falls back to Currency.Unknown on a null
 * currency. ParseFromIAPString keeps only the digits and separators of a price string, decides
 * which separator marks the cents, and rounds to cents. An empty or unreadable price logs an error
 * and yields 0. ToString prints two decimals and the currency code.
 */
using System;
using System.Globalization;
using System.Text;

namespace Boomlagoon.Analytics
{
	public class Money {
		public Currency Currency { get; private set; }
		public int AmountInCents { get; private set; }

		public Money(int amountInCents, Currency currency) {
			AmountInCents = amountInCents;
			Currency = currency ?? Currency.Unknown;
		}

		/// <summary>
		/// Reads a store price such as "6", "0.99", "1,99" or "$4.99" into cents.
		/// </summary>
		public static Money ParseFromIAPString(string price, Currency currency) {
			var digits = new StringBuilder();
			if (!string.IsNullOrEmpty(price)) {
				foreach (char c in price) {
					if (char.IsDigit(c)) {
						digits.Append(c);
					} else if (c == '.' || c == ',') {
						digits.Append('.');
					}
				}
			}
			string amountText = digits.ToString();
			int separator = amountText.LastIndexOf('.');
			if (separator >= 0) {
				// only the last separator followed by at most two digits marks the cents
				string whole = amountText.Substring(0, separator).Replace(".", "");
				string fraction = amountText.Substring(separator + 1);
				// "1.234,56" becomes "1.234.56", giving whole "1234" and fraction "56", so
				// 1234.56. "1,234" has a three-digit fraction and becomes 1234.
				amountText = fraction.Length <= 2 ? whole + "." + fraction : whole + fraction;
			}
			decimal amount;
			if (!decimal.TryParse(amountText, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out amount)) {
				Logger.Error("Could not read price '" + price + "', using 0", false);
				amount = 0;
			}
			return new Money((int)Math.Round(amount * 100), currency);
		}

		public override string ToString() {
			return (AmountInCents / 100m).ToString("0.00", CultureInfo.InvariantCulture) + " " + Currency.Code;
		}
	}
}
