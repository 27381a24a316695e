/*
 * Holds integer balances per currency and raises WalletListeners with the currency and new value
 * on every set, including changes made through ModifyBalanceForCurrency.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wallet 
{
	public enum Currency {COINS = 1073741825, GEMS, HONOR };

	public delegate void WalletBalanceChanged( Currency currency, int newBalance );
	public event WalletBalanceChanged WalletListeners;

	private readonly Dictionary<Currency, ObfuscatedInteger> balance = new Dictionary<Currency, ObfuscatedInteger>();
	
	public Wallet() 
	{
		//Force initialization
		SetBalanceForCurrency(Currency.COINS, 0 );
		SetBalanceForCurrency(Currency.GEMS, 0 );
	}

	public bool CanAfford( Currency currency, int amount ) 
	{
		// The comparison uses magnitude, so an amount of -80 against a balance of 50 cannot be
		// afforded.
		return GetBalanceForCurrency(currency) >= Math.Abs( amount );
	}

	public void ModifyBalanceForCurrency( Currency curr, int amount ) 
	{
		// A zero change raises no event; otherwise nothing bounds the result, so 10 plus -30
		// stores -20.
		if( amount == 0 ) 
		{
			return;
		}
		
		//Save new balance. This will also trigger the wallet event.
		SetBalanceForCurrency( curr, GetBalanceForCurrency(curr) + amount );
	}

	public int GetBalanceForCurrency( Currency currency ) 
	{
		if( balance.ContainsKey(currency)) 
		{
			return balance[currency];
		}
		// Unset currencies, such as HONOR after construction, read as 0.
		return 0;
	}

	public void SetBalanceForCurrency( Currency currency, int newBalance ) 
	{
		//Save new balance
		balance[currency] = newBalance;
		
		//This will also trigger the wallet event.
		if( WalletListeners != null ) 
		{
			WalletListeners(currency, newBalance);
		}
	}

	public static Currency ResourceTypeToWalletCurrency( ResourceType type ) 
	{
		if( type == ResourceType.GEMS ) 
		{
			return Currency.GEMS;
		}
		else if( type == ResourceType.COINS ) 
		{
			return Currency.COINS;
		}
		// Any type other than GEMS maps to COINS.
		return Currency.COINS;
	}
}
