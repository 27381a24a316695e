/*
 * Shows the coin and gem balances and animates each one toward the wallet. On enable, one endless
 * coroutine per currency sets the text to the balance. It then checks about once a second while
 * the balance is unchanged. When the wallet differs from the shown number, it counts up or down
 * each frame until the two match.
 */
using UnityEngine;
using System.Collections;

public class CurrenciesPanel : BasicInputReceiver {
	
	public ScalableText coins;
	public ScalableText diamonds;

	public int coinAnimationTime = 10;
	public int gemAnimationTime = 10;
	public float minSpeed = 1;

	protected override void OnEnable() {
		base.OnEnable();
		
		StartCoroutine(ResourceScrollAnimation(coinAnimationTime, Wallet.Currency.COINS, coins));
		StartCoroutine(ResourceScrollAnimation(gemAnimationTime, Wallet.Currency.GEMS, diamonds));


	}

	protected IEnumerator ResourceScrollAnimation(int animtime, Wallet.Currency currency, ScalableText text) {
		int currentCount = Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(currency);
		text.Text = currentCount.ToString();

		while(true) {
			if(currentCount == Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(currency)) {
				yield return new WaitForSeconds(1.0f);
			}
			int previousCount = -1;
			float scrollSpeed = 1;
			while(currentCount != Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(currency)) {
				var actualBalance = Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(currency);
				if (actualBalance != previousCount) {
					previousCount = actualBalance;
					// Speed is recomputed only when the wallet balance itself changes, so the
					// remaining gap is covered in about animtime seconds but never slower than
					// minSpeed; e.g. gap 500 and animtime 10 give 50 per second, and at 60 fps
					// each frame adds ceil(50/60) = 1.
					scrollSpeed = Mathf.Max(minSpeed, Mathf.Abs(actualBalance - currentCount) / (float) animtime);
				}

				int delta = (actualBalance - currentCount);
				int direction = (int) Mathf.Sign(delta);
				int addition = direction * Mathf.CeilToInt(scrollSpeed * Time.deltaTime);
				
				// The step is cut to the exact remaining gap so the count never overshoots. A zero
				// step, as when Time.deltaTime is zero, jumps straight to the balance.
				if (Mathf.Abs(addition) > Mathf.Abs(delta) || addition == 0) {
					addition = delta;
				}
				currentCount += addition;
				text.Text = currentCount.ToString();
				
				yield return null;
			}
		}
	}
}
