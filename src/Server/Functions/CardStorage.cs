/*
 * Keeps the server-side record of a player's cards: owned cards keyed by id, a per-card use
 * counter, and the ids handed out by the latest grant. The constructor loads both stores from
 * BoomPrefs JSON, and SaveCardState writes them back under the same keys, so the protocol handlers
 * call it after changing state. Pack opening turns a pack name into config cards drawn by weighted
 * random choice over the DorreRioConfigManager card config, adds each through AddCard and records
 * them in newCards. Upgrade, sacrifice and evolve paths change levels, spare amounts and upgrade
 * progress, and the On* handlers return JSON strings holding the card list and sometimes the
 * GameStateProvider state.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
 
namespace Server.Functions {
	public class CardStorage : BaseStorage {
		#region manage storage class
		//==========================================
		private static CardStorage ms_this;
		/// <summary>
		/// Created lazily on first access and reused afterwards, so all callers of Instance share
		/// one set of dictionaries.
		/// </summary>
		public static CardStorage Instance {
			get {
				if (ms_this == null) {
					ms_this = new CardStorage();
				}
				return ms_this;
			}
		}
		// constructor
		public CardStorage() {
			// The collections are created before loading, so a missing or empty save leaves an
			// empty, usable storage.
			this.ownedCards = new Dictionary<string, DorreRioServerCardData>();
			this.cardUsedNum = new Dictionary<string, double>();
			this.newCards = new List<string>();
			// load from disk
			string cardState = BoomPrefs.GetString("cardStateServer");
			// Each saved element is read as an object; any field that is absent keeps the default
			// value of the new DorreRioServerCardData.
			if (! string.IsNullOrEmpty(cardState)) {
				JSONArray cardsArray = JSONArray.Parse(cardState);
				for (int i = 0; i < cardsArray.Length; i++) {
					JSONObject cardJson = cardsArray[i].Obj;
					DorreRioServerCardData card = new DorreRioServerCardData();
					if (cardJson.ContainsKey("id")) {
						card.id = cardJson.GetString("id");
					}
					if (cardJson.ContainsKey("level")) {
						card.level = (int) cardJson.GetNumber("level");
					}
					if (cardJson.ContainsKey("amount")) {
						card.amount = (int) cardJson.GetNumber("amount");
					}
					if (cardJson.ContainsKey("unlocked")) {
						card.unlocked = cardJson.GetBoolean("unlocked");
					}
					if (cardJson.ContainsKey("upgradeProgress")) {
						card.upgradeProgress = (int) cardJson.GetNumber("upgradeProgress");
					}
					// Dictionary.Add throws on a duplicate key, so the saved array must hold each
					// id once.
					this.ownedCards.Add(card.id, card);
				}
			}
			// Use counters are stored as an array of objects with "id" and "num", the same shape
			// GenerateUseNumJsonArray writes.
			string cardUseNum = BoomPrefs.GetString("cardUseNumServer");
			if (! string.IsNullOrEmpty(cardUseNum)) {
				JSONArray cardUseNumArray = JSONArray.Parse(cardUseNum);
				for (int i = 0; i < cardUseNumArray.Length; i++) {
					JSONObject cardUseNumJson = cardUseNumArray[i].Obj;
					string key = cardUseNumJson.GetString("id");
					double val = cardUseNumJson.GetNumber("num");
					this.cardUsedNum.Add(key, val);
				}
			}
		}

		#endregion
		//==========================================
		#region property
		public static string COMMON_PACK_ID = "cardPackCommon";
		public static string RARE_PACK_ID = "cardPackRare";
		public static string EPIC_PACK_ID = "cardPackEpic";
		public static string RARE_CARD_ID = "rareCard";
		public static string EPIC_CARD_ID = "epicCard";

		/// <summary>
		/// Builds a new dictionary on each read with only the keys longer than two characters, e.g.
		/// "1003" is kept and "36" is not. The values are the same card objects held in ownedCards,
		/// so changing one changes storage. The empty setter ignores assignments.
		/// </summary>
		public Dictionary<string, DorreRioServerCardData> ownedHeroCards {
			get {
				Dictionary<string, DorreRioServerCardData> heroCards = new Dictionary<string, DorreRioServerCardData>();
				foreach (string key in this.ownedCards.Keys) {
					if (key.Length > 2) {
						heroCards.Add(key, ownedCards[key]);
					}
				}
				return heroCards;
			}
			private set {}
		}
		private Dictionary<string, DorreRioServerCardData> ownedCards;
		private Dictionary<string, double> cardUsedNum;
		/// <summary>
		/// Replaced by a fresh list at the start of each grant, so it holds only the ids from the
		/// most recent grant; GenerateNewJsonArray serializes it for the response.
		/// </summary>
		private List<string> newCards;
		/// <summary>
		/// Shared by GetOnePackCard and GetOnePackCardByType for every draw.
		/// </summary>
		private Random random = new Random();

		#endregion
		#region save load

		/// <summary>
		/// Writes under "cardStateServer" and "cardUseNumServer", the keys the constructor reads,
		/// so saved state is picked up by the next instance.
		/// </summary>
		public void SaveCardState() {
			// cards
			JSONArray jsonArray = GenerateJsonArray();
			string cardState = jsonArray.ToString();
			BoomPrefs.SetString("cardStateServer", cardState);
			// card use num
			JSONArray jsonUseNumArray = (JSONArray) GenerateUseNumJsonArray();
			string cardUseNum = jsonUseNumArray.ToString();
			BoomPrefs.SetString("cardUseNumServer", cardUseNum);

		}

		public object GenerateUseNumJsonArray() {
			JSONArray json = new JSONArray();
			foreach (KeyValuePair<string, double> kvp in this.cardUsedNum) {
				JSONObject j = new JSONObject();
				j.Add("id", new JSONValue(kvp.Key));
				j.Add("num", new JSONValue(kvp.Value));
				json.Add(new JSONValue(j));
			}
			return json;
		}

		public JSONArray GenerateNewJsonArray() {
			JSONArray json = new JSONArray();
			for (int i = 0; i < this.newCards.Count; i++) {
				json.Add(new JSONValue(this.newCards[i]));
			}
			return json;
		}

		public JSONArray GenerateJsonArray() {
			JSONArray json = new JSONArray();
			foreach (DorreRioServerCardData qcard in this.ownedCards.Values) {
				JSONObject j = qcard.GenerateJson();
				json.Add(new JSONValue(j));
			}
			return json;
		}
		#endregion
		#region card outside of a pack
		/// <summary>
		/// Keeps, in input order and with duplicates, only ids that are owned at level above zero;
		/// entries added with amount 0 have level 0 and are dropped.
		/// </summary>
		public JSONArray FilterOwnedCards(JSONArray chosenCards) {
			JSONArray ret = new JSONArray();
			for (int i = 0; i < chosenCards.Length; i++) {
				string cardId = chosenCards[i].Str;
				if (! this.ownedCards.ContainsKey(cardId)) {
					continue;
				}
				DorreRioServerCardData qcard = this.ownedCards[cardId];
				if (qcard.id.Equals(cardId) && qcard.level > 0) {
					ret.Add(new JSONValue(cardId));
				}
			}
			return ret;
		}
		/// <summary>
		/// Counts every id in the list, duplicates included, and returns those whose count became
		/// exactly 1. Example: ["7","7"] with no prior count gives counts 1 then 2 and returns
		/// ["7"]. The counts persist only after SaveCardState.
		/// </summary>
		public JSONArray CheckCardsUsedForTheFirstTime(JSONArray chosenCards) {
			JSONArray ret = new JSONArray();
			for (int i = 0; i < chosenCards.Length; i++) {
				string cardId = chosenCards[i].Str;
				double n = 0;
				if (this.cardUsedNum.ContainsKey(cardId)) {
					n = this.cardUsedNum[cardId];
				}
				// count this use, update server value
				n = n + 1;
				this.cardUsedNum[cardId] = n;
				// check
				if (n == 1) {
					ret.Add(new JSONValue(cardId));
				}
			}
			return ret;
		}
		#endregion
		#region card outside levels, pack and gate
		#region pase packs
		/// <summary>
		/// An unknown pack name yields an empty list, but newCards is still reset and the special
		/// card is still checked. The returned list never includes the special card.
		/// </summary>
		public List<DorreRioConfigCard> PasePack(string packName) {
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			if (COMMON_PACK_ID.Equals(packName)) {
				newCardConfig = GetCommonPack();
			} else if (RARE_PACK_ID.Equals(packName)) {
				newCardConfig = GetRarePack();
			} else if (EPIC_PACK_ID.Equals(packName)) {
				newCardConfig = GetEpicPack();
			} else if (RARE_CARD_ID.Equals(packName)) {
				newCardConfig = GetOneRarePack();
			} else if (EPIC_CARD_ID.Equals(packName)) {
				newCardConfig = GetOneEpicPack();
			}
			this.newCards = new List<string>();
			foreach (DorreRioConfigCard cCfg in newCardConfig) {
				this.AddCard(cCfg.id, 1);
				this.newCards.Add(cCfg.id);
			}
			// could get special card
			string cardId = "1002";
			// The special card is granted only when AddSpecialCard passes; it is added to newCards
			// but not to the returned list.
			bool isSpecialCard = this.AddSpecialCard(cardId);
			if (isSpecialCard) {
				this.AddCard(cardId, 1);
				this.newCards.Add(cardId);
			}
			return newCardConfig;
		}

		/// <summary>
		/// Reads "missionProgress"; below 200 the method returns before newCards is reset. Nothing
		/// is saved here.
		/// </summary>
		public void GivePandaCard(JSONObject paramJson) {
			double itemProgress = paramJson.GetNumber("missionProgress");
			
			if (itemProgress < 200) {
				return;
			}
			// Reset happens before the eligibility check, so an ineligible call still leaves
			// newCards empty.
			this.newCards = new List<string>();
			// 1003 // panda
			string cardId = "1003";
			bool isSpecialCard = this.AddSpecialCard(cardId);
			if (isSpecialCard) {
				this.AddCard(cardId, 1);
				this.newCards.Add(cardId);
			}
		}

		public void GiveWindrangerCard() {
			// 1005 // windranger
			string cardId = "1005";
			// Unlike GivePandaCard, newCards is reset only when the card is actually granted.
			bool isSpecialCard = this.AddSpecialCard(cardId);
			if (isSpecialCard) {
				this.AddCard(cardId, 1);
				this.newCards = new List<string>();
				this.newCards.Add(cardId);
			}
		}

		/// <summary>
		/// Grants only if the id is unowned (level-0 entries count as owned) and present in the
		/// card config; "1002" additionally needs at least 25 counted cards from ValidCards.
		/// </summary>
		private bool AddSpecialCard(string cardId) {
			if (this.ValidCards() < 25 && cardId.Equals("1002")) {
				return false;
			}
			if (this.ownedCards.ContainsKey(cardId)) {
				return false;
			}
			Dictionary<string, DorreRioConfigCard> configCards = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			if (! configCards.ContainsKey(cardId)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Counts owned cards with level above zero whose config type is neither "j" nor "h".
		/// </summary>
		private int ValidCards() {
			int count = 0;
			foreach (KeyValuePair<string, DorreRioServerCardData> kvp in this.ownedCards) {
				DorreRioServerCardData c = kvp.Value;
				if (c.level > 0) {
					string cardType = DorreRioConfigManager.Instance.qqConfigCards.GetCardTypeById(c.id);
					if (! cardType.Equals("j") && ! cardType.Equals("h")) {
						count++;
					}
				}
			}
			return count;
		}
		#endregion
		#region add and remove card
		/// <summary>
		/// For a card owned at level above zero, adds to its spare amount. Otherwise it creates or
		/// overwrites the entry with level min(amount,1) and amount max(amount-1,0): amount 1 gives
		/// level 1 and 0 spares, 3 gives level 1 and 2 spares, 0 gives a level-0 entry. Overwriting
		/// resets upgradeProgress.
		/// </summary>
		private void AddCard(string id, int amount = 1) {
			if (this.ownedCards.ContainsKey(id) && this.ownedCards[id].level > 0) {
				DorreRioServerCardData qcard = this.ownedCards[id];
				qcard.amount += amount;
				this.ownedCards[id] = qcard;
				
			} else {
				DorreRioServerCardData qcard = new DorreRioServerCardData();
				qcard.id = id;
				qcard.level = Math.Min(amount, 1);
				qcard.amount = Math.Max(amount - 1, 0); // for new card, level 1, amount 1
				qcard.unlocked = true;
				qcard.upgradeProgress = 0;
				this.ownedCards[qcard.id] = qcard;
			}
		}

		/// <summary>
		/// Raises the level of a card owned at level above zero by amount; otherwise it creates the
		/// entry at level equal to amount with no spares.
		/// </summary>
		public void CardLevelUp(string id, int amount = 1) {
			// level up
			if (this.ownedCards.ContainsKey(id) && this.ownedCards[id].level > 0) {
				DorreRioServerCardData qcard = this.ownedCards[id];
				qcard.level += amount;
				this.ownedCards[id] = qcard;
				
			} else {
				DorreRioServerCardData qcard = new DorreRioServerCardData();
				qcard.id = id;
				qcard.level = amount;
				qcard.amount = 0; // for new card, amount 0
				qcard.unlocked = true;
				qcard.upgradeProgress = 0;
				this.ownedCards[qcard.id] = qcard;
			}
		}
		/// <summary>
		/// Removes spare copies only when at least count are held; otherwise it returns false and
		/// nothing changes. Level is untouched, so the card stays owned at amount 0.
		/// </summary>
		private bool RemoveCard(string id, int count = 1) {
			// remove card
			if (this.ownedCards.ContainsKey(id) && this.ownedCards[id].amount >= count) {
				DorreRioServerCardData qcard = this.ownedCards[id];
				qcard.amount -= count;
				string cardType = DorreRioConfigManager.Instance.qqConfigCards.GetCardTypeById(id);		
				this.ownedCards[id] = qcard;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Requires the card to be owned at or above the given level; spare amount is not checked.
		/// </summary>
		private bool CanUseCardForEvolve(string cardId, int levelRequire) {
			return this.ownedCards.ContainsKey(cardId) && this.ownedCards[cardId].level >= levelRequire;
		}

		/// <summary>
		/// With no spares the whole entry is removed; otherwise one spare is consumed and the level
		/// drops back to 1. Example: level 5 with 2 spares becomes level 1 with 1 spare.
		/// </summary>
		private bool UseCardForEvolve(string cardId, int levelRequire) {
			if (this.CanUseCardForEvolve(cardId, levelRequire)) {
				DorreRioServerCardData qcard = this.ownedCards[cardId];
				if (qcard.amount <= 0) {
					this.ownedCards.Remove(cardId);
					qcard = null;
				} else {
					qcard.amount -= 1;
					qcard.level = 1;
					this.ownedCards[cardId] = qcard;
				}
				return true;
			}
			return false;
		}

		#endregion
		#region get card by probability
		/// <summary>
		/// Weighted draw that walks the lists in fixed order c, r, e, u, then j, adding weights
		/// until the running total reaches the random value. Example: c weights 50 and 30, r weight
		/// 20, total 100; a roll of 60 passes 50, reaches 80 and returns the second c card. The
		/// total also counts cards left out of every list, so a roll can pass all lists and return
		/// null; callers retry on null.
		/// </summary>
		private DorreRioConfigCard GetOnePackCard(string type) {
			Dictionary<string, DorreRioConfigCard> cardsDict = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			List<DorreRioConfigCard> listCCards = new List<DorreRioConfigCard>();
			List<DorreRioConfigCard> listRCards = new List<DorreRioConfigCard>();
			List<DorreRioConfigCard> listECards = new List<DorreRioConfigCard>();
			List<DorreRioConfigCard> listUCards = new List<DorreRioConfigCard>(); // upgrade cards
			List<DorreRioConfigCard> listJCards = new List<DorreRioConfigCard>(); // Jugg king
			double sumWeight = 0;
			foreach (KeyValuePair<string, DorreRioConfigCard> kvp in cardsDict) {
				DorreRioConfigCard ccard = kvp.Value;
				if (ccard.type.Equals("c")) {
					listCCards.Add(ccard);
				} else if (ccard.type.Equals("r")) {
					listRCards.Add(ccard);
				} else if (ccard.type.Equals("e")) {
					listECards.Add(ccard);
				} else if (ccard.type.Equals("u")) {
					listUCards.Add(ccard);
				} else if (ccard.type.Equals("j")) {
					// "j" cards become candidates only when "j" is requested and the player owns
					// no card "1001".
					if (type.Equals("j") && this.IsNotJugg()) {
						listJCards.Add(ccard);
					}
				} 
				sumWeight += ccard.weight;
			}
			// Random.Next excludes its upper bound, and the cast drops any fractional part of the
			// total.
			double ran = random.Next(0, (int)sumWeight);
			double curWeight = 0;
			for (int i = 0; i < listCCards.Count; i++) {
				curWeight += listCCards[i].weight;
				if (curWeight >= ran) {
					return listCCards[i];
				}
			}
			// second
			for (int i = 0; i < listRCards.Count; i++) {
				curWeight += listRCards[i].weight;
				if (curWeight >= ran) {
					return listRCards[i];
				}
			}
			// third
			for (int i = 0; i < listECards.Count; i++) {
				curWeight += listECards[i].weight;
				if (curWeight >= ran) {
					return listECards[i];
				}
			}
			// fourth
			for (int i = 0; i < listUCards.Count; i++) {
				curWeight += listUCards[i].weight;
				if (curWeight >= ran) {
					return listUCards[i];
				}
			}
			// fifth
			if (type.Equals("j")) {
				for (int i = 0; i < listJCards.Count; i++) {
					curWeight += listJCards[i].weight;
					if (curWeight >= ran) {
						return listJCards[i];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns false as soon as any owned entry, at any level, has id "1001".
		/// </summary>
		private bool IsNotJugg() {
			if (this.ownedCards != null && this.ownedCards.Count > 0) {
				foreach (KeyValuePair<string, DorreRioServerCardData> kvp in this.ownedCards) {
					DorreRioServerCardData c = kvp.Value;
					if (c.id.Equals("1001")) {
						return false;
					}
				}
			}
			return true;
		}

		#endregion
		#region pase packs
		/// <summary>
		/// Looks up a purchase definition by key and returns its amount truncated to int, or 0 when
		/// the key is absent.
		/// </summary>
		private int GetCardCount(string cardType) {	
			Dictionary<string, DorreRioConfigPurchaseDef> purchaseDefs = DorreRioConfigManager.Instance.qqConfigPurshaseDefs.purchaseDefsDict;
			if (purchaseDefs.ContainsKey(cardType)) {
				
				DorreRioConfigPurchaseDef purschase = purchaseDefs[cardType];
				return (int) purschase.amount;
			}
			return 0;
		}
		/// <summary>
		/// Draws the configured number of cards, retrying on null; the same card may be drawn more
		/// than once.
		/// </summary>
		private List<DorreRioConfigCard> GetCommonPack() {
			int commonCount = this.GetCardCount(COMMON_PACK_ID);
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			List<string> commonRanId = new List<string>();
			for (int j = 0; j < commonCount;) {
				DorreRioConfigCard cCfg = this.GetOnePackCard(string.Empty);
				if (cCfg == null) {
					continue;
				}
				newCardConfig.Add(cCfg);
				j++;
			}
			return newCardConfig;
		}
		/// <summary>
		/// Wraps a single "r" draw; the list holds whatever GetOnePackCardByType returns.
		/// </summary>
		private List<DorreRioConfigCard> GetOneRarePack() {
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			DorreRioConfigCard cRCfg = this.GetOnePackCardByType("r");
			newCardConfig.Add(cRCfg);
			return newCardConfig;
		}

		private List<DorreRioConfigCard> GetAllCards() {
			Dictionary<string, DorreRioConfigCard> cardsDict = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			List<DorreRioConfigCard> retList = new List<DorreRioConfigCard>();
			foreach (KeyValuePair<string, DorreRioConfigCard> kvp in cardsDict) {
				retList.Add(kvp.Value);
			}
			return retList;
		}
		/// <summary>
		/// The first slot is always an "r" card; the remaining slots come from GetOnePackCard
		/// without "j" candidates, rejecting any id already in the pack. Example: a count of 3
		/// gives one rare plus two other distinct cards. A count of 0 or 1 still yields the one
		/// rare card.
		/// </summary>
		private List<DorreRioConfigCard> GetRarePack() {
			int rareCount = this.GetCardCount(RARE_PACK_ID);
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			// replace first common card with random rare card
			DorreRioConfigCard cRCfg = this.GetOnePackCardByType("r");
			newCardConfig.Add(cRCfg);
			for (int j = 1; j < rareCount;) {
				bool isValid = true;
				DorreRioConfigCard cCfg = this.GetOnePackCard(string.Empty);
				if (cCfg == null) {
					continue;
				}
				foreach (DorreRioConfigCard c in newCardConfig) {
					if (c.id == cCfg.id) {
						isValid = false;
					}
				}
				if (isValid) {
					newCardConfig.Add(cCfg);
					j++;
				}
			}
			return newCardConfig;
		}
		private List<DorreRioConfigCard> GetOneEpicPack() {
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			DorreRioConfigCard cRCfg = this.GetOnePackCardByType("e");
			newCardConfig.Add(cRCfg);
			return newCardConfig;
		}
		/// <summary>
		/// Same scheme as GetRarePack, but the filler draws pass "j", so the "j" cards can appear
		/// while "1001" is unowned.
		/// </summary>
		private List<DorreRioConfigCard> GetEpicPack() {
			int count = this.GetCardCount(EPIC_PACK_ID);
			List<DorreRioConfigCard> newCardConfig = new List<DorreRioConfigCard>();
			// replace first common card with random epic card
			DorreRioConfigCard cRCfg = this.GetOnePackCardByType("e");
			newCardConfig.Add(cRCfg);
			for (int j = 1; j < count;) {
				bool isValid = true;
				DorreRioConfigCard cCfg = this.GetOnePackCard("j"); 
				if (cCfg == null) {
					continue;
				}
				foreach (DorreRioConfigCard c in newCardConfig) {
					if (c.id == cCfg.id) {
						isValid = false;
					}
				}
				if (isValid) {
					newCardConfig.Add(cCfg);
					j++;
				}
			}
			return newCardConfig;
		}

		/// <summary>
		/// Sums weights only over the requested type, so when that type has cards the walk always
		/// reaches a card: the roll is below the truncated total, which the running sum reaches by
		/// the last card. With no cards of that type, Next(0,0) returns 0, the loop does nothing
		/// and null is returned.
		/// </summary>
		public DorreRioConfigCard GetOnePackCardByType(string type) {
			Dictionary<string, DorreRioConfigCard> cardsDict = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			
			List<DorreRioConfigCard> listCCards = new List<DorreRioConfigCard>();
		
			double sumWeight = 0;
			foreach (KeyValuePair<string, DorreRioConfigCard> kvp in cardsDict) {
				DorreRioConfigCard ccard = kvp.Value;
				if (ccard.type.Equals(type)) {
					listCCards.Add(ccard);
					sumWeight += ccard.weight;
				}
			}
			double ran = random.Next(0, (int)sumWeight);
			double curWeight = 0;
			for (int i = 0; i < listCCards.Count; i++) {
				curWeight += listCCards[i].weight;
				if (curWeight >= ran) {
					return listCCards[i];
				}
			}
	
			return null;
		}

		#endregion
		#region for pachages
		/// <summary>
		/// Public overload for package rewards; the double amount is truncated before the private
		/// AddCard runs.
		/// </summary>
		public void AddCard(string cardId, double amout) {
			this.AddCard(cardId, (int) amout);
		} 

		// tutorial gate pack
		public void PaseLuckyPack() {
			Dictionary<string, DorreRioConfigReward> rewards = DorreRioConfigManager.Instance.qqConfigRewards.rewardsDict;
			DorreRioConfigReward reward = rewards["TutorialLuckyPack"];
			this.newCards = new List<string>();
			string[] ids = reward.rewardId.Split(',');
			for (int j = 0; j < ids.Length; j++) {
				this.AddCard(ids[j], 1);
				this.newCards.Add(ids[j]);
			}
		}

		// tutorial gate pack
		public void ParseUpgradePack() {
			this.AddCard("36", 1);
			this.newCards = new List<string>();
			this.newCards.Add("36");
		}
		#endregion
		#endregion
		#region hero cards
		/// <summary>
		/// A full upgrade sets level to 5 unless it is already 5 or more; otherwise the level rises
		/// by one. Unowned ids are ignored, and no copies are spent here; OnCardUpgrade removes the
		/// cost first.
		/// </summary>
		public void UpgradeCard(string cardId, bool isFull) {
			// upgrade card by level

			if (this.ownedCards.ContainsKey(cardId)) {
				DorreRioServerCardData qcard = this.ownedCards[cardId];
				if (isFull) {
					int count = 5 - qcard.level;
					// no need to upgrade card level requires
					if (count <= 0) {
						return;
					}
					qcard.level = 5;
				} else {
					qcard.level += 1;
				}
				this.ownedCards[cardId] = qcard;
			}
		}
		/// <summary>
		/// The three CanUse checks all run before any UseCardForEvolve call, and &amp;&amp; stops
		/// at the first failure, so a missing requirement consumes nothing. Success raises the
		/// target one level, creating it at level 1 if unowned. The indexer throws when the card
		/// has no evolve config.
		/// </summary>
		public void EvolveCard(string cardId) {
			Dictionary<string, DorreRioConfigCardEvolve> cardEvolvesDict = DorreRioConfigManager.Instance.qqConfigCardEvolves.cardEvolvesDict;
			DorreRioConfigCardEvolve evolveCfg = cardEvolvesDict[cardId];
			if (this.CanUseCardForEvolve(evolveCfg.requirement1, 5) && this.CanUseCardForEvolve(evolveCfg.requirement2, 5) && this.CanUseCardForEvolve(evolveCfg.requirement3, 5)
				&& this.UseCardForEvolve(evolveCfg.requirement1, 5) && this.UseCardForEvolve(evolveCfg.requirement2, 5) && this.UseCardForEvolve(evolveCfg.requirement3, 5)) {
				this.CardLevelUp(cardId, 1);
			}
		}

		/// <summary>
		/// The slot number is used as a card id; when it exists in config, AddCard with 0 creates a
		/// level-0 entry, and an entry already owned above level 0 is left with its spares
		/// unchanged.
		/// </summary>
		public void UnlockLegendarySlot(int slot) {
			string cardId = slot.ToString();
			Dictionary<string, DorreRioConfigCard> cardsDict = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			foreach (KeyValuePair<string, DorreRioConfigCard> kvp in cardsDict) {
				DorreRioConfigCard ccard = kvp.Value;
				if (ccard.id.Equals(cardId)) {
					// if level == 0 then add to owned, if level > 0 nothing to do.
					this.AddCard(ccard.id, 0);
				}
			}
		}
		#endregion

		#region card upgrade

		/// <summary>
		/// Each material spends one spare copy; ids without a spare are skipped and earn nothing.
		/// The collected exp plus stored progress is divided by the threshold for the starting
		/// level. Example: threshold 100, progress 30, materials worth 150 give 180, so level rises
		/// by 1 and progress becomes 80. A multi-level gain uses the starting level's threshold
		/// throughout.
		/// </summary>
		public void SacrificeCard(string targetCardId, JSONArray materials) {
			Dictionary<string, DorreRioConfigCard> cardsDict = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
			if (! cardsDict.ContainsKey(targetCardId)) { return; }
			DorreRioConfigCard ccard = cardsDict[targetCardId];
			if (! this.ownedCards.ContainsKey(targetCardId)) { return; }
			DorreRioServerCardData qcard = this.ownedCards[targetCardId];
			// card level
			Dictionary<int, DorreRioConfigCardUpgrade> upgrades = DorreRioConfigManager.Instance.qqConfigCardUpgrades.cardUpgradesDict;
			if (! upgrades.ContainsKey(qcard.level)) {
				return;
			}
			// exp, accordding to the card type
			int needExp = upgrades[qcard.level].GetLimitExpByType(cardsDict[qcard.id].type);
			Dictionary<string, DorreRioConfigCardTypeUpgradeValue> typeDict = DorreRioConfigManager.Instance.qqConfigCardUpgradeValues.cardTypeUpgradeValuesDict;
			int exp = 0;
			for (int i = 0; i < materials.Length; i++) {
				string cid = materials[i].Str;
				if (! this.RemoveCard(cid, 1)) {
					continue;
				}
				string ctype = cardsDict[cid].type;
				exp += (int) typeDict[ctype].value;
			}
			// check current exp
			exp += qcard.upgradeProgress;
			int upgrade = (int) (exp / needExp);
			int remainCurExp = exp % needExp;
			qcard.level += upgrade;
			qcard.upgradeProgress = remainCurExp;
			this.ownedCards[targetCardId] = qcard;
		}

		#endregion
		#region protocols response
		/// <summary>
		/// Changes only the game state from GameStateProvider, saves it, and returns it; card
		/// storage is untouched.
		/// </summary>
		public string OnCardEquip(string heroId) {
			GameStateProvider gameState = GameStateProvider.Instance;
			gameState.ChangeGameStateByHero(heroId);
			gameState.SaveGameStates();

			JSONObject result = new JSONObject();
			result.Add("gameState", new JSONValue(gameState.GenerateJsonObject()));
			return result.ToString();
		}
		
		/// <summary>
		/// Saves and returns the full card list even when the evolve did not happen.
		/// </summary>
		public string OnCardEvovle(JSONObject paramJson) {
			string cardId = paramJson.GetString("cardId");
			this.EvolveCard(cardId); 
			this.SaveCardState();
			
			JSONObject result = new JSONObject();
			result.Add("cards", new JSONValue(this.GenerateJsonArray()));
			return result.ToString();
		}
		
		public string OnCardSacrifice(JSONObject paramJson) {
			string cardId = paramJson.GetString("cardId");
			JSONArray sacrificedCardIds = paramJson.GetArray("sacrificedCardIds");
			this.SacrificeCard(cardId, sacrificedCardIds);
			this.SaveCardState();
			
			JSONObject result = new JSONObject();
			result.Add("cards", new JSONValue(this.GenerateJsonArray()));
			return result.ToString();
		}
		
		/// <summary>
		/// Upgrades only when cost is positive and the spare amount covers it. Example: 4 spares
		/// and cost 3 leave 1 spare and one more level. Otherwise the unchanged list is returned
		/// without saving.
		/// </summary>
		public string OnCardUpgrade(JSONObject paramJson, bool isFull = false) {
			string cardId = paramJson.GetString("cardId");
			int cost = (int) paramJson.GetNumber("cardCost");
			if (cost > 0 && this.RemoveCard(cardId, cost)) {
				this.UpgradeCard(cardId, isFull);
				this.SaveCardState();
			}
			
			JSONObject result = new JSONObject();
			result.Add("cards", new JSONValue(this.GenerateJsonArray()));
			return result.ToString();
		}
		
		/// <summary>
		/// The "cardSlotUnlock" price is passed negated to ChangeGameStateByGem and saved before
		/// the level-0 card entry is added.
		/// </summary>
		public string OnCardSlotBuyUnlock(JSONObject paramJson) {
			string cardId = paramJson.GetString("cardId");
			// put game state about owned cards to client
			Dictionary<string, DorreRioConfigPrice> prices = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict;
			DorreRioConfigPrice price = prices["cardSlotUnlock"];
			
			GameStateProvider gameState = GameStateProvider.Instance;
			gameState.ChangeGameStateByGem(-price.price);
			gameState.SaveGameStates();
			
			// update to client
			this.AddCard(cardId, 0);
			this.SaveCardState();
			
			JSONObject result = new JSONObject();
			result.Add("gameState", new JSONValue(gameState.GenerateJsonObject()));
			result.Add("cards", new JSONValue(this.GenerateJsonArray()));
			return result.ToString();
		}
		
		/// <summary>
		/// The game state change comes before the pack is opened, and both stores are saved before
		/// the response, which carries the new ids and the full card list.
		/// </summary>
		public string OnCardGetPack(string packName) {
			// save saveGame then SavePurchase to update server savegame, don't care for client send savegame
			GameStateProvider gameState = GameStateProvider.Instance;
			gameState.ChangeGameStateByPackName(packName);
			this.PasePack(packName);
			gameState.SaveGameStates();
			this.SaveCardState();
			
			JSONObject result = new JSONObject();
			result.Add("gameState", new JSONValue(gameState.GenerateJsonObject()));
			result.Add("newCards", new JSONValue(this.GenerateNewJsonArray()));
			result.Add("cards", new JSONValue(this.GenerateJsonArray()));
			return result.ToString();
		}
		
		/// <summary>
		/// Opens the pack and saves cards without changing the game state or returning a response.
		/// </summary>
		public void OnCardGetIapPack(string packName) {
			this.PasePack(packName);
			this.SaveCardState();
		}	

		/// <summary>
		/// Makes this card the only new card; nothing is saved here.
		/// </summary>
		public void OnCardBuyCard(string cardId, int amount = 1) {
			this.newCards = new List<string>();
			this.AddCard(cardId, amount);
			this.newCards.Add(cardId);
		}
		#endregion
		#region get information
		/// <summary>
		/// Compares against the purchase definition whose key is the card id; with no such
		/// definition the count is 0.
		/// </summary>
		protected bool CanCardUpgrade(string cardId, int cost) {
			int count = this.GetCardCount(cardId);
			return count >= cost;
		}
		#endregion
	}
}
