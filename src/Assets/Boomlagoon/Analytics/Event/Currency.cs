/*
 * Represents a currency by its code. Codes are upper-cased, so new Currency("usd") equals
 * USDollars, and equality and hashing use only the code. A null or empty code logs an error and
 * takes Unknown's code.
 */
using System;
using System.Collections.Generic;

namespace Boomlagoon.Analytics
{
	public class Currency {
		public static readonly Currency Unknown = new Currency("???");
		public static readonly Currency USDollars = new Currency("USD");
		private static readonly Dictionary<char, string> SymbolDictionary = new Dictionary<char, string>()
			{
				{'€', "EUR"}, {'$', "USD"},  {'¥', "JPY"},  {'£', "GBP"}	
			};
		
		public string Code { get; private set; }
		
		public Currency(string currencyCode) {
			if ( string.IsNullOrEmpty(currencyCode) ) {
				Logger.Error("Empty currency code given, defaulting to Unknown", false);
				currencyCode = Currency.Unknown.Code;
			}
			Code = currencyCode.ToUpper();
		}
		
		public override bool Equals(object obj) {
			if ( obj == this ) {
				return true;
			}
			return Equals(obj as Currency);
		}
		
		public bool Equals(Currency currency) {
			if ( currency == null ) {
				return false;
			}
			return Code.Equals(currency.Code);
		}
		
		public override int GetHashCode() {
			return Code.GetHashCode();
		}
		
		/// <summary>
		/// Four symbols map to codes. Any other symbol c yields a currency whose code is "??"
		/// followed by c.
		/// </summary>
		public static Currency ParseSymbol(char symbol)
		{
			if ( !SymbolDictionary.ContainsKey(symbol) ) {
				return new Currency("??" + symbol);
			}
			return new Currency(SymbolDictionary[symbol]);
		}
	}
}
