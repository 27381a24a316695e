/*
 * Answers game-service requests locally instead of over a network. DispatchRequest decodes the
 * request body as UTF-8 and passes it with the URL to PaserRequestURLHandler. That handler picks a
 * route from the text after "/api/" and calls private handlers, which change state held in shared
 * singleton stores for game state, cards, consumables, missions, customizations, markets and
 * events. Most handlers change a store, save it, and only then serialize it, so the JSON in the
 * returned DorreRioWWW.text matches what was saved. Routes that build no reply leave text unset.
 * CheckIsFirstPurchase is public and separate from routing; it pushes card data into the
 * client-side GameState directly.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Server.Functions;
using Server;
using System.Text;
using UnityEngine;

public class DorreRioServerRequestToResponse 
{
	/// <summary>
	/// Backing field for Instance, created on first access. The class has no instance fields, so
	/// every instance behaves the same and works on the same singleton stores.
	/// </summary>
	private static DorreRioServerRequestToResponse ms_this;

	public static DorreRioServerRequestToResponse Instance {
		get {
			if(ms_this == null)
            {
				ms_this = new DorreRioServerRequestToResponse();
			}
			return ms_this;
		}
	}

	/// <summary>
	/// Public, so instances other than Instance can be made; they share all state through the store
	/// singletons.
	/// </summary>
	public DorreRioServerRequestToResponse() 
	{
	}

	/// <summary>
	/// Returns synchronously. The response is ready in the returned object's text, and this method
	/// does not invoke either callback.
	/// </summary>
	public DorreRioWWW DispatchRequest(Action<JSONObject> responseHandler, AbstractServiceRequest requestData, Action<string, AbstractServiceRequest> customNetworkErrorHandler)
    {
		string url = requestData.Url;
		// The warning does not stop the call. Parsing below still runs on the null or empty URL.
		if (string.IsNullOrEmpty(url))
        {
			Debug.LogWarning("There is a 'null' request!!! ");
		}

		// PostData holds the request body as UTF-8 JSON text. Each route parses it only if it
		// needs fields from it.
		string paramsString = System.Text.Encoding.UTF8.GetString(requestData.PostData);
		DorreRioWWW newDorreRioWWW = PaserRequestURLHandler(url, paramsString);
		return newDorreRioWWW;
    }

	/// <summary>
	/// Builds the reply for one request. The original URL is stored before request_url is
	/// rewritten. The route key is then matched against a fixed set of paths. Known routes that
	/// need no reply, and unknown routes, return an object whose text was never assigned.
	/// </summary>
	private DorreRioWWW PaserRequestURLHandler(string request_url, string paramsString)
    {
		DorreRioWWW newDorreRioWWW = new DorreRioWWW();
		
		newDorreRioWWW.url = request_url;

		request_url = request_url.Replace ("/api/", "|");
		string[] info = request_url.Split ('|');

		switch ( info[1]) {
		case "achievement/claim":
		{
			// The body must carry an "achievementsToClaim" array. The achievement handler builds
			// the whole reply from it.
			JSONObject jo = JSONObject.Parse (paramsString);
			JSONArray ja = jo.GetArray ("achievementsToClaim");
			newDorreRioWWW.text = Server.Functions.AchievementHandler.Instance.OnAchievementClaim (ja);
		}
			break;
		case "achievement/get":
			break;
		case "achievement/updateProgress":
			{
				// Progress is recorded, but no reply text is set for this route.
				JSONObject jo = JSONObject.Parse (paramsString);
				JSONArray ja = jo.GetArray ("progressUpdateList");
				Server.Functions.AchievementHandler.Instance.OnAchievementUpdateProgress (ja);
			}
			break;
		case "newSession":
			newDorreRioWWW.text = OnNewSessionResponse();
			break;
		case "userMetaProfile/get":
			{
				// Fixed reply. It does not depend on the request body or on stored purchase data.
				JSONObject jo = new JSONObject {
					{ "donePurchases", false}
				};
				
				newDorreRioWWW.text = jo.ToString ();
			}
			break;
		case "opevent/get":
			newDorreRioWWW.text = Server.Functions.OpEventHandler.Instance.OnOpeventGet ();
			break;
		case "opevent/getcheckin":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				newDorreRioWWW.text = Server.Functions.OpEventHandler.Instance.OnGetCheckin (jo);
			}
			break;
		case "opevent/claimcheckin":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				newDorreRioWWW.text = Server.Functions.OpEventHandler.Instance.OnClaimCheckinReward (jo);
			}
			break;
		case "opevent/getrecharge":
			break;
		case "opevent/claim":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = Server.Functions.OpEventHandler.Instance.OnClaimReward (jo);
			}
			break;
		case "opevent/getmonthcard":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				// The month-card handler creates its own DorreRioWWW through the out parameter,
				// and that object replaces the one built above. Its url is then set to
				// request_url, which by now has "|" in place of "/api/".
				DorreRioWWW res;
				Server.Functions.OpEventHandler.Instance.OnGetMonthCard (jo, out res);

				newDorreRioWWW = res;
				newDorreRioWWW.url = request_url;
			}
			break;
		case "opevent/claimmonthcard":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				DorreRioWWW res;
				Server.Functions.OpEventHandler.Instance.OnClaimMonthCard (jo, out res);

				newDorreRioWWW = res;
				newDorreRioWWW.url = request_url;
			}
			break;
		case "card/slot/keys":
			{
				// Fixed reply with an empty "keys" array. The body is not read.
				JSONObject jo = new JSONObject {
					{ "keys", new JSONArray ()}
				};
			
				newDorreRioWWW.text = jo.ToString ();
			}
			break;
		case "card/equip":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string cardId = jo.GetString ("cardId");
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardEquip (cardId);
			}
			break;
		case "card/evolve":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardEvovle (jo);
			}
			break;

		case "card/getPack":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string type = jo.GetString ("cardPack");
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardGetPack (type);
			}
			break;
		case "card/slot/buyUnlock":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardSlotBuyUnlock (jo);
			}
			break;
		case "card/upgrade":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				// The second argument tells OnCardUpgrade whether to run the full upgrade. This
				// route passes false, and "card/upgrade/full" passes true.
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardUpgrade (jo, false);
			}
			break;
		case "card/upgrade/full":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardUpgrade (jo, true);
			}
			break;
		case "card/sacrifice":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = Server.Functions.CardStorage.Instance.OnCardSacrifice (jo);
			}
			break;
		case "card/buyCard":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = OnBuyCard (jo);
			}
			break;
		case "messages/get":
			break;
		case "level/start":
			{
				JSONObject jsonObj = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = OnLevelStart (jsonObj);
			}
			break;
		case "level/end":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = OnLevelEnd(jo);
			}
			break;
		case "revive":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				// Revive changes and saves game state but sets no reply text.
				OnRevive (jo);
			}
			break;
		case "levelEndDouble":
			{
				// Needs no body. The reward comes from MissionHandler.rewardData left by an
				// earlier level end.
				newDorreRioWWW.text = OnScoreScreenDouble ();
			}
			break;
		case "customIds/add":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				JSONObject customIdentifiers = jo.GetObject ("customIdentifiers");
				// OnCustomIdsAdd returns an empty string, so the reply text is empty even on
				// success.
				newDorreRioWWW.text = OnCustomIdsAdd(customIdentifiers);
			}
			break;
		case "tutorial/consumable":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string id = jo.GetString ("consumableId");
				newDorreRioWWW.text = OnTutorialConsumable (id);
			}
			break;
		case "tutorial/upgradeCard":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string cardId = jo.GetString ("cardId");
				// The card is leveled and saved, but no reply text is set.
				OnTutorialUpgradeCard (cardId);
			}
			break;
		case "tutorial/heartRefill":
			{
				newDorreRioWWW.text = OnTutorialHeartRefill ();
			}
			break;
		case "tutorial/legendarySlot":
			{
				newDorreRioWWW.text = OnTutorialLegendarySlot ();
			}
			break;
		case "tutorial/luckyPack":
			newDorreRioWWW.text = OnLuckyPack();
			break;
		case "tutorial/upgradePack":
			newDorreRioWWW.text = OnBuyUpgradePack();
			break;
		case "customization/purchase":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				JSONArray customizations = jo.GetArray ("customizations");
				// Purchase first applies the customization list to game state, through the same
				// step as "customization/set". It then charges, records and equips the bought
				// item.
				OnCustiomizationSet (customizations);
				newDorreRioWWW.text = OnPurchaseCustomization(jo);
			}
			break;
		case "customization/set":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				JSONArray customizations = jo.GetArray ("customizations");
				OnCustiomizationSet (customizations);
			}
			break;
		case "purchaseCoins":
            {
				JSONObject jo = JSONObject.Parse (paramsString);
				string id = jo.GetString ("coinPack");
                // A coin pack is handled exactly like a gem purchase. The pack id becomes the
                // purchase type.
                newDorreRioWWW.text = OnPurchaseGems(id);
			}
			break;
		case "purchaseconsumables":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string id = jo.GetString ("purchaseId");
				newDorreRioWWW.text = OnPurchaseConsumable (id);
			}
			break;
		// All three IAP routes go through OnPurchaseGems with the "name" field. Names containing
		// "goods" are redirected there to the sell market.
		case "iap/gems":
		case "iap/hearts":
		case "iap/goods":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string name = jo.GetString ("name");
				newDorreRioWWW.text = OnPurchaseGems (name);
			}
			break;
		case "iap/cardPack":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string name = jo.GetString ("name");
				newDorreRioWWW.text = OnPurchaseCardPack (name);
			}
			break;
		case "iap/missingOrder":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				string orderId = jo.GetString ("orderId");
				newDorreRioWWW.text = OnCheckMissingOrder (orderId);
			}
			break;
		case "shop/getblackinfo":
			{
				// GetCurrentItems is called only for what it does to the manager. Its result is
				// not used; GenerateJsonObject below reads the manager's current state.
				Server.Functions.BlackMarketManager.Instance.GetCurrentItems ();
				JSONObject jsonObj = new JSONObject ();

				jsonObj.Add ("blackMarketData", Server.Functions.BlackMarketManager.Instance.GenerateJsonObject ());
				
				newDorreRioWWW.text = jsonObj.ToString ();
			}
			break;
		case "shop/buyblackgoods":
			{
				JSONObject jo = JSONObject.Parse (paramsString);

				newDorreRioWWW.text = OnPurchaseBlackMarket (jo);
			}
			break;
		case "shop/refreshblack":
			{
				JSONObject jo = JSONObject.Parse (paramsString);
				
				newDorreRioWWW.text = OnRefreshBlackMarket (jo);
			}
			break;
		// Same refresh as "shop/refreshblack", but nothing is charged and the body is not read.
		case "shop/refreshblackfree":
			{
				newDorreRioWWW.text = OnRefreshBalckMarketForFree ();
			}
			break;
		case "shop/getsellinfo":
			{
				JSONObject jsonObj = new JSONObject ();
				
				jsonObj.Add ("sellMarketData", Server.Functions.SellMarketManager.Instance.GenerateJsonObject ());
				
				newDorreRioWWW.text = jsonObj.ToString ();
			}
			break;
		case "shop/buysellgoods":
			{
				JSONObject paramJson = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = OnPurchaseSellMarket (paramJson);
			}
			break;
		case "useHeartDrag":
			{
				JSONObject paramJson = JSONObject.Parse (paramsString);
				newDorreRioWWW.text = OnHeartDragUsed (paramJson);
			}
			break;
		case "watchAddHeartAd":
			{
				newDorreRioWWW.text = OnWatchAddHeartAd ();
			}
			break;
		// Unknown routes fall through here, and the reply keeps only its url.
		default:
			break;
		}
		return newDorreRioWWW;
    }



	/// <summary>
	/// Looks up the sell-market item by the body's "id". The manager builds the full reply object.
	/// </summary>
	private string OnPurchaseSellMarket(JSONObject paramJson)
	{
		string id = paramJson.GetString ("id");
		JSONObject jsonObj = Server.Functions.SellMarketManager.Instance.handlePurchaseById (id);
		return jsonObj.ToString ();
	}

	/// <summary>
	/// Builds the session-start reply. Mission status is created and game state saved before
	/// anything is serialized, so the reply reflects both. Tokens and testingGroup are always "0".
	/// The optional sections follow.
	/// </summary>
	private string OnNewSessionResponse ()
	{
		Server.Functions.MissionHandler.Instance.CreateMissionStatus ();
		Server.Functions.GameStateProvider.Instance.SaveGameStates ();

		JSONObject jsonObj = new JSONObject ();
		jsonObj.Add ("gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject ());
		jsonObj.Add ("accessToken", "0");
		jsonObj.Add ("sessionToken", "0");
		jsonObj.Add ("user", Server.Functions.GameStateProvider.Instance.GUID);
		jsonObj.Add ("testingGroup", "0");
		jsonObj.Add ("newUser", Server.Functions.GameStateProvider.Instance.isNewUser);
		jsonObj.Add ("isFirstPurchase", DorreRioConfigManager.Instance.qqConfigPurshaseDefs.GenerateIsFirstChargeJsonObject ());

		jsonObj.Add ("settings", Server.Functions.SettingsProvider.Instance.GenerateJsonObject ());
		// Each optional section is added only when its generator's output passes the check. Every
		// generator here is called twice, once to test and once to add.
		if(!string.IsNullOrEmpty(Server.Functions.CustomIdentifierStorage.Instance.GenerateJsonObject ().ToString ()))
		{
			jsonObj.Add ("customIdentifiers", Server.Functions.CustomIdentifierStorage.Instance.GenerateJsonObject ());
		}

		if(Server.Functions.AchievementHandler.Instance.GenerateJsonArray ().Length > 0)
		{
			jsonObj.Add ("achievements", Server.Functions.AchievementHandler.Instance.GenerateJsonArray ());
		}
		
		if(!string.IsNullOrEmpty(Server.Functions.CustomizationStorage.Instance.GenerateJsonObject().ToString()))
		{
			jsonObj.Add ("customizationItems", Server.Functions.CustomizationStorage.Instance.GenerateJsonObject ());
		}
		
		if(!string.IsNullOrEmpty(Server.Functions.MissionHandler.Instance.GenerateJsonObject().ToString()))
		{
			jsonObj.Add ("missionStatus", Server.Functions.MissionHandler.Instance.GenerateJsonObject ());
		}
		
		if(Server.Functions.ConsumableStorage.Instance.GenerateJsonArray ().Length > 0)
		{
			jsonObj.Add ("ownedConsumables", Server.Functions.ConsumableStorage.Instance.GenerateJsonArray ());
		}
		
		if(Server.Functions.CardStorage.Instance.GenerateJsonArray ().Length > 0)
		{
			jsonObj.Add ("cards", Server.Functions.CardStorage.Instance.GenerateJsonArray ());
		}

		if(!string.IsNullOrEmpty(Server.Functions.SellMarketManager.Instance.GenerateJsonObject().ToString()))
		{
			// The test is on GenerateJsonObject, but the value added is GenerateTimeToJsonObject.
			jsonObj.Add ("sellMarketInfo", Server.Functions.SellMarketManager.Instance.GenerateTimeToJsonObject ());
		}

		OpEventElement firstChargeEntry = OpEventHandler.Instance.GetFirstChargeEntry();
		if (firstChargeEntry != null)
        {
            jsonObj.Add("firstCharge", firstChargeEntry.GenerateJson());
        }

		// OnGetCheckin is called with null, its string reply is tested, then it is called again
		// and parsed into a JSON object under "checkin".
		if (!string.IsNullOrEmpty(OpEventHandler.Instance.OnGetCheckin(null)))
        {
			JSONObject temp = new JSONObject();
			temp = JSONObject.Parse(OpEventHandler.Instance.OnGetCheckin(null));
			jsonObj.Add("checkin", temp);
        }
		return jsonObj.ToString ();
	}

	/// <summary>
	/// Handles three kinds of purchase, chosen by purchaseType: sell-market goods, the classic-mode
	/// unlock, or a general purchase type applied to game state.
	/// </summary>
	private string OnPurchaseGems(string purchaseType)
    {
		JSONObject jsonObj = new JSONObject ();


		// Contains matches "goods" anywhere, but Substring always drops the first five characters.
		// Example: "goods42" gives id "42". Since "goods" is five characters, len is at least 5
		// and the substring never throws. The input "goods" gives "".
		if (purchaseType.Contains("goods")) {
			int len = purchaseType.Length;
			string id = purchaseType.Substring( 5, len - 5);
			jsonObj = Server.Functions.SellMarketManager.Instance.handlePurchaseById (id);

		} else if (purchaseType.Equals ("unlockClassicMode")) {
			
			Server.Functions.GameStateProvider.Instance.UnlockClassicMode ();

			Server.Functions.GameStateProvider.Instance.SaveGameStates ();
			jsonObj.Add ("gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject ());
			
		} else {

			// General purchases change game state by type. The first-charge state is then saved,
			// and isFirstPurchase goes in the reply with the new game state.
			Server.Functions.GameStateProvider.Instance.ChangeGameStateByPurchaseType(purchaseType);

			Server.Functions.GameStateProvider.Instance.SaveGameStates();
			DorreRioConfigManager.Instance.qqConfigPurshaseDefs.SaveFisrtChargeState ();

			jsonObj.Add ("gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject ());
			jsonObj.Add ("isFirstPurchase", DorreRioConfigManager.Instance.qqConfigPurshaseDefs.GenerateIsFirstChargeJsonObject ());
		}

		return jsonObj.ToString();
	}

	/// <summary>
	/// OnCardGetIapPack grants the pack. The reply carries both the newly granted cards and the
	/// full card list.
	/// </summary>
	private string OnPurchaseCardPack (string type)
	{
		JSONObject jsonObj = new JSONObject ();
		Server.Functions.CardStorage.Instance.OnCardGetIapPack (type);
		jsonObj.Add ("newCards", Server.Functions.CardStorage.Instance.GenerateNewJsonArray ());
		jsonObj.Add ("cards", Server.Functions.CardStorage.Instance.GenerateJsonArray ());
		return jsonObj.ToString ();
	}
		
	/// <summary>
	/// Only the exact id "cardPackEpic" is replayed as a card pack. Every other order id is treated
	/// as a gem-style purchase, including the "goods" handling.
	/// </summary>
	private string OnCheckMissingOrder(string orderId)
    {
		if (orderId == "cardPackEpic") {
			return OnPurchaseCardPack (orderId);
		} else {
			return OnPurchaseGems (orderId);
		}
	}

	private string OnTutorialLegendarySlot ()
    {
		JSONObject jo = new JSONObject();
		Server.Functions.CardStorage cs = Server.Functions.CardStorage.Instance;
		// The slot id comes from the config value freeLegendarySlotUnlock, converted to int.
		int slotId = (int)DorreRioConfigConfig.freeLegendarySlotUnlock;
		cs.UnlockLegendarySlot (slotId);
		cs.SaveCardState ();
		jo.Add("cards", cs.GenerateJsonArray());
		return jo.ToString ();
	}

	private string OnTutorialHeartRefill ()
    {
		JSONObject jo = new JSONObject();
		// Passes 10 to the heart change, then saves before serializing.
		Server.Functions.GameStateProvider.Instance.ChangeGameStateByHeart(10);
		Server.Functions.GameStateProvider.Instance.SaveGameStates ();
		jo.Add("gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject());
		return jo.ToString ();
	}

	private void OnTutorialUpgradeCard (string cardId)
	{
		// Raises the card by one level. The caller sends no reply text for this.
		Server.Functions.CardStorage.Instance.CardLevelUp (cardId, 1);
        Server.Functions.CardStorage.Instance.SaveCardState ();
	}

	private string OnTutorialConsumable (string name)
	{
		JSONObject jo = new JSONObject ();
		ConsumableStorage cons = Server.Functions.ConsumableStorage.Instance;
		// Grants a fixed 3 of the named consumable, whatever the consumable is.
		cons.AddConsumables (name, 3);
		cons.SaveConsumables ();
		jo.Add ("ownedConsumables", cons.GenerateJsonArray ());
		return jo.ToString ();
	}

	private void OnRevive(JSONObject paramJson)
    {
		Server.Functions.GameStateProvider.Instance.ChangeGameStateByRevive (paramJson);
		Server.Functions.GameStateProvider.Instance.SaveGameStates ();
	}

	/// <summary>
	/// Applies MissionHandler.rewardData to the stores again and saves all three stores, even when
	/// rewardData is null. "newCards" is included only when that array is non-empty.
	/// </summary>
	private string OnScoreScreenDouble()
    {
		JSONObject jo = new JSONObject ();
		Server.Functions.GameStateProvider gst = Server.Functions.GameStateProvider.Instance;
		Server.Functions.CardStorage cst = Server.Functions.CardStorage.Instance;
		Server.Functions.MissionHandler mst = Server.Functions.MissionHandler.Instance;
		
		if(mst.rewardData !=null)
		{
			string type = mst.rewardData.Type;
			// Card rewards here are recognized by pack or rarity names. OnLevelEnd recognizes card
			// rewards by "CARDS" instead.
			if (type.Equals ("cardPackCommon") || type.Equals ("rareCard") || type.Equals ("cardPackCommon") || type.Equals ("rareCard") || type.Equals ("epicCard"))
			{
				cst.AddCard (mst.rewardData.CardID, mst.rewardData.Amount);

				cst.SaveCardState ();
			}
			if( type.Equals ("COINS"))
			{
				gst.ChangeGameStateByCoins(mst.rewardData.Amount);
			}
			if( type.Equals ("GEMS"))
			{
				gst.ChangeGameStateByGem(mst.rewardData.Amount);
			}
			
		}
		cst.SaveCardState ();
		gst.SaveGameStates ();
		mst.SaveMissionStates ();
		
		jo.Add ("gameState", gst.GenerateJsonObject ());
		jo.Add ("cards", cst.GenerateJsonArray ());
		if (cst.GenerateNewJsonArray ().Length > 0) {
			jo.Add ("newCards", cst.GenerateNewJsonArray ());
		}
		return jo.ToString ();
		
	}
	/// <summary>
	/// Passes the customization array to the game state's avatar change and saves right away.
	/// </summary>
	private void OnCustiomizationSet(JSONArray customIdentifiers)
    {
		Server.Functions.GameStateProvider.Instance.ChangeGameStateByAvatar (customIdentifiers);
		Server.Functions.GameStateProvider.Instance.SaveGameStates ();
	}

	/// <summary>
	/// Buys a consumable with gems. The same name is the key into three config dictionaries:
	/// prices, consumables and purchase definitions. A missing key in any of them returns an empty
	/// string.
	/// </summary>
	private string OnPurchaseConsumable(string name)
    {
		var priceDict = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict;
		if (!priceDict.ContainsKey (name)) {
			return string.Empty;
		}

		DorreRioConfigPrice itemPrice = priceDict [name];
		
		// The price is negated into a gem change. Example: price 20 gives
		// ChangeGameStateByGem(-20).
		Server.Functions.GameStateProvider.Instance.ChangeGameStateByGem(-itemPrice.price);
		Server.Functions.GameStateProvider.Instance.SaveGameStates();

		var consumablesDict = DorreRioConfigManager.Instance.qqConfigConsumables.consumablesDict;
		if (!consumablesDict.ContainsKey (name)) {
			return string.Empty;
		}

		var purchaseDefDict = DorreRioConfigManager.Instance.qqConfigPurshaseDefs.purchaseDefsDict;
		if (!purchaseDefDict.ContainsKey (name)) {
			return string.Empty;
		}

		DorreRioConfigPurchaseDef itemInfo = purchaseDefDict [name];
		ConsumableStorage cons = Server.Functions.ConsumableStorage.Instance;
		// The stored id comes from the consumables config and the amount from the purchase
		// definition, so the request name and the stored id can differ.
		cons.AddConsumables (consumablesDict[name].consumableId, itemInfo.amount);
		cons.SaveConsumables ();
		return new JSONObject {
			{ "gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject() },
			{ "ownedConsumables", cons.GenerateJsonArray()}
		}.ToString ();

	}

	/// <summary>
	/// Needs "item" and a "currencyUsed" object in the body. Each listed currency is charged by
	/// negating its amount. Example: {"COINS":300} gives ChangeGameStateByCoins(-300). The item is
	/// added to the collection before it is equipped, and game state is saved after both.
	/// </summary>
	private string OnPurchaseCustomization(JSONObject paramJson)
	{
		Server.Functions.CustomizationStorage cst = Server.Functions.CustomizationStorage.Instance;
		string item = paramJson.GetString ("item");
		cst.AddNewCustomization (item);
		cst.SaveCustomizations ();
		
		Server.Functions.GameStateProvider gst = Server.Functions.GameStateProvider.Instance;

		JSONObject currencyUsed = paramJson.GetObject ("currencyUsed");
		
		if (currencyUsed.ContainsKey ("COINS")) 
		{
			gst.ChangeGameStateByCoins (-currencyUsed.GetNumber ("COINS"));
		}
		if (currencyUsed.ContainsKey ("GEMS")) 
		{
			gst.ChangeGameStateByGem (-currencyUsed.GetNumber ("GEMS"));
		}

		gst.EquipCustomizationByName (item);

		gst.SaveGameStates ();

		return new JSONObject {
			{ "gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject () },
			{ "customizationItems", cst.GenerateJsonObject () }
		}.ToString ();
	}

	private string OnLevelStart(JSONObject paramJson)
	{
		JSONObject jsonObj = new JSONObject();
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;
		// Game mode 2 never costs a heart. Any other mode costs one only when missionIndex is 5 or
		// more. Example: mode 1 with missionIndex 3 costs nothing.
		int gamemode = (int)paramJson.GetNumber ("gameMode");

		if (gamemode != 2) {
			if (Server.Functions.MissionHandler.Instance.missionIndex >= 5) {
				gsp.ConsumeOneHeart ();

				gsp.SaveGameStates ();
			}
		}

		// The chosen cards are filtered to those owned, and those used for the first time are
		// found. Both are kept on game state, saved, and echoed in the reply.
		if (paramJson.ContainsKey ("chosenCards") == true) {
			JSONArray jsonArray = paramJson.GetArray ("chosenCards");

			JSONArray cardsToSerialize = Server.Functions.CardStorage.Instance.FilterOwnedCards(jsonArray);
			JSONArray cardsUsedFirstTime = Server.Functions.CardStorage.Instance.CheckCardsUsedForTheFirstTime (jsonArray);
			gsp.lastUsedCards = cardsToSerialize;
			gsp.firstCards = cardsUsedFirstTime;
			gsp.SaveGameStates ();
			jsonObj.Add ("chosenCard", gsp.lastUsedCards);
			jsonObj.Add ("cardsUsedFirstTime", gsp.firstCards);
		}
			
		// The used consumables are taken from storage, and the remaining inventory is serialized
		// into the reply before the save.
		if (paramJson.ContainsKey ("usedConsumables") == true) {

			Server.Functions.ConsumableStorage cst = Server.Functions.ConsumableStorage.Instance;
			JSONArray jsonArry = paramJson.GetArray ("usedConsumables");

			cst.ReduceCunsumables (jsonArry);

			jsonObj.Add ("ownedConsumables", cst.GenerateJsonArray ());
			cst.SaveConsumables ();

		}
		
		// startId is always 0.
		jsonObj.Add ("startId", 0);
		return jsonObj.ToString ();
	}

	/// <summary>
	/// Order matters here. The level result changes game state, then ChangeMissionStatus updates
	/// missions and may set rewardData. That reward is applied, the panda card is granted, and only
	/// then are all stores saved and serialized.
	/// </summary>
	private string OnLevelEnd(JSONObject paramJson)
	{
		JSONObject jsonObj = new JSONObject();
		Server.Functions.CardStorage csp = Server.Functions.CardStorage.Instance;
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;

		gsp.ChangeGameState (paramJson);
		
		Server.Functions.MissionHandler mst = Server.Functions.MissionHandler.Instance;
		mst.ChangeMissionStatus (paramJson);

		if(mst.rewardData !=null)
		{
			string type = mst.rewardData.Type;
			if (type.Equals ("CARDS"))
			{
				csp.AddCard (mst.rewardData.CardID, mst.rewardData.Amount);

				csp.SaveCardState ();
			}
			if( type.Equals ("COINS"))
			{
				gsp.ChangeGameStateByCoins(mst.rewardData.Amount);
			}
			if( type.Equals ("GEMS"))
			{
				gsp.ChangeGameStateByGem(mst.rewardData.Amount);
			}

		}
		csp.GivePandaCard (paramJson);
		
		csp.SaveCardState ();
		gsp.SaveGameStates ();
		mst.SaveMissionStates ();

		jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
		// "messages" is always an empty array.
		jsonObj.Add ("messages", new JSONArray());
		jsonObj.Add ("missionStatus", mst.GenerateJsonObject());
		jsonObj.Add ("ownedConsumables", Server.Functions.ConsumableStorage.Instance.GenerateJsonArray ());
		jsonObj.Add ("cards", csp.GenerateJsonArray ());
		jsonObj.Add("got", gsp.GenerateGotJsonObject());
		
		if (csp.GenerateNewJsonArray ().Length > 0) 
		{
			jsonObj.Add ("newCards", csp.GenerateNewJsonArray ());
		}
		
		return jsonObj.ToString ();
	}


	/// <summary>
	/// Every value under "customIdentifiers" is read as a number and stored under its key. All are
	/// saved together after the loop.
	/// </summary>
	private string OnCustomIdsAdd(JSONObject customIdentifiers)
	{
		foreach (KeyValuePair<string, JSONValue> pair in customIdentifiers)
		{
			string key = pair.Key;
			double value = pair.Value.Number;
			CustomIdentifierStorage.Instance.SetCustomIdentifier(key, value);
		}

		CustomIdentifierStorage.Instance.SaveCustomIdentifiers();
		return string.Empty;
	}

	private string OnLuckyPack ()
    {
		Server.Functions.CardStorage cst = Server.Functions.CardStorage.Instance;
		// Opens the lucky pack and saves only card state. The game state in the reply is
		// serialized as it currently stands.
		cst.PaseLuckyPack ();
		
		cst.SaveCardState ();
		
		return new JSONObject {
			{ "gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject () },
			{ "newCards", cst.GenerateNewJsonArray () },
			{ "cards", cst.GenerateJsonArray () }
		}.ToString ();
	}

	private string OnBuyUpgradePack()
    {
		CardStorage cst = CardStorage.Instance;
		// Same shape as OnLuckyPack, using the upgrade pack.
		cst.ParseUpgradePack ();
		
		cst.SaveCardState ();

		return new JSONObject {
			{ "gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject () },
			{ "newCards", cst.GenerateNewJsonArray () },
			{ "cards", cst.GenerateJsonArray () }
		}.ToString ();
	}

	/// <summary>
	/// Charges the currencies listed in "currencyUsed" and saves game state. It then forces a
	/// market refresh and returns both the game state and the new market data.
	/// </summary>
	private string OnRefreshBlackMarket(JSONObject paramJson)
	{
		JSONObject jsonObj = new JSONObject ();
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;

		JSONObject currencyUsed = paramJson.GetObject ("currencyUsed");
		
		if (currencyUsed.ContainsKey ("COINS")) 
		{
			gsp.ChangeGameStateByCoins (-currencyUsed.GetNumber ("COINS"));
		}
		if (currencyUsed.ContainsKey ("GEMS")) 
		{
			gsp.ChangeGameStateByGem (-currencyUsed.GetNumber ("GEMS"));
		}
		
		gsp.SaveGameStates ();
		jsonObj.Add ("gameState", gsp.GenerateJsonObject ());

		Server.Functions.BlackMarketManager.Instance.ForceRefreshItem ();
		jsonObj.Add ("blackMarketData", Server.Functions.BlackMarketManager.Instance.GenerateJsonObject ());
		
		return jsonObj.ToString();
	}

	private string OnRefreshBalckMarketForFree ()
	{
		JSONObject jsonObj = new JSONObject ();

		Server.Functions.BlackMarketManager.Instance.ForceRefreshItem ();
		jsonObj.Add ("blackMarketData", Server.Functions.BlackMarketManager.Instance.GenerateJsonObject ());
		
		return jsonObj.ToString();
	}

	/// <summary>
	/// Charges, saves game state, and marks the item bought by id and amount. Only then does "type"
	/// choose what is granted. The black-market state is saved at the end for every type, including
	/// unknown ones.
	/// </summary>
	private string OnPurchaseBlackMarket(JSONObject paramJson)
    {
		string type = paramJson.GetString ("type");
		JSONObject jsonObj = new JSONObject ();
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;
		
		JSONObject currencyUsed = paramJson.GetObject ("currencyUsed");
		
		if (currencyUsed.ContainsKey ("COINS")) {
			gsp.ChangeGameStateByCoins (-currencyUsed.GetNumber ("COINS"));
		}
		if (currencyUsed.ContainsKey ("GEMS")) {
			gsp.ChangeGameStateByGem (-currencyUsed.GetNumber ("GEMS"));
		}
		gsp.SaveGameStates ();
		int amount = (int)paramJson.GetNumber ("amount");
		string id = paramJson.GetString ("id");

		Server.Functions.BlackMarketManager.Instance.ChangeItemBoughtStatus (id , amount);
		
		Server.Functions.CardStorage curStorage = Server.Functions.CardStorage.Instance;
		Server.Functions.CustomizationStorage cusStorage = Server.Functions.CustomizationStorage.Instance;
		
		switch (type)
		{
		case "customization":
			
			Server.Functions.BlackMarketManager.Instance.DeleteSuit ( id );
			
			cusStorage.AddNewCustomization (id);
			cusStorage.SaveCustomizations ();
			
			jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
			jsonObj.Add ("customizationItems", cusStorage.GenerateJsonObject ());
			
			break;
		case "hero":
			
			Server.Functions.BlackMarketManager.Instance.DeleteHero ( id );
			
			// The hero grant always calls GiveWindrangerCard, whatever the id.
			curStorage.GiveWindrangerCard ();
			curStorage.SaveCardState ();
			
			jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
			jsonObj.Add ("cards", curStorage.GenerateJsonArray ());
			if (curStorage.GenerateNewJsonArray ().Length > 0)
			{
				jsonObj.Add ("newCards", curStorage.GenerateNewJsonArray ());
			}

			break;
			
		case "heart":
			
			// For hearts and coins, the body's amount is granted after the purchase cost was
			// already taken from currencyUsed.
			gsp.ChangeGameStateByHeart (amount);
			gsp.SaveGameStates ();
			
			jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
			
			break;
		case "coin":
			
			gsp.ChangeGameStateByCoins (amount);
			gsp.SaveGameStates ();
			
			jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
			
			break;
		case "consumable":

			var consumablesDict = DorreRioConfigManager.Instance.qqConfigConsumables.consumablesDict;
			// If the id is not in the consumables config, nothing is granted and no keys are added
			// to the reply, but the market's bought status is still saved.
			if (!consumablesDict.ContainsKey (id)) {
				break;
			}

			ConsumableStorage cons = Server.Functions.ConsumableStorage.Instance;
			cons.AddConsumables (consumablesDict[id].consumableId, amount);
			cons.SaveConsumables ();

			jsonObj.Add ("gameState", Server.Functions.GameStateProvider.Instance.GenerateJsonObject ());
			jsonObj.Add ("ownedConsumables", Server.Functions.ConsumableStorage.Instance.GenerateJsonArray ());
		
			break;
		case "rareCard":
		case "epicCard":
			// The rarity type itself is passed as the pack to open.
			curStorage.PasePack(type);
			curStorage.SaveCardState ();
			
			jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
			jsonObj.Add ("cards", curStorage.GenerateJsonArray ());
			if (curStorage.GenerateNewJsonArray ().Length > 0)
			{
				jsonObj.Add ("newCards", curStorage.GenerateNewJsonArray ());
			}
			break;
		default:
			break;
		}
		Server.Functions.BlackMarketManager.Instance.SaveBlackMarketState ();
		return jsonObj.ToString ();
	}
	
	/// <summary>
	/// Charges the listed currencies, saves, then adds one copy of the card by "cardId". "newCards"
	/// is included only when that array is non-empty.
	/// </summary>
	private string OnBuyCard(JSONObject paramJson)
	{
		JSONObject jsonObj = new JSONObject ();
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;
		JSONObject currencyUsed = paramJson.GetObject ("currencyUsed");
		if (currencyUsed.ContainsKey ("COINS")) {
			gsp.ChangeGameStateByCoins (-currencyUsed.GetNumber ("COINS"));
		}
		if (currencyUsed.ContainsKey ("GEMS")) {
			gsp.ChangeGameStateByGem (-currencyUsed.GetNumber ("GEMS"));
		}
		gsp.SaveGameStates ();
		Server.Functions.CardStorage curStorage = Server.Functions.CardStorage.Instance;
		string cardId = paramJson.GetString ("cardId");
		curStorage.OnCardBuyCard (cardId, 1);
		curStorage.SaveCardState ();
		jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
		jsonObj.Add ("cards", curStorage.GenerateJsonArray ());
		if (curStorage.GenerateNewJsonArray ().Length > 0) {
			jsonObj.Add ("newCards", curStorage.GenerateNewJsonArray ());
		}
		
		return jsonObj.ToString();
	}

	/// <summary>
	/// "dragType" is optional. Without it nothing changes or is saved, but the current game state
	/// is still returned.
	/// </summary>
	private string OnHeartDragUsed(JSONObject paramJson)
    {
		JSONObject jsonObj = new JSONObject ();
		Server.Functions.GameStateProvider gsp = Server.Functions.GameStateProvider.Instance;
		
		if (paramJson.ContainsKey ("dragType") == true) {
			
			int dragType = (int)paramJson.GetNumber ("dragType");

			gsp.ConsumeHeartDrag(dragType);
			gsp.SaveGameStates ();
		}
		
		jsonObj.Add ("gameState", gsp.GenerateJsonObject ());
		
		return jsonObj.ToString ();
	}

	/// <summary>
	/// Calls WatchAddHeardAd on the game state, saves, and returns the new state.
	/// </summary>
	private string OnWatchAddHeartAd ()
    {
		JSONObject jsonObj = new JSONObject ();

		Server.Functions.GameStateProvider gst = Server.Functions.GameStateProvider.Instance;

		gst.WatchAddHeardAd ();

		gst.SaveGameStates ();

		jsonObj.Add ("gameState", gst.GenerateJsonObject ());

		return jsonObj.ToString ();
	}
	
	/// <summary>
	/// Runs once per account state. The flag is cleared and saved before card "1004" is granted, so
	/// a second call grants nothing. The updated card list is then loaded straight into the client
	/// GameState, not returned.
	/// </summary>
	public void CheckIsFirstPurchase()
	{
		Server.Functions.GameStateProvider gameState = Server.Functions.GameStateProvider.Instance;
		
		Server.Functions.CardStorage cardStorage = Server.Functions.CardStorage.Instance;

		if (gameState.isFirstPurchase == true)
		{
			
			gameState.isFirstPurchase = false;
			gameState.SaveGameStates ();

			cardStorage.AddCard("1004", 1);
			cardStorage.SaveCardState ();
			
			JSONObject jsonObj = new JSONObject ();
			jsonObj.Add ("cards", cardStorage.GenerateJsonArray ());
			Singleton<GameState>.Instance.LoadDataFromJson (jsonObj);
		}
	}
}
