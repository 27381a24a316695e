/*
 * Supplies every English piece of text the game shows, by overriding the members of Language so
 * that each returns either a fixed phrase or a phrase built from the values in its params array.
 * Nothing changes after construction: the only field is a read-only character set filled once by
 * its initializer, so members can be called in any order and any number of times with the same
 * results. Parameterized members fill a slot only when the argument count exactly matches what
 * that member expects, and otherwise leave the slot empty. Besides the text, the class reports a
 * display name, a three-letter language code and the character set through UsedCharacters.
 */
using System;
using System.Collections.Generic;

namespace Boomlagoon.Localization
{
	/// <summary>
	/// Concrete English language. No override reads another member or any shared state, so each
	/// text can be changed on its own. A change to how a member handles its arguments should keep
	/// the shared count check, because callers get an empty slot rather than an error when they
	/// pass the wrong number of values.
	/// </summary>
	public class English : Language
	{
		/// <summary>
		/// Store all the characters that we use in this Language
		/// </summary>
		private readonly HashSet<char> usedCharacters = new HashSet<char>() {
			'：',
			'£',
			'$',
			'(',
			',',
			'0',
			'甲',
			'4',
			'·',
			'8',
			'<',
			'@',
			'D',
			'H',
			'L',
			'P',
			'T',
			'X',
			'\\',
			'd',
			'h',
			'l',
			'p',
			't',
			'x',
			'！',
			'的',
			'#',
			'\'',
			'+',
			'€',
			'/',
			'3',
			'7',
			'?',
			'C',
			'Ä',
			'G',
			'K',
			'O',
			'S',
			'W',
			'c',
			'ä',
			'g',
			'k',
			'&',
			'o',
			's',
			'w',
			'。',
			'王',
			'，',
			'"',
			'…',
			'肩',
			'.',
			'2',
			'6',
			':',
			'>',
			'品',
			'B',
			'F',
			'É',
			'J',
			'N',
			'R',
			'V',
			'Z',
			'b',
			'f',
			'é',
			'j',
			'n',
			'饰',
			'r',
			'v',
			'z',
			'~',
			'名',
			'’',
			'帝',
			'？',
			'!',
			'%',
			')',
			'-',
			'1',
			'5',
			'9',
			'=',
			'A',
			'E',
			'I',
			'M',
			'Q',
			'U',
			'字',
			'Ö',
			'Y',
			'a',
			'e',
			'i',
			'm',
			'q',
			'u',
			'ö',
			'y'
		};

		/// <summary>
		/// Gives a readable name, so formatting this object as text shows the word English instead
		/// of the default Object.ToString result, which is the full type name including its
		/// namespace.
		/// </summary>
		public override string ToString()
		{
			return "English";
		}

		/// <summary>
		/// Returns the ISO 639-3 three-letter code for English. The params array exists only to
		/// match the shared signature and is never read, so any arguments, or none, give the same
		/// code.
		/// </summary>
		public override string ISO_639_3(params object[] parameters)
		{
			return "eng";
		}
		#region 0 基础 0_GenericMessages

		/// <summary>
		/// Maps the empty key to a zero-length string rather than null, so callers can concatenate
		/// or measure the result without a null check.
		/// </summary>
		public override string NullString(params object[] parameters)
		{
			return string.Empty;
		}

		#endregion

		#region 1 主界面 1_MainMenu

		/// <summary>
		/// Fixed main-menu labels. Like every fixed-text member in this class, the result ignores
		/// the params array, so calling with no arguments or several gives the same string.
		/// </summary>
		public override string MainMenuHighScore(params object[] parameters)
		{
			return "HIGH SCORE";
		}
		public override string MainMenuFacebook(params object[] parameters)
		{
			return "Connect to Facebook to compete with friends!";
		}
		public override string MainMenuPrizesTitle(params object[] parameters)
		{
			return "Prizes";
		}
		public override string MainMenuInviteMoreFriends(params object[] parameters)
		{
			return "Invite more friends!";
		}
		/// <summary>
		/// The space before the parameter list is only layout; the member is an ordinary override
		/// like its neighbours.
		/// </summary>
		public override string MainMenuTournamentTitle (params object[] parameters)
		{
			return "TOURNAMENT";
		}

		#endregion

		#region 2 卡片进化 2_CardEvolve

		/// <summary>
		/// Appends the single argument after the prefix and its space. Example: (3) gives UPGRADE
		/// 3. With no argument, or with two, the slot is empty and the result keeps its trailing
		/// space. A one-element array holding null throws NullReferenceException from ToString, and
		/// a null params array throws from Length.
		/// </summary>
		public override string UpgradeEvolveTopic (params object[] parameters)
		{
			return "UPGRADE " + (parameters.Length != 1 ? 
			                     	string.Empty : 
			                     	parameters[0].ToString ()
			);
		}

		/// <summary>
		/// Here the argument leads: (4) yields 4 EXTRA CARDS, while a wrong count yields the suffix
		/// with a leading space. ToString runs under the current culture, so a double such as 1.5
		/// may print with a comma as the decimal mark in some cultures.
		/// </summary>
		public override string CardDetailDialogExtraCards (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString ()) + 
			        " EXTRA CARDS";
		}

		/// <summary>
		/// Evolve-result dialog texts: a heading, a description and two button captions, all fixed.
		/// </summary>
		public override string CardEvolveResult (params object[] parameters)
		{
			return "EVOLVE!";
		}

		public override string CardEvolveResultDesc (params object[] parameters)
		{
			return "Your cards are ready to be evolved!";
		}

		public override string CardEvolveResultEvolveButton (params object[] parameters)
		{
			return "EVOLVE";
		}

		public override string CardEvolveResultLaterButton (params object[] parameters)
		{
			return "LATER";
		}

		/// <summary>
		/// Caption for a locked card slot; it takes no count, unlike the key-count message further
		/// down.
		/// </summary>
		public override string CardEvolveLockedCard (params object[] parameters)
		{
			return "UNLOCK";
		}

		/// <summary>
		/// The legendary and ultimate slot members come in parallel pairs, so a wording change to
		/// one usually needs a matching change to its partner.
		/// </summary>
		public override string CardEvolveLegendarySlot (params object[] parameters)
		{
			return "LEGENDARY SLOT";
		}

		public override string CardEvolveUltimateSlot (params object[] parameters)
		{
			return "ULTIMATE SLOT";
		}
		
		public override string CardEvolveOpenNowButton (params object[] parameters)
		{
			return "OPEN NOW";
		}

		public override string CardEvolveOpenButton (params object[] parameters)
		{
			return "OPEN";
		}
		
		public override string CardEvolveAskButton (params object[] parameters)
		{
			return "Ask";
		}

		public override string CardEvolveAskDesc (params object[] parameters)
		{
			return "ASK FOR KEYS";
		}

		public override string CardEvolveMissingCard (params object[] parameters)
		{
			return "MISSING CARD";
		}

		/// <summary>
		/// The required level is written into the literal; no argument can change the number this
		/// label shows.
		/// </summary>
		public override string CardEvolveLevelRequired (params object[] parameters)
		{
			return "LEVEL 5 REQUIRED";
		}

		/// <summary>
		/// Fixed caption; it carries no level count, unlike the attribute labels that take one.
		/// </summary>
		public override string CardEvolveMaxUpgrade(params object[] parameters)
		{
			return "UPGRADE TO MAX";
		}

		public override string CardEvolveLegendaryCardTitle (params object[] parameters)
		{
			return "LEGENDARY CARD";
		}

		public override string CardEvolveUltimateCardTitle (params object[] parameters)
		{
			return "ULTIMATE CARD";
		}

		/// <summary>
		/// Builds the missing-key count message: (12) yields You are missing 12 keys!. With a wrong
		/// count both neighbouring literals keep their spaces, so the result has a double space
		/// where the number would be.
		/// </summary>
		public override string CardEvolveYouAreMissingPowder (params object[] parameters)
		{
			return "You are missing " + (parameters.Length != 1 ? 
			                             		string.Empty : 
			                             		parameters[0].ToString()) +
			 		" keys!";
		}

		/// <summary>
		/// Social-login prompts for the two slot kinds differ only in the slot name; neither takes
		/// arguments.
		/// </summary>
		public override string CardEvolveFacebookFriendHelp (params object[] parameters)
		{
			return "Connect to Facebook and ask friends to help you unlock this Legendary Slot!";
		}

		public override string CardEvolveFacebookFriendHelpUltimate (params object[] parameters)
		{
			return "Connect to Facebook and ask friends to help you unlock this Ultimate Slot!";
		}

		/// <summary>
		/// Notice that a slot can be opened; the slot kind is fixed in each of the two members
		/// rather than passed in.
		/// </summary>
		public override string CardEvolveLegendarySlotOpen (params object[] parameters)
		{
			return "Legendary Slot is now ready to be opened!";
		}

		public override string CardEvolveUltimateSlotOpen (params object[] parameters)
		{
			return "Ultimate Slot is now ready to be opened!";
		}

		/// <summary>
		/// Heading text only; the list of friends is not built here.
		/// </summary>
		public override string CardEvolveFriendsWhoHelped (params object[] parameters)
		{
			return "Friends who helped you";
		}

		public override string CardEvolveCancelAll (params object[] parameters)
		{
			return "CANCEL ALL";
		}
		
		/// <summary>
		/// Short type tags for the two upgrade kinds, returned in capitals to match the other
		/// evolve captions.
		/// </summary>
		public override string CardEvolveUpgradeTypeLeg (params object[] parameters)
		{
			return "LEGENDARY";
		}

		public override string CardEvolveUpgradeTypeUlt (params object[] parameters)
		{
			return "ULTIMATE";
		}
		
		/// <summary>
		/// The card count is fixed in the literal; a change to the count rule needs a change to
		/// this text.
		/// </summary>
		public override string CardEvolveLegendaryRequirement (params object[] parameters)
		{
			return "COLLECT 10 CARDS TO ACTIVATE";
		}

		/// <summary>
		/// Like the legendary requirement, the number of cards is part of the text, not an
		/// argument.
		/// </summary>
		public override string CardEvolveUltimateRequirement (params object[] parameters)
		{
			return "COLLECT THE FIRST 3 LEGENDARY CARDS TO ACTIVATE";
		}

		/// <summary>
		/// The two requirement texts name a hero in sentence case, unlike the capitalised
		/// requirement captions just above.
		/// </summary>
		public override string CardEvolveJuggFireRequirement (params object[] parameters)
		{
			return "Active with Swordmaster";
		}
		
		public override string CardEvolveTinyFireRequirement (params object[] parameters)
		{
			return "Active with Tiny";
		}

		#endregion

		#region 3 成就页面 3_Achievement

		/// <summary>
		/// Achievement screen captions, each a fixed string independent of the achievement being
		/// shown.
		/// </summary>
		public override string AchievementUnlocked (params object[] parameters)
		{
			return "Achievement Unlocked!";
		}

		public override string AchievementTitleText (params object[] parameters)
		{
			return "ACHIEVEMENTS";
		}

		/// <summary>
		/// Returns the same word as TournamentReward; the two are separate members, so each can be
		/// reworded without affecting the other.
		/// </summary>
		public override string AchievementReward (params object[] parameters)
		{
			return "REWARD";
		}

		public override string AchievementClaimReward (params object[] parameters)
		{
			return "CLAIM REWARD";
		}

		public override string AchievementAchieved (params object[] parameters)
		{
			return "ACHIEVED!";
		}

		/// <summary>
		/// Pairs with AchievementAchieved above and AchievementNotAchieved further down; all three
		/// are fixed status words.
		/// </summary>
		public override string AchievementNotCompleted (params object[] parameters)
		{
			return "NOT COMPLETED";
		}

		#endregion

		#region 4 自定义界面 4_Collection

		/// <summary>
		/// Collection screen captions, upper case, no arguments.
		/// </summary>
		public override string CollectionButtonCardShop (params object[] parameters)
		{
			return "SHOP";
		}

		public override string CollectionSlotSelectCard (params object[] parameters)
		{
			return "SELECT CARD";
		}

		/// <summary>
		/// Equip and unequip are separate members, so the caller picks the member to match the card
		/// state; neither reads its arguments.
		/// </summary>
		public override string CollectionCardEquip (params object[] parameters)
		{
			return "EQUIP";
		}

		public override string CollectionCardUnequip (params object[] parameters)
		{
			return "UNEQUIP";
		}

		public override string CollectionCardUpgrade (params object[] parameters)
		{
			return "UPGRADE";
		}

		public override string CollectionPurchaseContinue (params object[] parameters)
		{
			return "CONTINUE";
		}

		public override string CollectionCardEquipped (params object[] parameters)
		{
			return "EQUIPPED";
		}

		/// <summary>
		/// Fixed caption; the level limit itself is not part of this text.
		/// </summary>
		public override string CollectionCardMaxLevel (params object[] parameters)
		{
			return "MAX LEVEL";
		}

		#endregion

		#region 5 抽卡 5_CardShop

		/// <summary>
		/// Card-pack names and their descriptions are separate members, so names and blurbs can be
		/// placed in different labels.
		/// </summary>
		public override string CardShopLuckyPack (params object[] parameters)
		{
			return "LUCKY";
		}

		public override string CardShopEpicPack (params object[] parameters)
		{
			return "EPIC";
		}

		public override string CardShopRarePack (params object[] parameters)
		{
			return "RARE";
		}

		/// <summary>
		/// Fixed descriptions; the rarity words match the pack names returned above.
		/// </summary>
		public override string CardShopLuckyPackDesc (params object[] parameters)
		{
			return "Chance for RARE and EPIC!";
		}

		public override string CardShopEpicPackDesc (params object[] parameters)
		{
			// Fixed blurb, the same for every call.
			return "Guaranteed EPIC and unique!";
		}

		public override string CardShopRarePackDesc (params object[] parameters)
		{
			return "Guaranteed RARE card!";
		}

		public override string CardShopButtonBuy (params object[] parameters)
		{
			return "BUY";
		}


		/// <summary>
		/// The two blank lines above this member do not affect it; it is a plain fixed caption.
		/// </summary>
		public override string CardShopPackPurchased (params object[] parameters)
		{
			return "PACK PURCHASED";
		}

		/// <summary>
		/// Sold-out notice, independent of which pack is sold out.
		/// </summary>
		public override string CardShopSoldOut (params object[] parameters)
		{
			return "ALL SOLD OUT!";
		}

		#endregion

		#region 6 Facebook连接 6_Facebook

		/// <summary>
		/// Social-login texts; the decline and accept captions are short button words that pair
		/// with the prompt.
		/// </summary>
		public override string FacebookConnect (params object[] parameters)
		{
			return "Connect to Facebook!";
		}

		/// <summary>
		/// Variant of the login prompt used for the tournament feature; fixed text.
		/// </summary>
		public override string FacebookConnectTournament (params object[] parameters)
		{
			return "Connect to Enable Tournament!";
		}

		public override string FacebookDecline (params object[] parameters)
		{
			return "No";
		}

		public override string FacebookAccept (params object[] parameters)
		{
			return "Connect";
		}

		/// <summary>
		/// Invitation text sent to friends; it takes no name or score.
		/// </summary>
		public override string FacebookInvitationText (params object[] parameters)
		{
			return "Come and play Monsu with me!";
		}

		#endregion

		#region 7 购买界面 7_GemShop

		/// <summary>
		/// Heading for the coin-shortage dialog; the count appears only in GemPromptDesc.
		/// </summary>
		public override string GemPromptNotEnough (params object[] parameters)
		{
			return "NOT ENOUGH COINS!";
		}

		/// <summary>
		/// Builds a two-line prompt: (250) yields You are missing 250 coins! followed by two
		/// spaces, a line break and Get them now for. The empty literal between the count and the
		/// rest adds nothing. The text stops at for with no trailing space.
		/// </summary>
		public override string GemPromptDesc (params object[] parameters)
		{
			return "You are missing " + (parameters.Length != 1 ? 
			                             	string.Empty : 
			                             	parameters[0].ToString() ) + "" + 
			                             	" coins!  \n Get them now for";
		}

		#endregion

		#region 8 主菜单 8_RootMenus

		/// <summary>
		/// Root-menu and daily-reward captions, all fixed.
		/// </summary>
		public override string LoadoutWeeklyMissionCurrent (params object[] parameters)
		{
			return "CURRENT MISSION";
		}

		public override string LoadoutCustomizationBuy (params object[] parameters)
		{
			return "BUY";
		}

		/// <summary>
		/// Daily-reward popup texts: a title, three status words and a description, none of which
		/// reads its arguments.
		/// </summary>
		public override string RewardPopupTitle (params object[] parameters)
		{
			return "DAILY REWARDS";
		}

		public override string RewardPopupReceived (params object[] parameters)
		{
			return "RECEIVED";
		}

		public override string RewardPopupNextUp (params object[] parameters)
		{
			return "NEXT UP";
		}

		public override string RewardPopupUpcoming (params object[] parameters)
		{
			return "UPCOMING";
		}

		/// <summary>
		/// Fixed description; the reward amounts are not part of this text.
		/// </summary>
		public override string RewardPopupDesc (params object[] parameters)
		{
			return "Finish the Bonus Missions every day in time to get even better rewards!";
		}

		public override string LoadoutMissionTimeleft (params object[] parameters)
		{
			return "TIME LEFT";
		}

		/// <summary>
		/// Status captions for a bonus mission, fixed strings.
		/// </summary>
		public override string LoadoutMissionBonusMissed (params object[] parameters)
		{
			return "BONUS MISSED!";
		}

		public override string LoadoutMissionBonusActivate (params object[] parameters)
		{
			return "REACTIVATE";
		}

		/// <summary>
		/// Needs exactly two arguments, hours then minutes: (2, 15) yields 2h 15min. Each slot
		/// repeats the count test on its own, so with one argument both slots blank out and the
		/// result is h min. No padding is applied, so (2, 5) gives 2h 5min.
		/// </summary>
		public override string LoadoutBonusMissionTimerHours (params object[] parameters)
		{
			return (parameters.Length != 2 ? 
			        	string.Empty : 
			        	parameters[0].ToString() ) + "h " + 
			 		(parameters.Length != 2 ? 
			 			string.Empty : 
			 			parameters[1].ToString() ) + "min";
		}

		/// <summary>
		/// (45) yields 45min with no space before the unit. Passing two values is not tolerated:
		/// the slot blanks and only min remains.
		/// </summary>
		public override string LoadoutBonusMissionTimerMinutes (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + "min";
		}

		#endregion

		#region 9 好友消息 9_RootMenus

		/// <summary>
		/// Message inbox captions; the two button words are fixed.
		/// </summary>
		public override string MessagesTitle (params object[] parameters)
		{
			return "MESSAGES";
		}

		public override string MessagesButtonGrr (params object[] parameters)
		{
			return "Grr!";
		}

		public override string MessagesButtonOK (params object[] parameters)
		{
			return "OK";
		}

		/// <summary>
		/// Shown when the inbox is empty; fixed sentence with a final full stop.
		/// </summary>
		public override string MessagesNoNew (params object[] parameters)
		{
			return "No new messages.";
		}

		/// <summary>
		/// Takes two arguments, a name then a score, and puts the score last: (Player2, 1200)
		/// yields Player2 just beat you with a score of 1200. With only one argument both slots are
		/// empty, leaving the middle phrase with a leading space.
		/// </summary>
		public override string MessagesBragMessage (params object[] parameters)
		{
			return (parameters.Length != 2 ? 
			        		string.Empty : 
			        		parameters[0].ToString()) + 
			        " just beat you with a score of " + 
			        (parameters.Length != 2 ? 
			        		string.Empty : 
			        		parameters[1].ToString());
		}

		/// <summary>
		/// One argument, the sender's name, leads the sentence: (Player2) yields Player2 requested
		/// a heart from you!. A missing name leaves the sentence starting with a space.
		/// </summary>
		public override string MessagesGiftRequest (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        		string.Empty : 
			        		parameters[0].ToString()) + 
			        	" requested a heart from you!";
		}

		/// <summary>
		/// Gift-claim message built like the request above; only the tail differs.
		/// </summary>
		public override string MessagesGiftClaim (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + 
			        	" sent you a heart as a gift!";
		}

		/// <summary>
		/// Key-request message for the legendary slot; (Player2) yields Player2 requested a key to
		/// open a Legendary Slot!.
		/// </summary>
		public override string MessagesLegRequest (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + 
			 	" requested a key to open a Legendary Slot!";
		}

		/// <summary>
		/// Counterpart of the request above, shown when the key has been sent; same single-name
		/// rule.
		/// </summary>
		public override string MessagesLegMessage (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + 
			 	" sent a key to your Legendary Slot!";
		}

		/// <summary>
		/// Same shape as the legendary request, with the article an before Ultimate in the fixed
		/// tail.
		/// </summary>
		public override string MessagesUltRequest (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + 
			 	" requested a key to open an Ultimate Slot!";
		}

		/// <summary>
		/// Sent-key message for the ultimate slot; one name argument, otherwise a leading space.
		/// </summary>
		public override string MessagesUltMessage (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        	string.Empty : 
			        	parameters[0].ToString()) + 
			 	" sent a key to your Ultimate Slot!";
		}

		/// <summary>
		/// Wraps the name in a question: (Player2) yields Would you like to request a heart from
		/// Player2?. With a wrong count the question mark follows the space directly.
		/// </summary>
		public override string MessagesRequestConfirmation (params object[] parameters)
		{
			return "Would you like to request a heart from " + (parameters.Length != 1 ? 
			                                                    	string.Empty : 
			                                                    	parameters[0].ToString()) + "?";
		}

		public override string MessagesRequestButton (params object[] parameters)
		{
			return "Request";
		}

		#endregion

		#region 10 Twitter 10_Twitter

		public override string TwitterGenericMessage (params object[] parameters)
		{
			return "I just scored " + (parameters.Length != 1 ? 
			                           		string.Empty : 
			                           		parameters[0].ToString()) + 
			        " points in @MonsuGame! Download for FREE: AppStore.com/Boomlagoon/Monsu";
		}

		#endregion

		#region 11 结算界面部分 11_ResultMenus

		/// <summary>
		/// Generic error title and description, fixed strings used for any failure.
		/// </summary>
		public override string GenericErrorTitle (params object[] parameters)
		{
			return "ERROR";
		}

		public override string GenericErrorDesc (params object[] parameters)
		{
			return "Something went wrong, restarting! Sorry!";
		}

		/// <summary>
		/// Result screen labels; the score and coin values themselves are not part of these texts.
		/// </summary>
		public override string ResultScoreDisplay (params object[] parameters)
		{
			return "Score";
		}

		public override string ResultCoinsDisplay (params object[] parameters)
		{
			return "Coins";
		}

		/// <summary>
		/// Both an upper-case label and a sentence-case title exist for the personal best; they are
		/// separate members.
		/// </summary>
		public override string ResultPersonalBest (params object[] parameters)
		{
			return "PERSONAL BEST";
		}

		public override string ResultNoCardSelected (params object[] parameters)
		{
			return "NO CARD SELECTED";
		}

		public override string ResultBragDesc (params object[] parameters)
		{
			return "You beat your friend's score!";
		}

		public override string ResultBragButton (params object[] parameters)
		{
			return "BRAG";
		}

		public override string ResultPersonalBestTitle (params object[] parameters)
		{
			return "Personal Best!";
		}

		public override string ResultPersonalBestButton (params object[] parameters)
		{
			return "Groovy!";
		}

		/// <summary>
		/// Mission-result captions; the reward count is not embedded in any of them.
		/// </summary>
		public override string ResultMissionButtonClaim (params object[] parameters)
		{
			return "CLAIM";
		}

		public override string ResultMissionRewardCards (params object[] parameters)
		{
			return "CARDS!";
		}

		/// <summary>
		/// Returns a label ending with a colon, so the reward value shown next to it needs its own
		/// spacing.
		/// </summary>
		public override string ResultMissionRewardGems (params object[] parameters)
		{
			return "Reward:";
		}

		public override string ResultMissionButtonOK (params object[] parameters)
		{
			return "Got it!";
		}

		/// <summary>
		/// The restart button caption is a single word and ignores its arguments.
		/// </summary>
		public override string ResultButtonRestart (params object[] parameters)
		{
			return "RUN";
		}

		public override string ResultButtonChangeCards (params object[] parameters)
		{
			return "CHANGE CARDS";
		}

		/// <summary>
		/// Two completion captions exist, one general and one for the mission map.
		/// </summary>
		public override string ResultMissionCompleted (params object[] parameters)
		{
			return "MISSION COMPLETED!";
		}

		public override string ResultMissionMapCompleted (params object[] parameters)
		{
			return "COMPLETED!";
		}

		public override string ResultMissionCompletedButton (params object[] parameters)
		{
			return "Cool!";
		}

		public override string ResultNextToBeat (params object[] parameters)
		{
			return "NEXT TO BEAT";
		}


		/// <summary>
		/// Caption for the share button on the personal-best view; no arguments.
		/// </summary>
		public override string ResultPersonalBestShareTwitter (params object[] parameters)
		{
			return "Share";
		}

		public override string ResultYourBest (params object[] parameters)
		{
			return "YOUR BEST";
		}

		/// <summary>
		/// Friend-list captions; singular and plural invite texts are separate members, so the
		/// caller chooses by count.
		/// </summary>
		public override string ResultListYou (params object[] parameters)
		{
			return "You";
		}

		public override string ResultListInviteFriend (params object[] parameters)
		{
			return "Invite friend";
		}

		public override string ResultListInviteFriends (params object[] parameters)
		{
			return "Invite friends";
		}

		/// <summary>
		/// Pack purchase prompts, one per pack kind, each ending with an exclamation mark.
		/// </summary>
		public override string ResultGetLucky (params object[] parameters)
		{
			return "BUY LUCKY PACK!";
		}

		public override string ResultEpicPack (params object[] parameters)
		{
			return "BUY EPIC PACK!";
		}

		public override string ResultRarePack (params object[] parameters)
		{
			return "BUY RARE PACK!";
		}

		/// <summary>
		/// Result headlines; each numbered member returns one fixed sentence, so choosing among
		/// them is up to the caller.
		/// </summary>
		public override string ResultTopic1 (params object[] parameters)
		{
			return "Monsterrific run!";
		}

		public override string ResultTopic2 (params object[] parameters)
		{
			return "That was brawlsome!";
		}

		public override string ResultTopic4 (params object[] parameters)
		{
			return "That was awesome! Do it again!";
		}

		public override string ResultTopic5 (params object[] parameters)
		{
			return "May the Diamonds be with you!";
		}

		public override string ResultTopic6 (params object[] parameters)
		{
			return "Beautiful, beautiful score!";
		}

		public override string ResultTopic7 (params object[] parameters)
		{
			return "You did very well!";
		}

		public override string ResultTopic8 (params object[] parameters)
		{
			return "Great! How did you run so far?";
		}

		public override string ResultTopic9 (params object[] parameters)
		{
			return "Run, Monsu, run!";
		}

		public override string ResultTopic10 (params object[] parameters)
		{
			return "That's a lot of shiny diamonds!";
		}

		#endregion

		#region 12 设置界面 12_Settings

		/// <summary>
		/// Settings captions for the social-login button; the three states are separate members.
		/// </summary>
		public override string SettingsFacebookConnect (params object[] parameters)
		{
			return "CONNECT";
		}

		public override string SettingsFacebookDisconnect (params object[] parameters)
		{
			return "DISCONNECT";
		}

		public override string SettingsFacebookConnected (params object[] parameters)
		{
			return "CONNECTED";
		}

		public override string SettingsSound (params object[] parameters)
		{
			return "SOUND";
		}

		public override string SettingsCredits (params object[] parameters)
		{
			return "CREDITS";
		}

		public override string SettingsTitle (params object[] parameters)
		{
			return "SETTINGS";
		}

		/// <summary>
		/// Bind and bound are separate members, chosen by the caller according to link state.
		/// </summary>
		public override string SettingsGameCenterBind (params object[] parameters)
		{
			return "BIND";
		}

		public override string SettingsGameCenterBound (params object[] parameters)
		{
			return "BOUND";
		}

		#endregion

		#region 13 购买界面 13_SettingsPurchase

		/// <summary>
		/// Currency names for the shop tabs; the energy tab is labelled with the hearts word.
		/// </summary>
		public override string CurrencyShopCoins (params object[] parameters)
		{
			return "COINS";
		}

		public override string CurrencyShopGems (params object[] parameters)
		{
			return "GEMS";
		}

		public override string CurrencyShopEnergy (params object[] parameters)
		{
			// Although the member name says energy, the returned word is HEARTS, matching the
			// heart dialogs elsewhere in the class.
			return "HEARTS";
		}

		public override string CurrencyShopButtonBuy (params object[] parameters)
		{
			return "BUY";
		}

		/// <summary>
		/// Value badges for shop items, each a fixed upper-case string.
		/// </summary>
		public override string CurrencyShopValueLabelBest (params object[] parameters)
		{
			return "BEST VALUE";
		}

		public override string CurrencyShopValueLabelRecommend (params object[] parameters)
		{
			return "RECOMMEND";
		}

		public override string CurrencyShopValueLabelPopular (params object[] parameters)
		{
			return "MOST POPULAR";
		}

		/// <summary>
		/// (GEMS) yields NOT ENOUGH GEMS!. The argument is inserted as given, so the caller
		/// controls its case: gems in lower case stays lower case.
		/// </summary>
		public override string CurrencyShopNotEnough (params object[] parameters)
		{
			return "NOT ENOUGH " + (parameters.Length != 1 ? 
			                        	string.Empty : 
			                        	parameters[0].ToString()) + "!";
		}

		public override string CurrencyShopFree (params object[] parameters)
		{
			return "FREE";
		}

		#endregion

		#region 14 锦标赛界面 14_TournamentEnd

		/// <summary>
		/// Tournament-end dialog texts, all fixed.
		/// </summary>
		public override string TournamentEndTitle (params object[] parameters)
		{
			return "TOURNAMENT HAS ENDED!";
		}

		public override string TournamentReward (params object[] parameters)
		{
			return "REWARD";
		}

		public override string TournamentClaim (params object[] parameters)
		{
			return "Claim Reward";
		}

		#endregion

		#region 15 战斗界面 15_Ingame

		/// <summary>
		/// Shows the in-game gem-shortage heading; the number of missing gems appears only in
		/// GemDialogYouAreMissing.
		/// </summary>
		public override string IngameGemShopTitle (params object[] parameters)
		{
			return "NOT ENOUGH GEMS!";
		}

		public override string IngameReviveButton (params object[] parameters)
		{
			return "Continue?";
		}

		/// <summary>
		/// In-game overlay captions, fixed strings.
		/// </summary>
		public override string IngamePaused (params object[] parameters)
		{
			return "PAUSED";
		}

		public override string IngameScore (params object[] parameters)
		{
			return "Score";
		}

		public override string IngameLoading (params object[] parameters)
		{
			return "Loading...";
		}

		/// <summary>
		/// Fixed text placed among the in-game captions; it returns the same words wherever it is
		/// used.
		/// </summary>
		public override string CurrencyShopYouHave (params object[] parameters)
		{
			return "You have";
		}

		public override string IngameMissionCompleted (params object[] parameters)
		{
			return "Mission Completed!";
		}

		#endregion

		#region 16 推送消息设置 16_PushNotifications

		/// <summary>
		/// Push notification texts. Only the two friend messages take an argument; the rest are
		/// fixed.
		/// </summary>
		public override string PushNewMessages (params object[] parameters)
		{
			return "New messages are waiting for you. Go check them out!";
		}

		/// <summary>
		/// (Player2) yields Your friend Player2 is now playing, followed by the fixed game name and
		/// an exclamation mark. A wrong count leaves a double space after friend.
		/// </summary>
		public override string PushFriendConnectedToFacebook (params object[] parameters)
		{
			return "Your friend " + (parameters.Length != 1 ? 
			                         	string.Empty : 
			                         	parameters[0].ToString()) + 
			       " is now playing Monsu!";
		}

		/// <summary>
		/// Same single-name rule as the notice above; the name sits between Your friend and the
		/// fixed tail.
		/// </summary>
		public override string PushFriendBrag (params object[] parameters)
		{
			return "Your friend " + (parameters.Length != 1 ? 
			                         	string.Empty : 
			                         	parameters[0].ToString()) + 
			       			" just beat your score in the Tournament!";
		}

		/// <summary>
		/// Fixed reminder; the remaining time is not included.
		/// </summary>
		public override string PushBonusMission (params object[] parameters)
		{
			return "Bonus Mission timer is about to run out. Don't miss out!";
		}

		/// <summary>
		/// The three retention messages differ only in text; the day count is in each member's
		/// name, not an argument.
		/// </summary>
		public override string OneDayRetention (params object[] parameters)
		{
			return "Monsu's diamonds got stolen again. Come back and help him get them back!";
		}

		public override string SevenDayRetention (params object[] parameters)
		{
			return "Your cards are collecting dust in the library. Come back and run!";
		}

		public override string ThirtyDayRetention (params object[] parameters)
		{
			return "Monsu still has a lot of cards to discover!";
		}

		public override string PushHeartsFull (params object[] parameters)
		{
			return "Hearts are fully regenerated. Time to run!";
		}

		public override string PushNewWeeklyTournament (params object[] parameters)
		{
			return "New Tournament has started. Claim your reward and access new missions!";
		}

		#endregion

		#region 17饰品描述文本 

		
		/// <summary>
		/// Item descriptions grouped by body slot: hand, hat, chest and feet. Each returns one
		/// fixed sentence.
		/// </summary>
		public override string CustomizationHandTeddyBear (params object[] parameters)
		{
			return "This cute, cuddly and sweet teddy has been squeezed so many times it's dripping sugar.";
		}
		
		public override string CustomizationHandKnight (params object[] parameters)
		{
			return "Found from the attic, these old Knight's Gloves are meant to be used when you need something in a serious battle.";
		}
		
		public override string CustomizationHandOrc (params object[] parameters)
		{
			return "Investigations show that holding a bone in your hand makes you more badass.";
		}
		
		public override string CustomizationHandBriefcase (params object[] parameters)
		{
			return "This briefcase is said to include the secrets of the family legacy. Too bad it's locked.";
		}
		
		public override string CustomizationHandTeddy (params object[] parameters)
		{
			return "Teddy's hand warmers are meant to be used in low temperatures. Batteries not included.";
		}
		
		/// <summary>
		/// Fixed flavour text; no arguments are read.
		/// </summary>
		public override string CustomizationHandMagicWand (params object[] parameters)
		{
			return "This magical wand is proven to be fake and not working like it should be. No magic included.";
		}
		
		public override string CustomizationHatSleepy (params object[] parameters)
		{
			return "If this hat doesn't make you sleepy, then nothing does.";
		}
		
		public override string CustomizationHatKnight (params object[] parameters)
		{
			return "Found from the old tower, this old knight's helm sure doesn't look that comfortable.";
		}
		
		public override string CustomizationHatHorns (params object[] parameters)
		{
			return "Made from non-durable drywood, these fake horns were used 100 years ago in a battle against mosquitoes.";
		}
		
		public override string CustomizationHatBusinessHair (params object[] parameters)
		{
			return "Remember when serious businessmen had hair? This is that hair.";
		}
		
		public override string CustomizationHatTeddy (params object[] parameters)
		{
			// Numbers in this flavour text are part of the literal and are not formatted at run
			// time.
			return "You can almost smell this old Teddy's Head Warmer from 20 meters away.";
		}
		
		public override string CustomizationHatTiara (params object[] parameters)
		{
			return "This magical tiara is definitely not magical or special in any way.";
		}
		
		public override string CustomizationChestPyjama (params object[] parameters)
		{
			return "These red striped pyjamas are one of the many pyjamas grandfather used to wear.";
		}
		
		public override string CustomizationChestArmor (params object[] parameters)
		{
			return "Handcrafted from a fine piece of metal, this chest armor brings your total weight up to 350 kilos.";
		}
		
		public override string CustomizationChestOrc (params object[] parameters)
		{
			return "Investigations show that wearing this wooden and spiky armor might not protect you any better from threats.";
		}
		
		public override string CustomizationChestBusinessSuit (params object[] parameters)
		{
			return "This old suit was used in negotiations between two unknown corporations. A lot of gems were in play.";
		}
		
		public override string CustomizationChestTeddy (params object[] parameters)
		{
			// The temperature in this text is fixed, including its minus sign.
			return "Teddy's body warmer is normally used when outside temperature hits under -25 degrees Celsius.";
		}
		
		public override string CustomizationChestDress (params object[] parameters)
		{
			return "Made from smooth linen, this unusual piece of clothing was accidentally left in the catalog. Apologies!";
		}
		
		public override string CustomizationFeetBunnySlippers (params object[] parameters)
		{
			return "Wearing the Bunny Slippers raises the total amount of ears you have to four.";
		}
		
		public override string CustomizationFeetKnight (params object[] parameters)
		{
			return "Legendary, metallic and epic boots of a knight. No cushions.";
		}
		
		public override string CustomizationFeetOrc (params object[] parameters)
		{
			return "New version of the old favourites. As a bonus, spikes included for no reason.";
		}
		
		public override string CustomizationFeetBusinessShoes (params object[] parameters)
		{
			return "Pair of black men's shoes. Made from totally legit leather. Gets you hired.";
		}
		
		public override string CustomizationFeetTeddy (params object[] parameters)
		{
			return "Does anyone have a pair of nailclippers we can use on these toenails?";
		}
		
		public override string CustomizationFeetHighHeels (params object[] parameters)
		{
			// The inner quotation marks are escaped with backslashes, so the returned text holds
			// literal double quotes around the warning sentence.
			return "There's a warning label that says: \"Not comfortable for jumping, rolling or mounting any creatures.\"";
		}

		#endregion

		#region 17饰品名字 

		
		/// <summary>
		/// Item display names in capitals, one per item described above.
		/// </summary>
		public override string CustomizationNameHandTeddyBear (params object[] parameters)
		{
			return "SLEEPY TEDDY BEAR";
		}
		
		/// <summary>
		/// A backslash before an apostrophe inside a double-quoted C# string is an escape that
		/// yields a plain apostrophe, so the result reads BRAVE KNIGHT'S GLOVES.
		/// </summary>
		public override string CustomizationNameHandKnight (params object[] parameters)
		{
			return "BRAVE KNIGHT\'S GLOVES";
		}
		
		public override string CustomizationNameHandOrc (params object[] parameters)
		{
			return "BONEHAND";
		}
		
		public override string CustomizationNameHandBriefcase (params object[] parameters)
		{
			return "IMPORTANT PAPERS";
		}
		
		public override string CustomizationNameHandTeddy (params object[] parameters)
		{
			return "TEDDY\'S HAND WARMERS";
		}
		
		public override string CustomizationNameHandMagicWand (params object[] parameters)
		{
			// The escaped apostrophe after PRINCESS yields a single apostrophe, the same as
			// writing it unescaped.
			return "PRINCESS\' MAGICAL WAND";
		}
		
		public override string CustomizationNameHatSleepy (params object[] parameters)
		{
			return "SLEEPY DREAMY HAT";
		}
		
		public override string CustomizationNameHatKnight (params object[] parameters)
		{
			return "KNIGHT\'S HELM";
		}
		
		public override string CustomizationNameHatHorns (params object[] parameters)
		{
			return "SCARY FAKE HORNS";
		}
		
		public override string CustomizationNameHatBusinessHair (params object[] parameters)
		{
			return "GEL COVERED HAIR";
		}
		
		public override string CustomizationNameHatTeddy (params object[] parameters)
		{
			return "TEDDY\'S HEAD WARMER";
		}
		
		public override string CustomizationNameHatTiara (params object[] parameters)
		{
			return "PRINCESS\' LOST TIARA";
		}
		
		public override string CustomizationNameChestPyjama (params object[] parameters)
		{
			return "PYJAMA PARTY OUTFIT";
		}
		
		public override string CustomizationNameChestArmor (params object[] parameters)
		{
			return "KNIGHT\'S CHEST ARMOR";
		}
		
		public override string CustomizationNameChestOrc (params object[] parameters)
		{
			return "SPIKECHEST";
		}
		
		public override string CustomizationNameChestBusinessSuit (params object[] parameters)
		{
			return "OLD SUIT";
		}
		
		public override string CustomizationNameChestTeddy (params object[] parameters)
		{
			return "TEDDY\'S BODY WARMER";
		}
		
		public override string CustomizationNameChestDress (params object[] parameters)
		{
			return "PRINCESS\' FAVOURITE DRESS";
		}
		
		public override string CustomizationNameFeetBunnySlippers (params object[] parameters)
		{
			return "BUNNY SLIPPERS";
		}
		
		public override string CustomizationNameFeetKnight (params object[] parameters)
		{
			return "KNIGHT\'S BOOTS";
		}
		
		public override string CustomizationNameFeetOrc (params object[] parameters)
		{
			return "SPIKY LEGS";
		}
		
		public override string CustomizationNameFeetBusinessShoes (params object[] parameters)
		{
			return "CLEAN BLACKS";
		}
		
		public override string CustomizationNameFeetTeddy (params object[] parameters)
		{
			return "TEDDY\'S FOOT WARMERS";
		}
		
		public override string CustomizationNameFeetHighHeels (params object[] parameters)
		{
			return "PRINCESS\' HEELS";
		}

		#endregion

		#region 18 卡片描述文本 

	
	/// <summary>
	/// The literal supplies the plus sign, and the argument's text follows it unchanged: (2) yields
	/// FREQUENCY +2. A wrong count leaves the label ending in the plus sign.
	/// </summary>
	public override string UpgradeAttributeFrequency (params object[] parameters)
	{
		return "FREQUENCY +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// (3) yields DISTANCE +3; a double such as 0.5 is printed by ToString under the current
	/// culture.
	/// </summary>
	public override string UpgradeAttributeDistance (params object[] parameters)
	{
		return "DISTANCE +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}
	
	/// <summary>
	/// (1.5) yields DURATION +1.5 in a culture using a dot; a culture using a comma gives 1,5.
	/// </summary>
	public override string UpgradeAttributeDuration (params object[] parameters)
	{
		return "DURATION +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// Multiplier label; (2) yields MULTIPLIER +2.
	/// </summary>
	public override string UpgradeAttributeMultiplier (params object[] parameters)
	{
		return "MULTIPLIER +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// The word is singular whatever the count: (3) gives BIRD +3.
	/// </summary>
	public override string UpgradeAttributeBirds (params object[] parameters)
	{
		return "BIRD +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// Two-word label with the plus sign attached; (1) yields MAGNET SIZE +1.
	/// </summary>
	public override string UpgradeAttributeMagnetSize (params object[] parameters)
	{
		return "MAGNET SIZE +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// Singular label like BIRD; (5) yields DIAMOND +5.
	/// </summary>
	public override string UpgradeAttributeDiamonds (params object[] parameters)
	{
		return "DIAMOND +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// (1) yields SAVE +1; with no argument the result is SAVE +.
	/// </summary>
	public override string UpgradeAttributeSaves (params object[] parameters)
	{
		return "SAVE +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// Spear count label; (2) yields SPEAR +2.
	/// </summary>
	public override string UpgradeAttributeSpears (params object[] parameters)
	{
		return "SPEAR +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// Rocket count label built the same way; (1) yields ROCKET +1.
	/// </summary>
	public override string UpgradeAttributeRockets (params object[] parameters)
	{
		return "ROCKET +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

	/// <summary>
	/// (3) yields ICECREAM +3; the word is written as one token.
	/// </summary>
	public override string UpgradeAttributeIcecream (params object[] parameters)
	{
		return "ICECREAM +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}
		
	/// <summary>
	/// Mixed case, unlike its upper-case neighbours: (1) yields Times +1.
	/// </summary>
	public override string UpgradeAttributeFireJugg (params object[] parameters)
	{
		return "Times +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}
		
	/// <summary>
	/// Same pattern in mixed case: (2) yields Lava +2.
	/// </summary>
	public override string UpgradeAttributeFireTiny (params object[] parameters)
	{
		return "Lava +" + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString());
	}

		#region Bee the Fever 
	/// <summary>
	/// The unit is carried by the trailing literal, which starts with a space: (5) yields Adds a
	/// little to your Fever meter every 5 s!.
	/// </summary>
	public override string CardDescHeadStartBee (params object[] parameters)
	{
		return "Adds a little to your Fever meter every " + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Fever bee 
	/// <summary>
	/// No space before x: (2) yields Fills up the Fever meter 2x faster from diamonds!.
	/// </summary>
	public override string CardDescExtendBee (params object[] parameters)
	{
		return "Fills up the Fever meter " + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + "x faster from diamonds!";
	}
		#endregion
		
		#region Head Start Bat 
	/// <summary>
	/// Distance leads the sentence: (50) yields 50 m head start boost!; a wrong count leaves it
	/// starting with a space.
	/// </summary>
	public override string CardDescHeadStartBat (params object[] parameters)
	{
		return (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " m head start boost!";
	}
		#endregion
		
		#region Extend Bat 
	/// <summary>
	/// (80) yields Carries you 80 m after knocked out!.
	/// </summary>
	public override string CardDescExtendBat (params object[] parameters)
	{
		return "Carries you " + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " m after knocked out!";
	}
		#endregion

	/// <summary>
	/// The distance applies to both ends in one number: (60) yields 60 m head start and end boost!.
	/// </summary>
	public override string CardDescHeadStartExtendDragon (params object[] parameters)
	{
		return (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " m head start and end boost!";
	}
		
		#region Pit Hawk 
	/// <summary>
	/// Cooldown in seconds: (10) yields Saves you from pits with a 10 s cooldown!.
	/// </summary>
	public override string CardDescPitHawk (params object[] parameters)
	{
		return "Saves you from pits with a " + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " s cooldown!";
	}
		#endregion
		
		#region Double Pit Hawk
	/// <summary>
	/// Same sentence as the pit card above; each card keeps its own member, so wordings can diverge
	/// without affecting the others.
	/// </summary>
	public override string CardDescDoublePitHawk (params object[] parameters)
	{
		return "Saves you from pits with a " + (parameters.Length != 1 ? 
												string.Empty : 
												parameters[0].ToString()) + " s cooldown!";
	}
		#endregion


		#region Epic PIt Falcon
	/// <summary>
	/// Third member sharing the pit-save sentence; (6) yields a 6 s cooldown.
	/// </summary>
	public override string CardDescEpicPitFalcon (params object[] parameters)
	{
		return "Saves you from pits with a " + (parameters.Length != 1 ? 
		                                        string.Empty : 
		                                        parameters[0].ToString()) + " s cooldown!";
	}
		#endregion
		
		#region Diamond BFly
	/// <summary>
	/// Range in metres: (15) yields Catches all Diamonds in a 15 m range!.
	/// </summary>
	public override string CardDescDiamondBFly (params object[] parameters)
	{
		return "Catches all Diamonds in a " + (parameters.Length != 1 ? 
		                                       string.Empty : 
		                                       parameters[0].ToString()) + " m range!";
	}
		#endregion
		
		#region Gem BFly 
	/// <summary>
	/// Same shape as the diamond range text, for power-ups: (15) gives a 15 m range.
	/// </summary>
	public override string CardDescGemBFly (params object[] parameters)
	{
		return "Catches all Power Ups in a " + (parameters.Length != 1 ? 
		                                    	string.Empty : 
		                                    	parameters[0].ToString()) + " m range!";
	}
		#endregion

		#region 飓风黄蜂 Blast Hornet
	/// <summary>
	/// (4) yields Attacks enemies and buildings every 4 s!.
	/// </summary>
	public override string CardDescBlastHornet (params object[] parameters)
	{
		return "Attacks enemies and buildings every " + (parameters.Length != 1 ? 
			string.Empty : 
			parameters[0].ToString()) + " s!";
	}
		#endregion

		#region Humming Bird
	/// <summary>
	/// The plural is hedged in the literal as hit(s), so (1) and (3) both read naturally without
	/// any count check.
	/// </summary>
	public override string CardDescHummingbird (params object[] parameters)
	{
		return "Shield against " + (parameters.Length != 1 ? 
		                                          string.Empty : 
		                                          parameters[0].ToString()) + " hit(s) from enemies!";
	}
		#endregion
		
		#region More Powerups in Level 1
	/// <summary>
	/// (20) yields Creates Power Ups every 20 s!.
	/// </summary>
	public override string CardDescMorePowerupsinLevel1 (params object[] parameters)
	{
		return "Creates Power Ups every " + (parameters.Length != 1 ? 
		                                     string.Empty : 
		                                     parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region More Powerups in Level 2
	/// <summary>
	/// Same sentence as the level-1 member; the two differ only by name.
	/// </summary>
	public override string CardDescMorePowerupsinLevel2 (params object[] parameters)
	{
		return "Creates Power Ups every " + (parameters.Length != 1 ? 
		                                     string.Empty : 
		                                     parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region HotDog 
	/// <summary>
	/// (3) yields Attacks enemies with fireballs every 3 s!.
	/// </summary>
	public override string CardDescHotDog (params object[] parameters)
	{
		return "Attacks enemies with fireballs every " + (parameters.Length != 1 ? 
		                                                  string.Empty : 
		                                                  parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region DK 
	/// <summary>
	/// Interval text like the fireball card; (5) yields every 5 s!.
	/// </summary>
	public override string CardDescDK (params object[] parameters)
	{
		return "Attacks enemies with coconuts every " + (parameters.Length != 1 ? 
		                                                 string.Empty : 
		                                                 parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region BFG Pinky 
	/// <summary>
	/// (8) yields Builds boost cannons for you every 8 s!.
	/// </summary>
	public override string CardDescBFGPinky (params object[] parameters)
	{
		return "Builds boost cannons for you every " + (parameters.Length != 1 ? 
		                                                string.Empty : 
		                                                parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Yeti 
	/// <summary>
	/// (6) yields Throws freezing cold snowballs every 6 s!.
	/// </summary>
	public override string CardDescYeti (params object[] parameters)
	{
		return "Throws freezing cold snowballs every " + (parameters.Length != 1 ? 
		                                                  string.Empty : 
		                                                  parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Hammer Goblin 
	/// <summary>
	/// (4) yields Hammers enemies down every 4 s!.
	/// </summary>
	public override string CardDescHammerGoblin (params object[] parameters)
	{
		return "Hammers enemies down every " + (parameters.Length != 1 ? 
		                                        string.Empty : 
		                                        parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Summon Mammoth 
	/// <summary>
	/// Ride duration in seconds, triggered by a pickup named in the fixed tail: (10) yields Ride
	/// the Mammoth for 10 s after collecting a Magical Berry!.
	/// </summary>
	public override string CardDescSummonMammoth (params object[] parameters)
	{
		return "Ride the Mammoth for " + (parameters.Length != 1 ? 
		                                  string.Empty : 
		                                  parameters[0].ToString()) + " s after collecting a Magical Berry!";
	}
		#endregion
		
		#region Glide 1 
	/// <summary>
	/// (2) yields Tap and hold to glide for 2 s!.
	/// </summary>
	public override string CardDescGlide1 (params object[] parameters)
	{
		return "Tap and hold to glide for " + (parameters.Length != 1 ? 
		                                       string.Empty : 
		                                       parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Glide 2 
	/// <summary>
	/// Identical sentence to Glide 1; only the value the caller passes differs.
	/// </summary>
	public override string CardDescGlide2 (params object[] parameters)
	{
		return "Tap and hold to glide for " + (parameters.Length != 1 ? 
		                                       string.Empty : 
		                                       parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Glide 3 
	/// <summary>
	/// Third glide variant sharing the same text.
	/// </summary>
	public override string CardDescGlide3 (params object[] parameters)
	{
		return "Tap and hold to glide for " + (parameters.Length != 1 ? 
		                                       string.Empty : 
		                                       parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Midas Touch 
	/// <summary>
	/// Count with a hedged plural: (1) yields Spawns 1 diamond(s) when destroying enemies and
	/// buildings!.
	/// </summary>
	public override string CardDescMidasTouch (params object[] parameters)
	{
		return "Spawns " + (parameters.Length != 1 ? 
		                    string.Empty : 
		                    parameters[0].ToString()) + " diamond(s) when destroying enemies and buildings!";
	}
		#endregion
		
		#region Diamond Multiplier 
	/// <summary>
	/// Multiplier with no space before x: (2) yields 2x score from diamonds!.
	/// </summary>
	public override string CardDescDiamondMultiplier1 (params object[] parameters)
	{
		return (parameters.Length != 1 ? 
		        string.Empty : 
		        parameters[0].ToString()) + "x score from diamonds!";
	}
		#endregion
		
		#region Diamond Multiplier 
	/// <summary>
	/// Same text as the first multiplier; the three tiers are told apart only by the value passed.
	/// </summary>
	public override string CardDescDiamondMultiplier2 (params object[] parameters)
	{
		return (parameters.Length != 1 ? 
		        string.Empty : 
		        parameters[0].ToString()) + "x score from diamonds!";
	}
		#endregion
		
		#region Diamond Multiplier 
	/// <summary>
	/// Third tier of the same sentence; (4) yields 4x score from diamonds!.
	/// </summary>
	public override string CardDescDiamondMultiplier3 (params object[] parameters)
	{
		return (parameters.Length != 1 ? 
		        string.Empty : 
		        parameters[0].ToString()) + "x score from diamonds!";
	}
		#endregion
		
		#region Air Dash 
	/// <summary>
	/// (1.5) yields Dash in the air for 1.5 s! where the culture prints a dot as the decimal mark.
	/// </summary>
	public override string CardDescAirDash1 (params object[] parameters)
	{
		return "Dash in the air for " + (parameters.Length != 1 ? 
		                                 string.Empty : 
		                                 parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Bubble Bob 
	/// <summary>
	/// (7) yields Summons a deadly Lightning Bubble every 7 s!.
	/// </summary>
	public override string CardDescBubbleBob1 (params object[] parameters)
	{
		return "Summons a deadly Lightning Bubble every " + (parameters.Length != 1 ? 
		                                                     string.Empty : 
		                                                     parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Bunny 
	/// <summary>
	/// (5) yields Throws Carrot Bombs every 5 s!.
	/// </summary>
	public override string CardDescBunny1 (params object[] parameters)
	{
		return "Throws Carrot Bombs every " + (parameters.Length != 1 ? 
		                                       string.Empty : 
		                                       parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Dino 
	/// <summary>
	/// Ride text like the Mammoth one; (10) yields Ride the Dino for 10 s after collecting a
	/// Magical Berry!.
	/// </summary>
	public override string CardDescDino1 (params object[] parameters)
	{
		return "Ride the Dino for " + (parameters.Length != 1 ? 
		                               string.Empty : 
		                               parameters[0].ToString()) + " s after collecting a Magical Berry!";
	}
		#endregion
		
		#region Fat Chicken 
	/// <summary>
	/// (6) yields Chicken that does a deadly landing every 6 s!.
	/// </summary>
	public override string CardDescFatChicken1 (params object[] parameters)
	{
		return "Chicken that does a deadly landing every " + (parameters.Length != 1 ? 
		                                                      string.Empty : 
		                                                      parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Fireball Protector 
	/// <summary>
	/// Shield duration: (3) yields Destroy buildings to activate a fire shield for 3 s!.
	/// </summary>
	public override string CardDescFireBallProtector1 (params object[] parameters)
	{
		return "Destroy buildings to activate a fire shield for " + (parameters.Length != 1 ? 
		                                                             string.Empty : 
		                                                             parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Ladybug 
	/// <summary>
	/// The interval sits before a fixed tail: (10) yields Summons a bug shield every 10 s for you
	/// when collected!.
	/// </summary>
	public override string CardDescLadyBug1 (params object[] parameters)
	{
		return "Summons a bug shield every " + (parameters.Length != 1 ? 
		                                        string.Empty : 
		                                        parameters[0].ToString()) + " s for you when collected!";
	}
		#endregion
		
		#region Llama 
	/// <summary>
	/// Third Magical Berry ride text; (10) yields Ride the Llama for 10 s.
	/// </summary>
	public override string CardDescLlama1 (params object[] parameters)
	{
		return "Ride the Llama for " + (parameters.Length != 1 ? 
		                                string.Empty : 
		                                parameters[0].ToString()) + " s after collecting a Magical Berry!";
	}
		#endregion
		
		#region Powerup Increaser 
	/// <summary>
	/// (2) yields Increases the duration of Power Ups by 2 s!.
	/// </summary>
	public override string CardDescPowerupIncreaser1 (params object[] parameters)
	{
		return "Increases the duration of Power Ups by " + (parameters.Length != 1 ? 
		                                                    string.Empty : 
		                                                    parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Spear Attack 
	/// <summary>
	/// Count with hedged plural: (2) yields Throw 2 spear(s) after double jumping!.
	/// </summary>
	public override string CardDescSpearAttack1 (params object[] parameters)
	{
		return "Throw " + (parameters.Length != 1 ? 
		                   string.Empty : 
		                   parameters[0].ToString()) + " spear(s) after double jumping!";
	}
		#endregion
		
		#region Tornado 
	/// <summary>
	/// (4) yields Destroy enemies and buildings to unleash a tornado for 4 s!.
	/// </summary>
	public override string CardDescTornado1 (params object[] parameters)
	{
		return "Destroy enemies and buildings to unleash a tornado for " + (parameters.Length != 1 ? 
		                                                                    string.Empty : 
		                                                                    parameters[0].ToString()) + " s!";
	}
		#endregion
		
		#region Useless Duck 
	/// <summary>
	/// The level number ends the sentence: (3) yields Totally useless Duck. Uselessness level 3!.
	/// </summary>
	public override string CardDescUselessDuck1 (params object[] parameters)
	{
		return "Totally useless Duck. Uselessness level " + (parameters.Length != 1 ? 
		                                                     string.Empty : 
		                                                     parameters[0].ToString()) + "!";
	}
		#endregion
		
		#region Wall Bubble 
	/// <summary>
	/// (2) yields A bubble that saves you from the impending doom of walls 2 time(s)!.
	/// </summary>
	public override string CardDescWallBubble (params object[] parameters)
	{
		return "A bubble that saves you from the impending doom of walls " + (parameters.Length != 1 ? 
		                                                                      string.Empty : 
		                                                                      parameters[0].ToString()) + " time(s)!";
	}
		#endregion
		
		#region Rhoomba 
	/// <summary>
	/// Ride text triggered by a Legendary Gem rather than a berry; (12) yields Ride the Rhoomba for
	/// 12 s.
	/// </summary>
	public override string CardDescRhoomba (params object[] parameters)
	{
		return "Ride the Rhoomba for " + (parameters.Length != 1 ? 
		                                  string.Empty : 
		                                  parameters[0].ToString()) + " s after collecting a Legendary Gem!";
	}
		#endregion
		
		#region Rocket 
	/// <summary>
	/// (3) yields Launch 3 explosive projectile(s) after double jump!.
	/// </summary>
	public override string CardDescRocket (params object[] parameters)
	{
		return "Launch " + (parameters.Length != 1 ? 
		                    string.Empty : 
		                    parameters[0].ToString()) + " explosive projectile(s) after double jump!";
	}
		#endregion
		
		#region Puff 
	/// <summary>
	/// Another Legendary Gem ride; (12) yields Ride the fiery Puff for 12 s.
	/// </summary>
	public override string CardDescPuff (params object[] parameters)
	{
		return "Ride the fiery Puff for " + (parameters.Length != 1 ? 
		                                     string.Empty : 
		                                     parameters[0].ToString()) + " s after collecting a Legendary Gem!";
	}
		#endregion
		
		#region Monfire 
	/// <summary>
	/// (5) yields Bash and destroy everything as a fire projectile for 5 s!.
	/// </summary>
	public override string CardDescMonfire (params object[] parameters)
	{
		return "Bash and destroy everything as a fire projectile for " + (parameters.Length != 1 ? 
		                                                                  string.Empty : 
		                                                                  parameters[0].ToString()) + " s!";
	}
		#endregion

		#region 铁扣骑士Mad Knight 
	/// <summary>
	/// No space before the unit here: (5) yields Berserks for 5s after destruction, gives Shield
	/// powerups!.
	/// </summary>
	public override string CardDescMadKnight (params object[] parameters)
	{
		return "Berserks for " + (parameters.Length != 1 ? 
		                          string.Empty : 
		                          parameters[0].ToString()) + "s after destruction, gives Shield powerups!";
	}
		#endregion

		#region 冰风 IcyFreezy 
	/// <summary>
	/// Count of projectiles: (3) yields Shoot 3 icecream(s), get invulnerable, triple jump!.
	/// </summary>
	public override string CardDescIcyFreezy (params object[] parameters)
	{
		return "Shoot " + (parameters.Length != 1 ? 
		                   string.Empty : 
		                   parameters[0].ToString()) + " icecream(s), get invulnerable, triple jump!";
	}
		#endregion
		
		#region 风神尾NeedleTail 
	/// <summary>
	/// Unit attached without a space: (8) yields Fast mount for 8s, pit saver, destroys enemies!.
	/// </summary>
	public override string CardDescNeedletail (params object[] parameters)
	{
		return "Fast mount for " + (parameters.Length != 1 ? 
		                            string.Empty : 
		                            parameters[0].ToString()) + "s, pit saver, destroys enemies!";
	}
		#endregion
		
		#region 莫古Mongoo 
	/// <summary>
	/// (6) yields Goo everything as a slimy Monsu for 6s! with the unit joined to the number.
	/// </summary>
	public override string CardDescMongoo (params object[] parameters)
	{
		return "Goo everything as a slimy Monsu for " + (parameters.Length != 1 ? 
		                                                 string.Empty : 
		                                                 parameters[0].ToString()) + "s!";
	}
		#endregion

		#region 剑圣FireSword
	/// <summary>
	/// The count of saves closes the sentence: (2) yields ... save you from the wall 2 times!.
	/// </summary>
	public override string CardDescFlameSword (params object[] parameters)
	{
		return "Destroy the building to get Fire Shield, it can save you from the wall " + (parameters.Length != 1 ? 
		                                                                     string.Empty : 
		                                                                     parameters[0].ToString()) + " times!";
	}
		#endregion

		#region  Lava monster
	/// <summary>
	/// Same count-of-times shape as the sword text; (3) yields ... 3 times!.
	/// </summary>
	public override string CardDescLavaMonster (params object[] parameters)
	{
		return "Consecutive jump to shoot many fireballs, lava around can against hurt " + (parameters.Length != 1 ? 
		                                                                                    string.Empty : 
		                                                                                    parameters[0].ToString()) + " times!";
	}
		#endregion

		#region FireDragon
	/// <summary>
	/// Duration in whole words: (10) yields ... ride a fire dragon for 10 seconds!. The matching
	/// name and tutorial members return empty strings.
	/// </summary>
	public override string CardDescFireDragon (params object[] parameters)
	{
		return "After collecting the legendary gems, you can ride a fire dragon for " + (parameters.Length != 1 ? 
		                                                                                string.Empty : 
		                                                                                parameters[0].ToString()) + " seconds!";
	}
		#endregion

		#endregion

		#region 成就描述文本 

		
		/// <summary>
		/// Achievement descriptions. Members with a target take it as their single argument; those
		/// with a fixed target ignore arguments.
		/// </summary>
		public override string AchievementMoneyFlies (params object[] parameters)
		{
			return "Collect " + (parameters.Length != 1 ? 
			                     	string.Empty : 
			                     	parameters[0].ToString()) + " diamonds while riding the bird";
		}
		
		/// <summary>
		/// The distance target is part of the text, not an argument, as it is for the two members
		/// that follow.
		/// </summary>
		public override string AchievementHalfMarathon (params object[] parameters)
		{
			return "Run a total of 21097 meters";
		}
		
		public override string AchievementFullMarathon (params object[] parameters)
		{
			return "Run a total of 42195 meters";
		}
		
		public override string AchievementAroundTheWorld (params object[] parameters)
		{
			return "Run a total of 200000 meters";
		}
		
		/// <summary>
		/// (10) yields Buy 10 customization items.
		/// </summary>
		public override string AchievementWardrobe (params object[] parameters)
		{
			return "Buy " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " customization items";
		}
		
		/// <summary>
		/// Same shape as the buy text with a different verb; (10) yields Unlock 10 customization
		/// items.
		/// </summary>
		public override string AchievementWardrobeMalfunction (params object[] parameters)
		{
			return "Unlock " + (parameters.Length != 1 ? 
			                    string.Empty : 
			                    parameters[0].ToString()) + " customization items";
		}
		
		/// <summary>
		/// The number of cards is fixed, the streak is the argument: (5) yields Play with 3 cards 5
		/// times in a row.
		/// </summary>
		public override string AchievementCardmonger (params object[] parameters)
		{
			return "Play with 3 cards " + (parameters.Length != 1 ? 
			                               string.Empty : 
			                               parameters[0].ToString()) + " times in a row";
		}
		
		/// <summary>
		/// (3) yields Buy 3 booster packs.
		/// </summary>
		public override string AchievementGottaGetThemAll (params object[] parameters)
		{
			return "Buy " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " booster packs";
		}
		
		/// <summary>
		/// (20) yields Have a total of 20 hearts.
		/// </summary>
		public override string AchievementHeartbreaker (params object[] parameters)
		{
			return "Have a total of " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " hearts";
		}
		
		/// <summary>
		/// (10) yields Send gifts to 10 friends.
		/// </summary>
		public override string AchievementGifted (params object[] parameters)
		{
			return "Send gifts to " + (parameters.Length != 1 ? 
			                           string.Empty : 
			                           parameters[0].ToString()) + " friends";
		}
		
		/// <summary>
		/// Fixed target; the rare and epic members ignore arguments.
		/// </summary>
		public override string AchievementRareSpecimen (params object[] parameters)
		{
			return "Play with 3 rare cards in one game";
		}
		
		public override string AchievementPureEpic (params object[] parameters)
		{
			return "Play with 3 epic cards in one game";
		}
		
		/// <summary>
		/// Returns the same sentence as AchievementPlayRounds; both take the game count as their
		/// only argument.
		/// </summary>
		public override string AchievementThanks (params object[] parameters)
		{
			return "Play a total of " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " games";
		}
		
		/// <summary>
		/// (50) yields Let Yeti freeze 50 enemies.
		/// </summary>
		public override string AchievementWinterIsComing (params object[] parameters)
		{
			return "Let Yeti freeze " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " enemies";
		}
		
		/// <summary>
		/// (40) yields Have a total of 40 cards in your collection.
		/// </summary>
		public override string AchievementCollection (params object[] parameters)
		{
			return "Have a total of " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " cards in your collection";
		}
		
		/// <summary>
		/// Same text as AchievementThanks; (100) yields Play a total of 100 games.
		/// </summary>
		public override string AchievementPlayRounds (params object[] parameters)
		{
			return "Play a total of " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " games";
		}
		
		/// <summary>
		/// The argument is a level number: (10) yields Completed level 10 in Mission Mode.
		/// </summary>
		public override string AchievementMission (params object[] parameters)
		{
			return "Completed level " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " in Mission Mode";
		}
		
		/// <summary>
		/// (5) yields Total respawn 5 times.
		/// </summary>
		public override string AchievementRevive (params object[] parameters)
		{
			return "Total respawn " + (parameters.Length != 1 ? 
			                           string.Empty : 
			                           parameters[0].ToString()) + " times";
		}
		
		/// <summary>
		/// Hedged plural in the literal: (1) yields Own 1 character(s).
		/// </summary>
		public override string AchievementCharacters (params object[] parameters)
		{
			return "Own " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " character(s)";
		}
		
		/// <summary>
		/// (500) yields Kill 500 enemies.
		/// </summary>
		public override string AchievementKillEnemy (params object[] parameters)
		{
			return "Kill " + (parameters.Length != 1 ? 
			                  string.Empty : 
			                  parameters[0].ToString()) + " enemies";
		}
		
		/// <summary>
		/// Own-count achievements share the prefix Own; here (1) yields Own 1 Diamond Suit.
		/// </summary>
		public override string AchievementSuperChange (params object[] parameters)
		{
			return "Own " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " Diamond Suit";
		}
		
		/// <summary>
		/// (10) yields Own 10 Magnet Power Ups.
		/// </summary>
		public override string AchievementMagnetPowerup (params object[] parameters)
		{
			return "Own " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " Magnet Power Ups";
		}
		
		/// <summary>
		/// Same shape for shields; (10) yields Own 10 Shield Power Ups.
		/// </summary>
		public override string AchievementShieldPowerup (params object[] parameters)
		{
			return "Own " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " Shield Power Ups";
		}
		
		/// <summary>
		/// (10) yields Own 10 Boost Bird Power Ups.
		/// </summary>
		public override string AchievementBoostBirdPowerup (params object[] parameters)
		{
			return "Own " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " Boost Bird Power Ups";
		}
		
		/// <summary>
		/// (25) yields Collect 25 cards.
		/// </summary>
		public override string AchievementCardCollection (params object[] parameters)
		{
			return "Collect " + (parameters.Length != 1 ? 
			                     	string.Empty : 
			                     	parameters[0].ToString()) + " cards";
		}
		
		/// <summary>
		/// (50000) yields Reach 50000 points in Classic Mode, with no group separators since
		/// int.ToString uses the general format.
		/// </summary>
		public override string AchievementClassicScore (params object[] parameters)
		{
			return "Reach " + (parameters.Length != 1 ? 
			                   string.Empty : 
			                   parameters[0].ToString()) + " points in Classic Mode";
		}
		
		/// <summary>
		/// Status word for an unfinished achievement; differs from AchievementNotCompleted, which
		/// is a separate member.
		/// </summary>
		public override string AchievementNotAchieved (params object[] parameters)
		{
			return "NOT ACHIEVED";
		}
		
		#endregion

		#region 任务描述文本 

	
	/// <summary>
	/// Mission goals. Each takes the target as its one argument and ends with an exclamation mark:
	/// (1000) yields Run 1000 meters!.
	/// </summary>
	public override string MissionRunDistance (params object[] parameters)
	{
		return "Run " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " meters!";
	}
	
	/// <summary>
	/// (200) yields Collect 200 Diamonds!.
	/// </summary>
	public override string MissionCollectDiamonds (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Diamonds!";
	}
	
	/// <summary>
	/// (15) yields Smash through 15 buildings!.
	/// </summary>
	public override string MissionDestroyBuildings (params object[] parameters)
	{
		return "Smash through " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " buildings!";
	}
	
	/// <summary>
	/// (5) yields Collect 5 Power Ups!.
	/// </summary>
	public override string MissionCollectPowerups (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Power Ups!";
	}
	
	/// <summary>
	/// (2) yields Activate Fever mode 2 times!.
	/// </summary>
	public override string MissionEnterFever (params object[] parameters)
	{
		return "Activate Fever mode " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " times!";
	}
	
	/// <summary>
	/// (20) yields Defeat 20 Enemies!.
	/// </summary>
	public override string MissionStompEnemies (params object[] parameters)
	{
		return "Defeat " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Enemies!";
	}
	
	/// <summary>
	/// (10) yields Double jump 10 times!.
	/// </summary>
	public override string MissionDoubleJump (params object[] parameters)
	{
		return "Double jump " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " times!";
	}
	
	/// <summary>
	/// The enemy name in the text differs from the member name; only the text is shown. (20) yields
	/// Defeat 20 Pike Men!.
	/// </summary>
	public override string MissionBeardyMenKilled (params object[] parameters)
	{
		return "Defeat " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Pike Men!";
	}
	
	/// <summary>
	/// (10) yields Defeat 10 Spikey Hats!.
	/// </summary>
	public override string MissionSpikeyHatsKilled (params object[] parameters)
	{
		return "Defeat " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Spikey Hats!";
	}
	
	/// <summary>
	/// Destroy-type goals use a different verb from the defeat-type ones; (5) yields Destroy 5
	/// Spike Balls!.
	/// </summary>
	public override string MissionSpikeBombsKilled (params object[] parameters)
	{
		return "Destroy " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Spike Balls!";
	}
	
	/// <summary>
	/// The display name differs from the member name; (5) yields Destroy 5 Stomp Spikes!.
	/// </summary>
	public override string MissionSpikeBarricadesKilled (params object[] parameters)
	{
		return "Destroy " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Stomp Spikes!";
	}
	
	/// <summary>
	/// (5) yields Destroy 5 Spike Fences!.
	/// </summary>
	public override string MissionSpikeFencesKilled (params object[] parameters)
	{
		return "Destroy " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Spike Fences!";
	}
		

	/// <summary>
	/// (8) yields Defeat 8 Log Riders!.
	/// </summary>
	public override string MissionLogRiderKilled (params object[] parameters)
	{
		return "Defeat " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Log Riders!";
	}

	
	/// <summary>
	/// The word over is in the literal: (20000) yields Score over 20000 points!.
	/// </summary>
	public override string MissionScorePoints (params object[] parameters)
	{
		return "Score over " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " points!";
	}
	
	/// <summary>
	/// (10) yields Smash 10 objects with Shield!.
	/// </summary>
	public override string MissionSmashShield (params object[] parameters)
	{
		return "Smash " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " objects with Shield!";
	}
	
	/// <summary>
	/// (3) yields Collect 3 Gold Diamonds!.
	/// </summary>
	public override string MissionWholeGoldDiamond (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Gold Diamonds!";
	}
	

	/// <summary>
	/// Power-up collection goals share one shape; (3) yields Collect 3 Boost Bird Power Ups!.
	/// </summary>
	public override string MissionBoostBirdPowerup (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Boost Bird Power Ups!";
	}
	
	/// <summary>
	/// (3) yields Collect 3 Magnet Power Ups!.
	/// </summary>
	public override string MissionMagnetPowerup (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Magnet Power Ups!";
	}
	
	/// <summary>
	/// (3) yields Collect 3 Shield Power Ups!.
	/// </summary>
	public override string MissionShieldPowerup (params object[] parameters)
	{
		return "Collect " + (parameters.Length != 1 ? 
			                    	string.Empty : 
			                    	parameters[0].ToString()) + " Shield Power Ups!";
	}
		#endregion

		#region 游戏内教程描述文本 

	
	/// <summary>
	/// In-game tutorial prompts; every member in this group returns one fixed sentence and ignores
	/// its arguments.
	/// </summary>
	public override string TutorialIngameCardTap (params object[] parameters)
	{
		return "Tap!";
	}
	
	public override string TutorialIngameHello (params object[] parameters)
	{
		return "Hello! Welcome!";
	}
	
	public override string TutorialIngameJustTapToJump (params object[] parameters)
	{
		return "Tap to Jump and Collect!";
	}
	
	public override string TutorialIngameFeverScoreIntro (params object[] parameters)
	{
		return "Diamonds give you score and build up Fever!";
	}
	
	public override string TutorialIngameDoubleTap (params object[] parameters)
	{
		return "Double tap to double jump!";
	}
	
	public override string TutorialIngameRunOver (params object[] parameters)
	{
		return "Run through buildings!";
	}
	
	public override string TutorialIngameLikeThis (params object[] parameters)
	{
		return "Like this!";
	}
	
	public override string TutorialIngameJumpOnEnemies (params object[] parameters)
	{
		return "Jump on enemies!";
	}
	
	public override string TutorialIngameJumpOverThese (params object[] parameters)
	{
		return "Spikes! Jump over these!";
	}
	
	public override string TutorialIngameJumpOnThese (params object[] parameters)
	{
		return "Jump on these!";
	}
	
	/// <summary>
	/// Closing tutorial line; it contains no player name or score.
	/// </summary>
	public override string TutorialIngameGoodToGo (params object[] parameters)
	{
		return "Good job! Now show us what you got!";
	}
	
	public override string TutorialIngameFeverIntro (params object[] parameters)
	{
		return "You collected enough diamonds and activated FEVER. Collect all the extra diamonds!";
	}
	
	/// <summary>
	/// Fixed sentence; the revive price is not inserted here.
	/// </summary>
	public override string TutorialIngameReviveIntro (params object[] parameters)
	{
		return "Revive allows you to CONTINUE for a fair price! Revive now and beat that score!";
	}
		#endregion

		#region 主界面教程描述文本 

	
	/// <summary>
	/// Menu tutorial lines. Words in capitals inside the sentences are part of the literals, not
	/// formatting applied at run time.
	/// </summary>
	public override string MenuTutorialMerlinResult (params object[] parameters)
	{
		return "Hello, I'm Velho! Looks like you finished your first MISSION and I have the perfect REWARD for you!";
	}
	
	public override string MenuTutorialMissionIntro (params object[] parameters)
	{
		return "Complete MISSIONS to get AWESOME CARDS as a reward!";
	}
	
	public override string MenuTutorialMissionFailed (params object[] parameters)
	{
		return "You didn't quite complete the first mission. Let's try again!";
	}
	
	public override string MenuTutorialMissionCompleted (params object[] parameters)
	{
		return "You did it, good job! Here's another AWESOME CARD for you!";
	}
	
	public override string MenuTutorialCardReward (params object[] parameters)
	{
		return "Look at that! This CARD is now PERMANENTLY yours. Use it as much as you want to!";
	}
	
	public override string MenuTutorialCardUsage (params object[] parameters)
	{
		return "Cards can create COMPANIONS and ITEMS to help you out!";
	}
	
	public override string MenuTutorialSwipeEquip (params object[] parameters)
	{
		return "You can use these cards easily by SWIPING DOWN. Try it now!";
	}
	
	public override string MenuTutorialSwipeDone (params object[] parameters)
	{
		return "Use CARDS to help you with the MISSIONS this new adventure brings!";
	}
	
	public override string MenuTutorialCardUpgrade (params object[] parameters)
	{
		return "Cards are more powerful when UPGRADED! Tap the card to open the detail view.";
	}
	
	public override string MenuTutorialUpgradeButton (params object[] parameters)
	{
		return "UPGRADING a card increases its powers. This is on me, try it out!";
	}
	
	public override string MenuTutorialUpgradeEquip (params object[] parameters)
	{
		return "UPGRADED! Equip your newly upgraded card now!";
	}
	
	public override string MenuTutorialUpgradeEquipDone (params object[] parameters)
	{
		// The level cap in this text is fixed; it matches the number in CardEvolveLevelRequired
		// but the two are not linked.
		return "Good job! You can upgrade any card up to LEVEL 5!";
	}
	
	public override string MenuTutorialGenericContinue (params object[] parameters)
	{
		return "You're all set. Let's run!";
	}
	
	public override string MenuTutorialGenericContinueMission (params object[] parameters)
	{
		return "This companion helps you get what you're after! Better SCORE and MORE CARDS!";
	}
	
	public override string MenuTutorialMainLoopDone (params object[] parameters)
	{
		return "Good job! I have a surprise for you. Follow me!";
	}
	
	public override string MenuTutorialAchievementFinished (params object[] parameters)
	{
		return "You just finished your first ACHIEVEMENT! Follow me to claim your reward!";
	}
	
	public override string MenuTutorialAchievementBar (params object[] parameters)
	{
		return "First, open the bottom bar.";
	}
	
	public override string MenuTutorialAchievementButton (params object[] parameters)
	{
		return "Open the ACHIEVEMENTS.";
	}
	
	public override string MenuTutorialAchievementClaim (params object[] parameters)
	{
		return "CLAIM your achievement reward and see what other achievements you can complete!";
	}
	
	public override string MenuTutorialCardShopIntro (params object[] parameters)
	{
		return "I have a surprise for you and it's waiting in the CARD SHOP!";
	}
	
	public override string MenuTutorialCardShowEpicPack (params object[] parameters)
	{
		return "Here's your surprise, A FREE RARE CARD PACK!";
	}
	
	public override string MenuTutorialCardShopIntroManual (params object[] parameters)
	{
		return "You can get more cards from the CARD SHOP!";
	}
	
	public override string MenuTutorialGotRareCard (params object[] parameters)
	{
		return "Nice batch! A grey COMMON CARD and yellow RARE CARD!";
	}
	
	public override string MenuTutorialCardEquipInfo (params object[] parameters)
	{
		return "Use the magnifier glass to switch between BROWSE and COLLECTION views. Try your new cards!";
	}
	
	public override string MenuTutorialCustomizationManual (params object[] parameters)
	{
		return "CUSTOMIZE Monsu with these awesome hats, shirts, boots and hand items!";
	}
	
	public override string MenuTutorialCustomizationStep1 (params object[] parameters)
	{
		return "CUSTOMIZATION allows you to dress up Monsu the way you want to!";
	}
	
	public override string MenuTutorialCustomization (params object[] parameters)
	{
		return "CUSTOMIZE Monsu with awesome hats, shirts, boots and hand items! Go check them out!";
	}
	
	public override string MenuTutorialCardShopReminder (params object[] parameters)
	{
		// The card count is fixed in the literal; adding cards to the game does not update this
		// sentence.
		return "You can buy more cards from the CARD SHOP. There are 40 different cards to discover!";
	}

	public override string MenuTutorialNoMoreHearts (params object[] parameters)
	{
		// Fixed text; whether the first pack is free is not decided here.
		return "Oh no, you ran out of HEARTS! Buy a heart pack. First one is free!";
	}
	
	public override string MenuTutorialNoMoreGems (params object[] parameters)
	{
		return "Looks like you ran out of GEMS. You can buy more here!";
	}
	
	public override string MenuTutorialWeeklyTournaments (params object[] parameters)
	{
		return "Compete against friends in TOURNAMENTS! Brag your scores and send gifts!";
	}
	

	public override string MenuTutorialFacebookIntro (params object[] parameters)
	{
		return "Remember! You can invite your friends to join the fun! Tournaments and great rewards await!";
	}
	
	public override string MenuTutorialBonusMissionIntro (params object[] parameters)
	{
		return "BONUS MISSIONS come with better rewards! Finish the BONUS MISSION, I'll reward you with ANOTHER CARD!";
	}
	
	public override string MenuTutorialBonusMissionCompleted (params object[] parameters)
	{
		return "You did it! Finish multiple BONUS MISSIONS in a row and rack up better and BETTER REWARDS!";
	}
	
	public override string MenuTutorialBonusMissionNext (params object[] parameters)
	{
		return "Next BONUS MISSION unlocked! I added a TIME LIMIT to it so be quick! CLAIM your REWARD now!";
	}
	
	/// <summary>
	/// The evolve tutorial is split into numbered members, one sentence each, so the caller steps
	/// through them by number.
	/// </summary>
	public override string MenuTutorialEvolve1 (params object[] parameters)
	{
		return "I have another surprise for you. I'm full of surprises!";
	}
	
	public override string MenuTutorialEvolve2 (params object[] parameters)
	{
		return "I have found a way to EVOLVE new kind of cards!";
	}
	
	public override string MenuTutorialEvolve3 (params object[] parameters)
	{
		return "You can EVOLVE these three cards to reveal a new kind of Legendary Card!";
	}
	
	public override string MenuTutorialEvolve4 (params object[] parameters)
	{
		return "When you EVOLVE, you'll sacrifice the cards used in the process.";
	}
	
	public override string MenuTutorialEvolve5 (params object[] parameters)
	{
		return "Looks like you don't have the REQUIRED CARDS yet but I'll remind you again later!";
	}
	
	public override string MenuTutorialEvolve6 (params object[] parameters)
	{
		return "Looks like you're ready to EVOLVE a new card! Go ahead and try it now!";
	}
	
	public override string MenuTutorialEvolve7 (params object[] parameters)
	{
		return "You just EVOLVED an awesome new card. Remember, there are more Legendary Cards to EVOLVE!";
	}
	
	public override string MenuTutorialEvolve8 (params object[] parameters)
	{
		return "Upgrading a Legendary or Ultimate card requires you to sacrifice Common, Rare or Epic cards!";
	}
	
	public override string MenuTutorialEvolve9 (params object[] parameters)
	{
		return "Drop them to the pot! You can always get more cards from Bonus Missions and from the Card Shop!";
	}
	
	public override string MenuTutorialEvolve10 (params object[] parameters)
	{
		// Longest evolve tutorial line; it names the UPGRADE and CANCEL ALL captions returned by
		// other members.
		return "Sacrifice more cards by SWIPING, finish the upgrade by tapping UPGRADE or cancel it all by tapping CANCEL ALL.";
	}
		#endregion

		#region 获取不同道具时候的弹出文本 

	
	/// <summary>
	/// Pop-up descriptions for the three power-up kinds, fixed sentences.
	/// </summary>
	public override string PowerupDescMagnet (params object[] parameters)
	{
		return "Magnet Power Up catches all the diamonds for a short period of time!";
	}
	
	public override string PowerupDescBoostBird (params object[] parameters)
	{
		return "Boost Bird Power Up takes you further ahead!";
	}
	
	public override string PowerupDescShield (params object[] parameters)
	{
		return "Shield Power Up makes you invincible for a short period of time!";
	}
		#endregion

		#region 获取不同卡片时候的弹出文本 

	
	/// <summary>
	/// Card tutorial pop-ups, one fixed sentence per card, shown without any values; the
	/// value-bearing texts are the CardDesc members.
	/// </summary>
	public override string CardTutorialHeadStartBee (params object[] parameters)
	{
		return "Bee the Fever builds up Fever automatically when it's flying with you!";
	}
	
	public override string CardTutorialExtendBee (params object[] parameters)
	{
		return "Fever Bee reduces the amount of diamonds you need to activate Fever!";
	}
	
	public override string CardTutorialHeadStartBat (params object[] parameters)
	{
		return "Head Start Bat gives you a ride forward!";
	}
	
	public override string CardTutorialExtendBat (params object[] parameters)
	{
		return "Extend Bat carries you forward even when you're unconscious!";
	}
	
	public override string CardTutorialDoubleDragon (params object[] parameters)
	{
		return "Double Dragon gives you a ride forward from the start and in the end!";
	}
	
	public override string CardTutorialFatChicken (params object[] parameters)
	{
		return "Fat Chicken flaps its wings but fails to fly causing a deadly earthquake!";
	}
	
	public override string CardTutorialPowerBug (params object[] parameters)
	{
		return "Power Bug collects Power Ups for you automatically!";
	}
	
	public override string CardTutorialDiamondBug (params object[] parameters)
	{
		return "Diamond Bug collects diamonds for you automatically!";
	}
	
	public override string CardTutorialPitEagle (params object[] parameters)
	{
		return "Pit Eagle saves you from falling into pits!";
	}
	
	public override string CardTutorialDoublePitEagle (params object[] parameters)
	{
		return "Double Pit Eagle saves you from falling into pits!";
	}
	
	public override string CardTutorialEpicPitFalcon (params object[] parameters)
	{
		return "Epic Pit Falcon saves you from falling into pits!";
	}
	
	public override string CardTutorialBlastHornet (params object[] parameters)
	{
		return "Blast Hornet destroys enemies and buildings! Bzz!";
	}
	
	public override string CardTutorialLadybug (params object[] parameters)
	{
		return "Lady Bug gives you a shield after destroying a building that is marked by this creature!";
	}
	
	public override string CardTutorialButterflyGlide (params object[] parameters)
	{
		return "Butterfly Glide wings allow you to glide in the air when you tap and hold in the air!";
	}
	
	public override string CardTutorialSpikyGlide (params object[] parameters)
	{
		return "Spiky Glide wings allow you to glide in the air when you tap and hold in the air!";
	}
	
	public override string CardTutorialEpicGlide (params object[] parameters)
	{
		return "Majestic Glide wings allow you to glide in the air when you tap and hold in the air!";
	}
	
	public override string CardTutorialFireProtector (params object[] parameters)
	{
		return "Destroy buildings to gain the protection of the Fire Protector!";
	}
	
	public override string CardTutorialBronzeDiamond (params object[] parameters)
	{
		// The three diamond-tier texts are identical apart from the tier name.
		return "Bronze Diamond multiplies the score gained from diamonds";
	}
	
	public override string CardTutorialSilverDiamond (params object[] parameters)
	{
		return "Silver Diamond multiplies the score gained from diamonds";
	}
	
	public override string CardTutorialGoldDiamond (params object[] parameters)
	{
		return "Gold Diamond multiplies the score gained from diamonds";
	}
	
	public override string CardTutorialGoldfinger (params object[] parameters)
	{
		return "Goldfinger spawns diamonds for each destroyed enemy and building!";
	}
	
	public override string CardTutorialPoweredUp (params object[] parameters)
	{
		return "Powered Up boosts up all Power Ups' duration!";
	}
	
	public override string CardTutorialTornado (params object[] parameters)
	{
		return "Destroy buildings and defeat enemies to unleash this deadly Tornado!";
	}
	
	public override string CardTutorialBunny (params object[] parameters)
	{
		return "Frags Bunny throws carrot bombs and causes mayhem!";
	}
	
	public override string CardTutorialDonkey (params object[] parameters)
	{
		return "Donkey throws deadly coconuts and causes mayhem!";
	}
	
	public override string CardTutorialHammerGoblin (params object[] parameters)
	{
		return "Hammer Goblin waves its dangerously big hammer causing mayhem!";
	}
	
	public override string CardTutorialEngineer (params object[] parameters)
	{
		return "Engineer helps you by creating more Power Ups!";
	}
	
	public override string CardTutorialEpicEngineer (params object[] parameters)
	{
		return "Insane Engineer helps you and creates more Power Ups for you!";
	}
	
	public override string CardTutorialUselessDuck (params object[] parameters)
	{
		return "Useless Duck is totally useless. I actually have no idea what it does!";
	}
	
	public override string CardTutorialBigYeti (params object[] parameters)
	{
		return "Big Yeti throws freezing cold snowballs and freezes up enemies!";
	}
	
	public override string CardTutorialAirDash (params object[] parameters)
	{
		return "Air Dash allows you to dash forward by tapping again after a double jump!";
	}
	
	public override string CardTutorialHummingBirds (params object[] parameters)
	{
		// The per-bird rule is stated in the text; no bird count is passed.
		return "Humming Birds will protect you from enemy hits once per bird!";
	}
	
	public override string CardTutorialWallBubble (params object[] parameters)
	{
		return "Wall Bubble saves you from dying when you get left behind.";
	}
	
	public override string CardTutorialBubbleBob (params object[] parameters)
	{
		return "Bubble Bob spawns lightning bubbles. When collected: THUNDERSTORM!";
	}
	
	public override string CardTutorialSpearAttack (params object[] parameters)
	{
		return "Activate the Spear Attack when you double jump.";
	}
	
	public override string CardTutorialCannonPinky (params object[] parameters)
	{
		return "Cannon Engineer spawns cannons that boosts you to great heights and distances!";
	}
	
	public override string CardTutorialHotDog (params object[] parameters)
	{
		return "Hot Dog throws fire balls to destroy buildings and enemies.";
	}
	
	public override string CardTutorialLlama (params object[] parameters)
	{
		return "Ride the invincible Llama by collecting a Magic Berry!";
	}
	
	public override string CardTutorialMammoth (params object[] parameters)
	{
		return "Ride the invincible Mammoth by collecting a Magic Berry!";
	}
	
	public override string CardTutorialDinoshi (params object[] parameters)
	{
		return "Ride the invincible Dinoshi by collecting a Magic Berry!";
	}
	
	public override string CardTutorialRhoomba (params object[] parameters)
	{
		return "Ride the invincible Rhoomba by collecting a Legendary Gem!";
	}
	
	public override string CardTutorialRocket (params object[] parameters)
	{
		return "Rocket launches explosive projectiles on each double jump!";
	}
	
	public override string CardTutorialPuff (params object[] parameters)
	{
		return "Ride the invincible and fiery Puff by collecting a Legendary Gem!";
	}
	
	public override string CardTutorialMonfire (params object[] parameters)
	{
		return "Activate Monfire's ultimate controllable fire projectile by causing enough destruction!";
	}

	public override string CardTutorialMadKnight (params object[] parameters)
	{
		return "Mad Knight goes MAD once he has destroyed enough, and gives you Shield Powerups!";
	}

	public override string CardTutorialIcyFreezy (params object[] parameters)
	{
		return "Icecream invulnerability on bubble collection, shoot icecream, AND TRIPLE JUMP!";
	}

	public override string CardTutorialNeedletail (params object[] parameters)
	{
		return "Ride Piff by collecting its Gem, get saved from pits and destroy enemies!";
	}

	public override string CardTutorialMongoo (params object[] parameters)
	{
		// Contains a typographic right single quote, which is in usedCharacters.
		return "Activate Mongoo’s Ultimate Goo mode by causing enough destruction!";
	}
	        
	public override string CardTutorialFlameSword (params object[] parameters)
	{
		// Starts with an escaped double quote and contains a full-width exclamation mark and
		// full-width full stop; both glyphs are in usedCharacters.
		return "\"Fire Swordmaster\"active Fire Shield by destroying buildings！Save you also from left behide。";
	}

	public override string CardTutorialLavaMonster (params object[] parameters)
	{
		// Begins with an escaped quoted name, like the sword text above.
		return "\"Lava Monster\"Activate ultimate controllable fire projectile and protect you from enermy attack";
	}

	public override string CardTutorialFireDragon (params object[] parameters)
	{
		// String.Empty is System.String.Empty, the same value as string.Empty, so this tutorial
		// text has length zero.
		return String.Empty;
	}
	


		#endregion

		#region 强制更新优先级最高界面，显示的内容

		/// <summary>
		/// Blocking dialogs for updates, connectivity and account conflicts; all fixed.
		/// </summary>
		public override string ForceUpdateTitle (params object[] parameters)
		{
			return "UPDATE REQUIRED";
		}

		public override string ForceUpdateDescription (params object[] parameters)
		{
			// Each line-break escape is padded with spaces, so the description renders as three
			// lines with a blank line between the first two.
			return "A new version of Monsu has been released and you need to update to continue playing \n  \n Tap OK to update Monsu.";
		}

		public override string ConnectionRequiredTitle (params object[] parameters)
		{
			return "CONNECTION REQUIRED";
		}

		public override string ConnectionRequiredDescription (params object[] parameters)
		{
			// Same layout as the update description: a sentence, a blank line, then an
			// instruction.
			return "An internet connection is required. \n  \n Make sure you're connected, then tap OK to try again.";
		}

		public override string FacebookPermissionsTitle (params object[] parameters)
		{
			return "FACEBOOK PERMISSIONS DISABLED";
		}


		
		public override string FacebookPermissionsDescription (params object[] parameters)
		{
			// Two spaces then a line break split this into two lines.
			return "Error authorizing Monsu with Facebook.  \n Have you disabled access rights?";
		}
		
		public override string FacebookExistingAccountTitle (params object[] parameters)
		{
			return "Existing Facebook Account";
		}
		
		public override string FacebookExistingAccountDesc (params object[] parameters)
		{
			return "You have progress with your Facebook account, this Facebook game state will now be loaded.";
		}
		
		public override string GameCenterExistingAccountTitle (params object[] parameters)
		{
			return "Existing GameCenter Account";
		}
		
		public override string GameCenterExistingAccountDesc (params object[] parameters)
		{
			return "You have progress with your GameCenter account, this GameCenter game state will now be loaded.";
		}
		
		/// <summary>
		/// Button captions used by the existing-account dialogs for both login services.
		/// </summary>
		public override string FacebookExistingCancel (params object[] parameters)
		{
			return "Cancel";
		}
		
		public override string FacebookExistingConfirm (params object[] parameters)
		{
			return "Confirm";
		}
		
		/// <summary>
		/// Fixed purchase failure notice.
		/// </summary>
		public override string PurchaseFailedDescription (params object[] parameters)
		{
			return "Purchase failed. You were not charged.";
		}

		/// <summary>
		/// Returns upper and lower case A to Z, the ten digits, six accented letters and three
		/// currency signs as one string. Every character in it is also in usedCharacters.
		/// </summary>
		public override string ExtraCharacters (params object[] parameters)
		{
			return "ÄäÖöÉé€$£AaBbCcDdEeFfGgHhIiJjKkLlMmNnOoPpQqRrSsTtUuVvWwXxYyZz1234567890";
		}

		#endregion
		
		#region 退出游戏的提示对话框

		/// <summary>
		/// Exit dialog texts; yes and no are separate members.
		/// </summary>
		public override string ExitDialogTopic (params object[] parameters)
		{
			return "EXIT THE GAME?";
		}


		public override string ExitDialogDesc (params object[] parameters)
		{
			// Two line-break escapes with spaces put a blank line before the question.
			return "You will lose all progress you've made in this run if you exit. \n  \n Are you sure you want to exit?";
		}

		
		public override string ExitDialogButtonYes (params object[] parameters)
		{
			return "YES";
		}

		
		public override string ExitDialogButtonNo (params object[] parameters)
		{
			return "NO";
		}

		#endregion

		#region 致谢界面的内容

		/// <summary>
		/// Credits captions, fixed.
		/// </summary>
		public override string CreditsThanks (params object[] parameters)
		{
			return "Thanks to";
		}
		/// <summary>
		/// The year and owner are fixed in the literal.
		/// </summary>
		public override string CreditsCopyright (params object[] parameters)
		{
			return "Copyright 2014 Boomlagoon Ltd.";
		}
		public override string CreditsAllRights (params object[] parameters)
		{
			return "All rights reserved";
		}

		#endregion

		#region 系统维护界面 
		
		/// <summary>
		/// Maintenance notice texts, fixed.
		/// </summary>
		public override string MaintenanceTopic (params object[] parameters)
		{
			return "MAINTENANCE";
		}
		
		
		public override string MaintenanceDescription (params object[] parameters)
		{
			return "Monsu is currently in maintenance mode and will return shortly. Try again in a moment!";
		}
		#endregion

		#region 任务界面额外内容

		/// <summary>
		/// Fixed caption; the streak count is shown elsewhere.
		/// </summary>
		public override string MissionsBonusCompletedInARow (params object[] parameters)
		{
			return "BONUS MISSIONS COMPLETED IN A ROW!";
		}

		#endregion

		#region 缺少钻石提示界面

		
		/// <summary>
		/// (30) yields You are missing 30 GEMS!.
		/// </summary>
		public override string GemDialogYouAreMissing (params object[] parameters)
		{
			return "You are missing " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " GEMS!";
		}

		#endregion

		#region 缺少体力提示对话框

		/// <summary>
		/// Heart-shortage dialog texts; none takes a time value.
		/// </summary>
		public override string HeartDialogNotEnoughHearts (params object[] parameters)
		{
			return "NOT ENOUGH HEARTS!";
		}
		

		public override string HeartsDialogRequestFromFriends (params object[] parameters)
		{
			return "Request from friends!";
		}
		
		/// <summary>
		/// Ends with a colon, so the countdown shown next to it needs its own spacing.
		/// </summary>
		public override string HeartsDialogNextIn (params object[] parameters)
		{
			return "Next heart in:";
		}
		
		public override string HeartsDialogFull (params object[] parameters)
		{
			return "Hearts full!";
		}
		
		public override string AskForHeartsTitle (params object[] parameters)
		{
			return "ASK FOR HEARTS";
		}

		#endregion

		#region 限时优惠

		
		/// <summary>
		/// Timed-offer texts; only the two pack amounts take an argument.
		/// </summary>
		public override string TimedOfferTitle (params object[] parameters)
		{
			return "LIMITED TIME OFFER!";
		}
		
		public override string TimedOfferIncludes (params object[] parameters)
		{
			return "INCLUDES";
		}
		
		/// <summary>
		/// Amount first: (500) yields 500 Gems.
		/// </summary>
		public override string TimedOfferPackGems (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " Gems";
		}
		
		/// <summary>
		/// (5) yields 5 Hearts; a wrong count leaves a leading space.
		/// </summary>
		public override string TimedOfferPackHearts (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " Hearts";
		}
		
		public override string TimedOfferEpicPack (params object[] parameters)
		{
			return "Epic Pack!";
		}
		
		public override string LikeMonsuFacebook (params object[] parameters)
		{
			return "Like Monsu on Facebook!";
		}
		
		/// <summary>
		/// Fixed notice; it does not check ad state.
		/// </summary>
		public override string PurchaseDisableAds (params object[] parameters)
		{
			return "Purchase any pack to disable ads!";
		}
		
		public override string ShopBuyGems (params object[] parameters)
		{
			return "BUY GEMS";
		}

		#endregion

		#region 提示需要联网的提示对话框

		/// <summary>
		/// Online-required dialog texts, fixed.
		/// </summary>
		public override string OnlineRequiredTitle (params object[] parameters)
		{
			return "ONLINE REQUIRED";
		}
		

		public override string OnlineRequiredDescription (params object[] parameters)
		{
			return "You need to be online to access this part of the game!";
		}
		
		public override string OnlineRequiredMissions (params object[] parameters)
		{
			return "MISSIONS";
		}
		
		public override string OnlineRequiredGoOnline (params object[] parameters)
		{
			return "GO ONLINE";
		}
		
		/// <summary>
		/// Short status caption, independent of actual connectivity.
		/// </summary>
		public override string OnlineRequiredNoNetwork (params object[] parameters)
		{
			return "NO NETWORK";
		}

		#endregion

		#region 锦标赛要求

		/// <summary>
		/// The player minimum is written into the text.
		/// </summary>
		public override string TournamentPrizesRequirement (params object[] parameters)
		{
			return "4 or more players required in the Tournament!";
		}

		#endregion

		#region 消耗品商店的文本

		/// <summary>
		/// Consumable shop tutorial lines, numbered in order, each fixed.
		/// </summary>
		public override string MenuTutorialConsumables1 (params object[] parameters)
		{
			return "Welcome to my Secret Shop! Here you might find something useful against those thieving villagers!";
		}
		
		public override string MenuTutorialConsumables2 (params object[] parameters)
		{
			return "New Secret Shop items available! Tap to see what’s inside!";
		}
		
		public override string MenuTutorialConsumables3 (params object[] parameters)
		{
			return "Rocket Start gives an explosive boost to your run. Tap to buy it now, first one is FREE!";
		}
		
		public override string MenuTutorialConsumables4 (params object[] parameters)
		{
			return "BOOM! Go ahead and try it now!";
		}
		
		/// <summary>
		/// (7) yields MISSION 7, with no trailing punctuation; a wrong count leaves MISSION
		/// followed by a space.
		/// </summary>
		public override string ConsumablesMissionDisplay (params object[] parameters)
		{
			return "MISSION " + (parameters.Length != 1 ? 
			                     string.Empty : 
			                     parameters[0].ToString());
		}

		
		/// <summary>
		/// Fixed caption for items not yet available.
		/// </summary>
		public override string ConsumablesItemComingSoon (params object[] parameters)
		{
			return "COMING SOON";
		}
		
		/// <summary>
		/// (12) yields COMPLETE MISSION 12.
		/// </summary>
		public override string ConsumablesItemMissionRequirement (params object[] parameters)
		{
			return "COMPLETE MISSION " + (parameters.Length != 1 ? 
			                              string.Empty : 
			                              parameters[0].ToString());
		}
		
		/// <summary>
		/// Consumable item names in capitals; each has a matching Desc member below.
		/// </summary>
		public override string ConsumableItemStartDash (params object[] parameters)
		{
			return "ROCKET START";
		}
		
		public override string ConsumableItemMagnet (params object[] parameters)
		{
			return "DIAMOND MAGNET";
		}
		
		public override string ConsumableItemPowerupBuff (params object[] parameters)
		{
			return "POWER UP BUFF";
		}
		
		public override string ConsumableItemCardBuff (params object[] parameters)
		{
			return "CARD BUFF";
		}
		
		public override string ConsumableItemMissionHelper (params object[] parameters)
		{
			return "MISSION HELPER";
		}
		
		/// <summary>
		/// The boost distance is fixed in this description.
		/// </summary>
		public override string ConsumableItemStartDashDesc (params object[] parameters)
		{
			return "300m explosive Rocket Start when you start your run!";
		}
		
		public override string ConsumableItemMagnetDesc (params object[] parameters)
		{
			return "Gives an endless Magnet to collect all the Diamonds!";
		}
		
		public override string ConsumableItemPowerupBuffDesc (params object[] parameters)
		{
			return "Spawns even more and longer lasting Power Ups!";
		}
		
		/// <summary>
		/// The level bonus is fixed in the text.
		/// </summary>
		public override string ConsumableItemCardBuffDesc (params object[] parameters)
		{
			return "Temporary +1 level to equipped companions and items!";
		}
		
		public override string ConsumableItemMissionHelperDesc (params object[] parameters)
		{
			// The percentage is fixed in the text.
			return "Cuts 50% off from your current mission target requirement!";
		}

		/// <summary>
		/// Unlike the Mission goal builders above, the count here is fixed in the literal and
		/// arguments are ignored.
		/// </summary>
		public override string MissionTextStomp (params object[] parameters)
		{
			return "Stomp on 20 Pike Men!";
		}

		#endregion

		#region 安卓退出游戏相关的功能

		
		/// <summary>
		/// Android quit dialog texts; the caption member's name is used as it stands.
		/// </summary>
		public override string AndroidQuitGameDescription (params object[] parameters)
		{
			return "Are you sure you want to exit the game?";
		}
		
		
		/// <summary>
		/// Single-word exit caption.
		/// </summary>
		public override string AndroindQuitGameButtonExit (params object[] parameters)
		{
			return "EXIT";
		}

		#endregion

		#region 这一个页面显示的内容 
	
		/// <summary>
		/// Loading-screen tips; each is a fixed sentence and some carry a social handle or page
		/// address in the literal.
		/// </summary>
		public override string LoadingScreenTip01 (params object[] parameters)
		{
			return "Follow the latest news @MonsuGame!";
		}
		
		public override string LoadingScreenTip02 (params object[] parameters)
		{
			return "Join the Monsu community! facebook.com/MonsuGame";
		}
		
		public override string LoadingScreenTip03 (params object[] parameters)
		{
			return "Talk with Monsu! facebook.com/MonsuGame";
		}

		#endregion

		#region 暂停菜单

		
		/// <summary>
		/// Pause-menu tips, numbered members with fixed text.
		/// </summary>
		public override string PauseMenuTip01 (params object[] parameters)
		{
			return "Leave me alone";
		}
		
		public override string PauseMenuTip02 (params object[] parameters)
		{
			return "Come with me, we do not belong to Earth";
		}
		
		/// <summary>
		/// Contains full-width exclamation marks, which are in usedCharacters.
		/// </summary>
		public override string PauseMenuTip03 (params object[] parameters)
		{
			return "Keep going！Hurry up！";
		}
		
		public override string PauseMenuTip04 (params object[] parameters)
		{
			return "Bread will be, the milk will be, everything will get better";
		}


		#endregion

		#region 结算

		
		/// <summary>
		/// Single result-screen tip.
		/// </summary>
		public override string ResultScreenTip01 (params object[] parameters)
		{
			return "Epic Packs guarantee Epic Cards!";
		}


		#endregion

		#region 设置界面 

		
		/// <summary>
		/// Settings-screen tips, numbered, fixed.
		/// </summary>
		public override string SettingsMenuTip01 (params object[] parameters)
		{
			return "Love playing with Monsu? Give him 5 stars!";
		}
		
		public override string SettingsMenuTip02 (params object[] parameters)
		{
			// Carries a contact address in the literal; changing it means changing this text.
			return "If you have any ingame issues please contact support@studio.example";
		}
		
		public override string SettingsMenuTip03 (params object[] parameters)
		{
			return "Monsu does what Monsu likes!";
		}
		
		public override string SettingsMenuTip04 (params object[] parameters)
		{
			return "Once upon a time, in a village far away...";
		}
		
		public override string SettingsMenuTip05 (params object[] parameters)
		{
			return "Monsu's treasure was passed down from his great great great grandparents!";
		}



		#endregion

		#region 通用提示

		/// <summary>
		/// Generic tips, numbered one to six, each fixed.
		/// </summary>
		public override string GenericTip01 (params object[] parameters)
		{
			return "Compete with friends by connecting with Facebook!";
		}
		
		public override string GenericTip02 (params object[] parameters)
		{
			return "Take part in tournaments by connecting with Facebook!";
		}
		
		public override string GenericTip03 (params object[] parameters)
		{
			return "Get awesome rewards by finishing missions!";
		}
		
		public override string GenericTip04 (params object[] parameters)
		{
			return "For tips and tricks visit Monsu's Facebook page! facebook.com/MonsuGame";
		}
		
		public override string GenericTip05 (params object[] parameters)
		{
			return "Aim for highscore! Epic packs guarantee Unique Cards!";
		}
		
		public override string GenericTip06 (params object[] parameters)
		{
			return "Complete missions faster by using boosters!";
		}
		#endregion

		#region 卡牌的名称 

		/// <summary>
		/// Card display names in capitals; each card's description and tutorial are separate
		/// members.
		/// </summary>
		public override string CardNameBeeTheFever (params object[] parameters)
		{
			return "BEE THE FEVER";
		}
		
		public override string CardNameHeadStartBat (params object[] parameters)
		{
			return "HEAD START BAT";
		}
		
		public override string CardNameAirDash (params object[] parameters)
		{
			return "AIR DASH";
		}
		
		public override string CardNameFeverBee (params object[] parameters)
		{
			return "FEVER BEE";
		}
		
		public override string CardNameExtendBat (params object[] parameters)
		{
			return "EXTEND BAT";
		}
		
		public override string CardNameBubbleBob (params object[] parameters)
		{
			return "BUBBLE BOB";
		}
		
		public override string CardNameDoubleDragon (params object[] parameters)
		{
			return "DOUBLE DRAGON";
		}
		
		public override string CardNameButterflyGlide (params object[] parameters)
		{
			return "BUTTERFLY GLIDE";
		}
		
		public override string CardNameSpikyGlide (params object[] parameters)
		{
			return "SPIKY GLIDE";
		}
		
		public override string CardNameMajesticGlide (params object[] parameters)
		{
			return "MAJESTIC GLIDE";
		}
		
		public override string CardNameHummingBirds (params object[] parameters)
		{
			return "HUMMING BIRDS";
		}
		
		public override string CardNameCannonEngineer (params object[] parameters)
		{
			return "CANNON ENGINEER";
		}
		
		/// <summary>
		/// Fixed name; the card tutorial text uses the same words.
		/// </summary>
		public override string CardNameFragsBunny (params object[] parameters)
		{
			return "FRAGS BUNNY";
		}
		
		public override string CardNameDinoshi (params object[] parameters)
		{
			return "DINOSHI";
		}
		
		public override string CardNameDonkey (params object[] parameters)
		{
			return "DONKEY";
		}
		
		public override string CardNameHotDog (params object[] parameters)
		{
			return "HOT DOG";
		}
		
		public override string CardNameFireProtector (params object[] parameters)
		{
			return "FIRE PROTECTOR";
		}
		
		public override string CardNameFatChicken (params object[] parameters)
		{
			return "FAT CHICKEN";
		}
		
		public override string CardNameHammerGoblin (params object[] parameters)
		{
			return "HAMMER GOBLIN";
		}
		
		public override string CardNameSilverDiamond (params object[] parameters)
		{
			return "SILVER DIAMOND";
		}
		
		public override string CardNameGoldDiamond (params object[] parameters)
		{
			return "GOLD DIAMOND";
		}
		
		public override string CardNameLlama (params object[] parameters)
		{
			return "LLAMA";
		}
		
		public override string CardNameGoldfinger (params object[] parameters)
		{
			return "GOLDFINGER";
		}
		
		public override string CardNamePoweredUp (params object[] parameters)
		{
			return "POWERED UP";
		}
		
		public override string CardNameSpearAttack (params object[] parameters)
		{
			return "SPEAR ATTACK";
		}
		
		public override string CardNameTornado (params object[] parameters)
		{
			return "TORNADO";
		}
		
		public override string CardNameWallBubble (params object[] parameters)
		{
			return "WALL BUBBLE";
		}
		
		public override string CardNameBronzeDiamond (params object[] parameters)
		{
			return "BRONZE DIAMOND";
		}
		
		public override string CardNameEngineer (params object[] parameters)
		{
			return "ENGINEER";
		}
		
		public override string CardNameInsaneEngineer (params object[] parameters)
		{
			return "INSANE ENGINEER";
		}
		
		public override string CardNamePowerBug (params object[] parameters)
		{
			return "POWER BUG";
		}
		
		public override string CardNameDiamondBug (params object[] parameters)
		{
			return "DIAMOND BUG";
		}
		
		public override string CardNamePitEagle (params object[] parameters)
		{
			return "PIT EAGLE";
		}
		
		public override string CardNameDoublePitEagle (params object[] parameters)
		{
			return "DOUBLE PIT EAGLE";
		}
		
		public override string CardNamePitFalcon (params object[] parameters)
		{
			return "PIT FALCON";
		}
		
		public override string CardNameBlastHornet (params object[] parameters)
		{
			return "BLAST HORNET";
		}
		
		public override string CardNameLadyBug (params object[] parameters)
		{
			return "LADY BUG";
		}
		
		public override string CardNameUselessDuck (params object[] parameters)
		{
			return "USELESS DUCK";
		}
		
		public override string CardNameBigYeti (params object[] parameters)
		{
			return "BIG YETI";
		}
		
		public override string CardNameMightyMammoth (params object[] parameters)
		{
			return "MIGHTY MAMMOTH";
		}
		
		public override string CardNameRhoomba (params object[] parameters)
		{
			return "RHOOMBA";
		}
		
		public override string CardNameRocket (params object[] parameters)
		{
			return "ROCKET";
		}
		
		public override string CardNamePuff (params object[] parameters)
		{
			return "PUFF";
		}
		
		public override string CardNameMonfire (params object[] parameters)
		{
			return "MONFIRE";
		}
		
		public override string CardNameMadKnight (params object[] parameters)
		{
			return "MAD KNIGHT";
		}
		
		public override string CardNameIceTube (params object[] parameters)
		{
			return "ICE TUBE";
		}
		
		public override string CardNamePiff (params object[] parameters)
		{
			return "PIFF";
		}
		
		public override string CardNameMongoo (params object[] parameters)
		{
			return "MONGOO";
		}
		
		/// <summary>
		/// The displayed name differs from the member name; only the returned text is shown.
		/// </summary>
		public override string CardNameFlameSword (params object[] parameters)
		{
			return "FIRE SWORDMASTER";
		}

		public override string CardNameLavaMonster (params object[] parameters)
		{
			return "LAVA MONSTER";
		}

		/// <summary>
		/// Returns an empty string, as does the tutorial for the same card, while its CardDesc
		/// member does build text.
		/// </summary>
		public override string CardNameFireDragon (params object[] parameters)
		{
			return string.Empty;
		}

		#endregion

		#region Ranking

		/// <summary>
		/// Ranking-screen captions. Mode buttons, group names and rank words are fixed; the time
		/// and name builders take arguments.
		/// </summary>
		public override string ButtonClassic (params object[] parameters)
		{
			return "Classical";
		}
		public override string ButtonMission (params object[] parameters)
		{
			return "Missions";
		}
		public override string ButtonPvP (params object[] parameters)
		{
			return "Competition";
		}
		public override string ButtonOffline (params object[] parameters)
		{
			return "Practice";
		}
		/// <summary>
		/// Fixed label; the score itself is not included.
		/// </summary>
		public override string ClassicHighScore (params object[] parameters)
		{
			return "Weekly High";
		}
		public override string MissionNow (params object[] parameters)
		{
			return "Current Mission";
		}
		public override string PvPScore (params object[] parameters)
		{
			return "Wins";
		}
		public override string Offline (params object[] parameters)
		{
			return "Offline Mode";
		}
		/// <summary>
		/// (10) yields Unlocked After Accomplishing 10 Missions.
		/// </summary>
		public override string ClassicModeUnlock (params object[] parameters)
		{
			return "Unlocked After Accomplishing " + (parameters.Length != 1 ? 
			                            string.Empty : 
			                            parameters[0].ToString()) + " Missions";
		}
		/// <summary>
		/// Fixed caption for the login button.
		/// </summary>
		public override string ButtonOnline (params object[] parameters)
		{
			return "Login";
		}

		public override string WeeklyHighScore (params object[] parameters)
		{
			return "Weekly Highest";
		}
		
		public override string HighScore (params object[] parameters)
		{
			return "Winners of All Time";
		}
		
		/// <summary>
		/// Entry-tier button captions, fixed.
		/// </summary>
		public override string CompeteButtonGoldBasic (params object[] parameters)
		{
			return "Basic Coin";
		}
		
		public override string CompeteButtonGoldAdvanced (params object[] parameters)
		{
			return "Advanced Coin";
		}
		
		public override string CompeteButtonDiamondBasic (params object[] parameters)
		{
			return "Basic Gem";
		}
		
		public override string CompeteButtonDiamondAdvanced (params object[] parameters)
		{
			return "Advanced Gem";
		}
		
		/// <summary>
		/// Fixed label; the cost itself is not part of it.
		/// </summary>
		public override string CompeteCost (params object[] parameters)
		{
			return "Admission";
		}
		
		public override string CompeteReward (params object[] parameters)
		{
			return "Rewards";
		}
		
		/// <summary>
		/// Fixed rank caption; ranks are formatted by GroupRank.
		/// </summary>
		public override string UserRank (params object[] parameters)
		{
			return "Rank";
		}
		
		public override string Top30 (params object[] parameters)
		{
			return "Top30";
		}
		
		/// <summary>
		/// Each group has a Text and a plain member; in English both return the same word.
		/// </summary>
		public override string DiamondGroupText (params object[] parameters)
		{
			return "Diamond";
		}
		
		public override string DiamondGroup (params object[] parameters)
		{
			return "Diamond";
		}
		
		public override string PlatinumGroupText (params object[] parameters)
		{
			return "Platinum";
		}
		
		public override string PlatinumGroup (params object[] parameters)
		{
			return "Platinum";
		}
		
		public override string GoldGroupText (params object[] parameters)
		{
			return "Gold";
		}
		
		public override string GoldGroup (params object[] parameters)
		{
			return "Gold";
		}
		
		public override string SilverGroupText (params object[] parameters)
		{
			return "Silver";
		}
		
		public override string SilverGroup (params object[] parameters)
		{
			return "Silver";
		}
		
		public override string BronzeGroupText (params object[] parameters)
		{
			return "Bronze";
		}
		
		public override string BronzeGroup (params object[] parameters)
		{
			return "Bronze";
		}
		
		public override string NoviceGroupText (params object[] parameters)
		{
			return "Novice";
		}
		
		public override string NoviceGroup (params object[] parameters)
		{
			return "Novice";
		}
		
		/// <summary>
		/// Ends with a colon; the countdown comes from SettlementTime.
		/// </summary>
		public override string SettlementTimeText (params object[] parameters)
		{
			return "Refresh In:";
		}
		
		/// <summary>
		/// Needs exactly three arguments, days, hours and minutes: (2, 5, 30) yields 2 Days 5 Hours
		/// 30 Minutes. Each slot checks the count on its own, so any other count blanks all three
		/// and leaves the unit words with doubled spaces.
		/// </summary>
		public override string SettlementTime (params object[] parameters)
		{
			return (parameters.Length != 3 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " Days " + 
			        (parameters.Length != 3 ? 
			        	string.Empty : 
			        	parameters[1].ToString()) + " Hours " + 
			        (parameters.Length != 3 ? 
			        	string.Empty : 
			        	parameters[2].ToString()) + " Minutes";
		}
		
		public override string PlayerScore (params object[] parameters)
		{
			return "Score";
		}
		
		/// <summary>
		/// Shown when no rank is available; fixed text.
		/// </summary>
		public override string GetRankFailed (params object[] parameters)
		{
			return "No Rank";
		}
		
		public override string HelpDialogTitle (params object[] parameters)
		{
			return "Rules of Ranking";
		}
		
		/// <summary>
		/// The count of rewarded players is in the literal.
		/// </summary>
		public override string TopExtraRewardsTitle (params object[] parameters)
		{
			return "Extra Rewards for the first 3 players!";
		}
		
		/// <summary>
		/// Ordinal rank words for the top three, fixed.
		/// </summary>
		public override string FirstRank (params object[] parameters)
		{
			return "1st";
		}
		
		public override string SecondRank (params object[] parameters)
		{
			return "2nd";
		}
		public override string ThirdRank (params object[] parameters)
		{
			return "3rd";
		}
		/// <summary>
		/// One literal holding three numbered rules separated by space-padded double line breaks.
		/// It contains a full-width colon, which is in usedCharacters.
		/// </summary>
		public override string Rules (params object[] parameters)
		{
			return "1,the leaderboard will be settled at 05：00 of Wednesday and Sunday,  the awards will also be released according to the rank after settlement \n  \n 2, the maximum rank players promote or degrade is one level. \n  \n 3,Ranking list can not refresh real-time";
		}
		
		/// <summary>
		/// Puts the argument on a new line: (5) yields At, a space, a line break, a space, then 5.
		/// </summary>
		public override string GroupRank (params object[] parameters)
		{
			return "At \n "  + (parameters.Length != 1 ? 
			                   	string.Empty : 
			                   	parameters[0].ToString());
		}
		
		/// <summary>
		/// A fixed word, a space, then the argument: (42) appends 42. A wrong count leaves a
		/// trailing space.
		/// </summary>
		public override string RankPlayerName (params object[] parameters)
		{
			return "Monsu " + (parameters.Length != 1 ? 
			                   	string.Empty : 
			                   	parameters[0].ToString());
		}

		#endregion

		#region 设置界面

		/// <summary>
		/// Settings captions for rules and contact; the contact title and the settings caption are
		/// separate members with the same text.
		/// </summary>
		public override string RuleButton (params object[] parameters)
		{
			return "Rules";
		}
		
		public override string SettingsContactUs (params object[] parameters)
		{
			return "Contact Us";
		}
		
		public override string ContactUsTitle (params object[] parameters)
		{
			return "Contact Us";
		}
		
		/// <summary>
		/// Contains line breaks, a full-width colon and a contact address fixed in the literal.
		/// </summary>
		public override string ContactUsText (params object[] parameters)
		{
			return "Please Contact: \n  \n E-mail：gm@publisher.example";
		}

		#endregion

		#region 活动界面

		/// <summary>
		/// Activity center captions and stamps, fixed.
		/// </summary>
		public override string ActivityCenter (params object[] parameters)
		{
			return "Activity Center";
		}
		
		public override string DetailButten (params object[] parameters)
		{
			return "Details";
		}
		
		public override string ActivityButton (params object[] parameters)
		{
			return "Activity";
		}
		
		/// <summary>
		/// Stamp words for activity entries; the caller picks the member for each stamp kind.
		/// </summary>
		public override string ActivityStampHot (params object[] parameters)
		{
			return "Hot";
		}
		
		public override string ActivityStampNew (params object[] parameters)
		{
			return "New";
		}
		
		public override string ActivityStampRecommend (params object[] parameters)
		{
			return "Recommend";
		}
		
		public override string CheckinButton (params object[] parameters)
		{
			return "Check In";
		}
		
		public override string FirstChargeButton (params object[] parameters)
		{
			return "First Charge";
		}
		
		public override string RankButton (params object[] parameters)
		{
			return "Ranking";
		}

		/// <summary>
		/// Claim-state captions; three members cover claimable, claimed and not yet complete.
		/// </summary>
		public override string ReceiveButton (params object[] parameters)
		{
			return "Acquire";
		}
		
		public override string CannotReceieveReveived (params object[] parameters)
		{
			return "Acquired";
		}
		
		public override string CannotReceieveNotComplete (params object[] parameters)
		{
			return "Not Yet";
		}
		
		/// <summary>
		/// Ends with a colon; the time itself comes from ActivityRemainingTime.
		/// </summary>
		public override string ActivityRemainingTimeText (params object[] parameters)
		{
			return "Time Remaining:";
		}
		
		/// <summary>
		/// Shown in place of a countdown for activities without an end.
		/// </summary>
		public override string ActivityRemainingTimeInfinity (params object[] parameters)
		{
			return "Unlimited";
		}
		
		/// <summary>
		/// Same three-argument rule as SettlementTime: (1, 2, 3) yields 1 Days 2 Hours 3 Minutes.
		/// The unit words do not change for a value of 1.
		/// </summary>
		public override string ActivityRemainingTime (params object[] parameters)
		{
			return (parameters.Length != 3 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " Days " + 
			        (parameters.Length != 3 ? 
			        	string.Empty : 
			        	parameters[1].ToString()) + " Hours " + 
			        (parameters.Length != 3 ? 
			        	string.Empty : 
			        	parameters[2].ToString()) + " Minutes";
		}
		
		public override string ActivityRewards (params object[] parameters)
		{
			return "Rewards";
		}
		
		public override string ActivityTasks (params object[] parameters)
		{
			return "Tasks";
		}
		
		public override string ActivityStatus (params object[] parameters)
		{
			return "Status";
		}
		
		/// <summary>
		/// (100) yields Single recharge 100 gems.
		/// </summary>
		public override string ActivityGemRechargeSingle (params object[] parameters)
		{
			return "Single recharge " + (parameters.Length != 1 ? 
			                             string.Empty : 
			                             parameters[0].ToString()) + " gems";
		}
		
		/// <summary>
		/// (500) yields Total recharge 500 gems.
		/// </summary>
		public override string ActivityGemRechargeAddUp (params object[] parameters)
		{
			return "Total recharge " + (parameters.Length != 1 ? 
			                            string.Empty : 
			                            parameters[0].ToString()) + " gems";
		}
		
		/// <summary>
		/// (50) yields Single consumption of 50 gems.
		/// </summary>
		public override string ActivityGemConsumeSingle (params object[] parameters)
		{
			return "Single consumption of " + (parameters.Length != 1 ? 
			                                   string.Empty : 
			                                   parameters[0].ToString()) + " gems";
		}
		
		/// <summary>
		/// (300) yields Total consumption of 300 gems.
		/// </summary>
		public override string ActivityGemConsumeAddUp (params object[] parameters)
		{
			return "Total consumption of " + (parameters.Length != 1 ? 
			                                  string.Empty : 
			                                  parameters[0].ToString()) + " gems";
		}
		
		/// <summary>
		/// No unit or trailing text: (10) yields Total mission completed 10.
		/// </summary>
		public override string ActivityCompletedMissionsAddUp (params object[] parameters)
		{
			return "Total mission completed " + (parameters.Length != 1 ? 
			                                     string.Empty : 
			                                     parameters[0].ToString());
		}
		
		/// <summary>
		/// A single space follows the count: (5) yields Total mission mode played 5 with a trailing
		/// space.
		/// </summary>
		public override string ActivityMissionModeTimesAddUp (params object[] parameters)
		{
			return "Total mission mode played " + (parameters.Length != 1 ? 
			                                       string.Empty : 
			                                       parameters[0].ToString()) + " ";
		}
		
		/// <summary>
		/// The distance is appended with no unit: (5000) yields Cumulative run 5000.
		/// </summary>
		public override string ActivityDistenceAddup (params object[] parameters)
		{
			return "Cumulative run " + (parameters.Length != 1 ? 
			                            string.Empty : 
			                            parameters[0].ToString());
		}
		
		/// <summary>
		/// Like the mission-mode counter, a trailing space follows the value.
		/// </summary>
		public override string ActivityDistenceLongest (params object[] parameters)
		{
			return "Single run record " + (parameters.Length != 1 ? 
			                               string.Empty : 
			                               parameters[0].ToString()) + " ";
		}
		
		/// <summary>
		/// (20) yields Total classic mode played 20.
		/// </summary>
		public override string ActivityClassicModeTimesAddup (params object[] parameters)
		{
			return "Total classic mode played " + (parameters.Length != 1 ? 
			                                       string.Empty : 
			                                       parameters[0].ToString());
		}
		
		/// <summary>
		/// (15000) yields Top score 15000.
		/// </summary>
		public override string ActivityHighScore (params object[] parameters)
		{
			return "Top score " + (parameters.Length != 1 ? 
			                       string.Empty : 
			                       parameters[0].ToString());
		}
		
		/// <summary>
		/// (3) yields Enhance card 3 time(s).
		/// </summary>
		public override string ActivityCardUpgradeTimes (params object[] parameters)
		{
			return "Enhance card " + (parameters.Length != 1 ? 
			                          string.Empty : 
			                          parameters[0].ToString()) + " time(s)";
		}
		
		/// <summary>
		/// (10) yields Activate Gacha 10 time(s).
		/// </summary>
		public override string ActivityCardLuckDrawTimes (params object[] parameters)
		{
			return "Activate Gacha " + (parameters.Length != 1 ? 
			                            string.Empty : 
			                            parameters[0].ToString()) + " time(s)";
		}
		
		/// <summary>
		/// Fixed caption; it takes no amount.
		/// </summary>
		public override string ActivityFirstRecharge (params object[] parameters)
		{
			return "First recharge";
		}

		#endregion

		#region Hero

		
		/// <summary>
		/// Hero names, descriptions and ability texts, all fixed; the suffix after each prefix
		/// names the hero the member belongs to.
		/// </summary>
		public override string HeroNameogre (params object[] parameters)
		{
			return "Drago (Bad Piggy)";
		}
		
		public override string HeroNamejugg (params object[] parameters)
		{
			return "Swordmaster";
		}
		
		public override string HeroNamesf (params object[] parameters)
		{
			return "Shadowfiend";
		}
		
		public override string HeroNamepanda (params object[] parameters)
		{
			return "Mangix";
		}
		public override string HeroNamewindranger (params object[] parameters)
		{
			return "Windranger";
		}
		
		/// <summary>
		/// Hero descriptions, one fixed sentence each.
		/// </summary>
		public override string HeroDescogre (params object[] parameters)
		{
			return "A creature of unknown origin. No one knows where it came from.";
		}
		
		public override string HeroDescjugg (params object[] parameters)
		{
			return "Top fighter among the orcs, a master in swordmanship who is able to cast thunder and lightning!";
		}
		
		public override string HeroDescsf (params object[] parameters)
		{
			return "A demon from deep pit, lingers in the darkness and empowers itself by devouring souls";
		}
		
		public override string HeroDescpanda (params object[] parameters)
		{
			return "Comes from the mysterious Pandaria, a beer collector who loves kung fu!";
		}
		public override string HeroDescwindranger (params object[] parameters)
		{
			return "The Female Elf Hero - with noble blood from ancient, bring each arrow with super power";
		}
		
		/// <summary>
		/// Fixed heading shown above an ability text.
		/// </summary>
		public override string HeroAbilitytext (params object[] parameters)
		{
			return "Hero Ability";
		}
		
		public override string HeroAbilityDescogre (params object[] parameters)
		{
			return "I am but Drago...";
		}
		
		public override string HeroAbilityDescjugg (params object[] parameters)
		{
			// Two abilities in one string, separated by a space-padded line break.
			return "TripleJump: Swordmaster is quick as a flash and can jump three times in a row in midair. \n LightBolt: Struck the closest target with lightning after TripleJump.";
		}
		
		public override string HeroAbilityDescsf (params object[] parameters)
		{
			return "ScoreFrenzy: Increase score by 30% after killing enemies and slightly raise fever level";
		}
		
		public override string HeroAbilityDescpanda (params object[] parameters)
		{
			return "TinyRush: Automatically dash forward a little after DoubleJump";
		}
		
		/// <summary>
		/// Hero selection captions, fixed.
		/// </summary>
		public override string HeroButtonPick (params object[] parameters)
		{
			return "Pick Hero";
		}
		
		public override string HeroChangeDialogTitle (params object[] parameters)
		{
			return "Characters";
		}
		
		public override string HeroNametiny (params object[] parameters)
		{
			return "Tiny";
		}
		
		public override string HeroDesctiny (params object[] parameters)
		{
			return "Tiny is compact-sized and cute. He is a fast learner and will become a mountain giant eventually.";
		}
		
		public override string HeroAbilityDesctiny (params object[] parameters)
		{
			// Contains escaped double quotes around one word and a blank line made of two
			// space-padded line breaks.
			return "I don't have any skill except \"shrink\". \n  \n Spoiler Alert: Unlock his potential with Aghanim's Scepter";
		}
		public override string HeroAbilityDescwindranger (params object[] parameters)
		{
			return "Arrow of God:Release an Arrow and destroy everything on the way";
		}

		#endregion

		#region 收集界面饰品
		/// <summary>
		/// Item names for this hero. Some members here return a short run of non-Latin characters;
		/// every character of it is in usedCharacters, so text drawn from that set can show it.
		/// </summary>
		public override string CustomizationNameHeroJuggChestKnight (params object[] parameters)
		{
			return "饰品名字";
		}
		
		/// <summary>
		/// Fixed item name; each item in a set has matching chest, hat, foot and hand members.
		/// </summary>
		public override string CustomizationNameHeroJuggChestGirl (params object[] parameters)
		{
			return "Pinky dress";
		}
		
		public override string CustomizationNameHeroJuggChestChef (params object[] parameters)
		{
			return "Chief Chef Jacket";
		}
		
		public override string CustomizationNameHeroJuggChestWrestler (params object[] parameters)
		{
			return "Gladiator's Armor";
		}
		
		public override string CustomizationNameHeroJuggChestAlligator (params object[] parameters)
		{
			return "Crocodile Armor";
		}
		
		public override string CustomizationNameHeroJuggChestBee (params object[] parameters)
		{
			return "Bee Jacket";
		}
		
		/// <summary>
		/// Returns the same non-Latin string as the chest member of this item.
		/// </summary>
		public override string CustomizationNameHeroJuggHatKnight (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroJuggHatGirl (params object[] parameters)
		{
			return "Bowknot tiara";
		}
		
		public override string CustomizationNameHeroJuggHatChef (params object[] parameters)
		{
			return "Chief Chef Hat";
		}
		
		public override string CustomizationNameHeroJuggHatWrestler (params object[] parameters)
		{
			return "Gladiator's Mask";
		}
		
		public override string CustomizationNameHeroJuggHatAlligator (params object[] parameters)
		{
			return "Crocodile Head";
		}
		
		public override string CustomizationNameHeroJuggHatBee (params object[] parameters)
		{
			return "Bee Hat";
		}
		
		public override string CustomizationNameHeroJuggFootKnightShoe (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroJuggFootGirlShoe (params object[] parameters)
		{
			return "Pink toe shoes";
		}
		
		public override string CustomizationNameHeroJuggFootChefShoe (params object[] parameters)
		{
			return "Chief Chef Shoes";
		}
		
		public override string CustomizationNameHeroJuggFootWrestlerShoe (params object[] parameters)
		{
			return "Gladiator's Boots";
		}
		
		public override string CustomizationNameHeroJuggFootAlligatorShoe (params object[] parameters)
		{
			return "Crocodile Shoes";
		}
		
		public override string CustomizationNameHeroJuggFootBeeShoe (params object[] parameters)
		{
			return "Bee Shoes";
		}
		
		public override string CustomizationNameHeroJuggHandKnighta (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroJuggHandGirl (params object[] parameters)
		{
			return "Bowknot ribbon";
		}
		
		public override string CustomizationNameHeroJuggHandChef (params object[] parameters)
		{
			return "Chief Chef Gloves";
		}
		
		public override string CustomizationNameHeroJuggHandWrestler (params object[] parameters)
		{
			return "Gladiator's Gloves";
		}
		
		public override string CustomizationNameHeroJuggHandAlligator (params object[] parameters)
		{
			return "Crocodile Claw";
		}
		
		public override string CustomizationNameHeroJuggHandBee (params object[] parameters)
		{
			return "Bee Gloves";
		}




		
		/// <summary>
		/// Returns an empty description for this item.
		/// </summary>
		public override string CustomizationHeroJuggChestKnight (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string CustomizationHeroJuggChestGirl (params object[] parameters)
		{
			// Set descriptions end with a set-effect line after a blank line made of two
			// space-padded line breaks; the same effect line repeats in each member of the set.
			return "Every little girl dreamed of such a dress, it brings you back to age of 18! \n  \n Pink Girl set: Blademaster can conduct 4 consecutive jumps";
		}
		
		public override string CustomizationHeroJuggChestChef (params object[] parameters)
		{
			return "Made of a special material, oil resistant";
		}
		
		public override string CustomizationHeroJuggChestWrestler (params object[] parameters)
		{
			// Contains two middle-dot characters, which are in usedCharacters.
			return "The tight Armor set made of special, by the way, Swordmaster should consider to reduce some weight·· \n  \n Gladiator's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroJuggChestAlligator (params object[] parameters)
		{
			return "Crocodile Suit, warm and breathable, suitable for all";
		}
		
		public override string CustomizationHeroJuggChestBee (params object[] parameters)
		{
			return "Super hit of this season, bee jacket with black and yellow stripes, very catchy";
		}




		
		/// <summary>
		/// Same non-Latin string as the other members of this item.
		/// </summary>
		public override string CustomizationHeroJuggHatKnight (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroJuggHatGirl (params object[] parameters)
		{
			return "The elegant and beautiful tiara is always shining \n  \n Pink Girl set: Blademaster can conduct 4 consecutive jumps";
		}
		
		public override string CustomizationHeroJuggHatChef (params object[] parameters)
		{
			return "The hat of a chief chef, a status symbol, adds a few inches to the height";
		}
		
		public override string CustomizationHeroJuggHatWrestler (params object[] parameters)
		{
			// Contains a full-width comma and full-width exclamation mark, both in usedCharacters.
			return "So sexy Mask，how is look like, Man！ \n  \n Gladiator's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroJuggHatAlligator (params object[] parameters)
		{
			return "A prank tool that can scare off little kids";
		}
		
		public override string CustomizationHeroJuggHatBee (params object[] parameters)
		{
			return "Awesome bee headwear with a bee buzz sound";
		}



		public override string CustomizationHeroJuggFootKnightShoe (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroJuggFootGirlShoe (params object[] parameters)
		{
			return "Putting on this toe shoes will not reduce your weight \n  \n Pink Girl set: Blademaster can conduct 4 consecutive jumps";
		}
		
		public override string CustomizationHeroJuggFootChefShoe (params object[] parameters)
		{
			return "The typical pair that go with the Chief Chef equip set, nothing special though";
		}
		
		public override string CustomizationHeroJuggFootWrestlerShoe (params object[] parameters)
		{
			return "Master, I need a new shoes \n  \n Gladiator's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroJuggFootAlligatorShoe (params object[] parameters)
		{
			return "Waterproof and super comfy, what more can you ask for…";
		}
		
		public override string CustomizationHeroJuggFootBeeShoe (params object[] parameters)
		{
			return "Bzzzzzzzzzz";
		}




		public override string CustomizationHeroJuggHandKnight (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroJuggHandGirl (params object[] parameters)
		{
			return "Having a bowknot with silk ribbon on your hand, makes you a girly girl \n  \n Pink Girl set: Blademaster can conduct 4 consecutive jumps";
		}
		
		public override string CustomizationHeroJuggHandChef (params object[] parameters)
		{
			return "No more hot oil splash!";
		}
		
		public override string CustomizationHeroJuggHandWrestler (params object[] parameters)
		{
			return "Italy-made, so smooth! \n  \n Gladiator's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroJuggHandAlligator (params object[] parameters)
		{
			return "Crocodile-like claw that gets questioned often because of its realistic look";
		}
		
		public override string CustomizationHeroJuggHandBee (params object[] parameters)
		{
			return "Suitable for busy workers";
		}

		#endregion

		#region 好友消息

		
		/// <summary>
		/// Name first: (Player2) yields Player2 has sent you coins!.
		/// </summary>
		public override string MessagesCoinClaim (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " has sent you coins!";
		}
		
		/// <summary>
		/// Gem counterpart of the coin message; the same single-name rule applies.
		/// </summary>
		public override string MessagesGemClaim (params object[] parameters)
		{
			return (parameters.Length != 1 ? 
			        string.Empty : 
			        parameters[0].ToString()) + " has sent you gems!";
		}

		#endregion

		#region 饰品字符串

		
		/// <summary>
		/// Item names and descriptions for another hero, laid out like the previous hero's set.
		/// </summary>
		public override string CustomizationNameHeroSfChestDeath (params object[] parameters)
		{
			return "Mage's Bellyband";
		}
		
		/// <summary>
		/// Returns the same non-Latin string used for other unnamed items; all its characters are
		/// in usedCharacters.
		/// </summary>
		public override string CustomizationNameHeroSfChestZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroSfChestKing (params object[] parameters)
		{
			return "King's Belly";
		}
		
		public override string CustomizationNameHeroSfChestRhinoceros (params object[] parameters)
		{
			return "Rhino Belly";
		}
		
		public override string CustomizationNameHeroSfChestFaraon (params object[] parameters)
		{
			return "Mummy's Armor";
		}
		
		public override string CustomizationNameHeroSfChestTaurus (params object[] parameters)
		{
			return "Gold Armor";
		}
		
		public override string CustomizationNameHeroSfHatDeath (params object[] parameters)
		{
			return "Mage Hood";
		}
		
		public override string CustomizationNameHeroSfHatZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroSfHatKing (params object[] parameters)
		{
			return "King's Crown";
		}
		
		public override string CustomizationNameHeroSfHatRhinoceros (params object[] parameters)
		{
			return "Rhino Head";
		}
		
		public override string CustomizationNameHeroSfHatFaraon (params object[] parameters)
		{
			return "Mummy's Helmet";
		}
		
		public override string CustomizationNameHeroSfHatTaurus (params object[] parameters)
		{
			return "Taurus cap";
		}
		
		public override string CustomizationNameHeroSfFootDeath (params object[] parameters)
		{
			return "Mage Armor";
		}
		
		public override string CustomizationNameHeroSfFootZombie (params object[] parameters)
		{
			// Returns a short non-Latin string rather than English words; each of its characters
			// is in usedCharacters.
			return "帝王的肩甲";
		}
		
		public override string CustomizationNameHeroSfFootKing (params object[] parameters)
		{
			return "King's Shoulder Armor";
		}
		
		public override string CustomizationNameHeroSfFootRhinoceros (params object[] parameters)
		{
			return "Wings";
		}
		
		public override string CustomizationNameHeroSfFootFaraon (params object[] parameters)
		{
			return "Mummy's Shoulder";
		}
		
		public override string CustomizationNameHeroSfFootTaurus (params object[] parameters)
		{
			return "Gold poo";
		}
		
		public override string CustomizationNameHeroSfHandDeath (params object[] parameters)
		{
			return "Mage Sleeves";
		}
		
		public override string CustomizationNameHeroSfHandZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroSfHandKing (params object[] parameters)
		{
			return "King's Gloves";
		}
		
		public override string CustomizationNameHeroSfHandRhinoceros (params object[] parameters)
		{
			return "Rhino Limbs";
		}
		
		public override string CustomizationNameHeroSfHandFaraon (params object[] parameters)
		{
			return "Mummy's Hand";
		}
		
		public override string CustomizationNameHeroSfHandTaurus (params object[] parameters)
		{
			return "Gold glove";
		}




		
		/// <summary>
		/// Item descriptions; numbers in this text are part of the literal.
		/// </summary>
		public override string CustomizationHeroSfChestDeath (params object[] parameters)
		{
			return "Hearthstone armor, 40 Diamonds a piece, purple grade, good deal, eh?";
		}
		
		public override string CustomizationHeroSfChestZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroSfChestKing (params object[] parameters)
		{
			return "I look good in dark skin tone!";
		}
		
		public override string CustomizationHeroSfChestRhinoceros (params object[] parameters)
		{
			return "A rhinoceros inside me!";
		}
		
		public override string CustomizationHeroSfChestFaraon (params object[] parameters)
		{
			return "Is it for clown, not fit me。 \n  \n Mummy's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroSfChestTaurus (params object[] parameters)
		{
			// Description plus a set-effect line after a blank line; the effect line repeats
			// across the set's members.
			return "Made by 24K gold, it's the symbol of noble \n  \n Taurus Set: A free after death revival for Shadow Fiend";
		}




		public override string CustomizationHeroSfHatDeath (params object[] parameters)
		{
			return "I am invincible and invisible.";
		}
		
		public override string CustomizationHeroSfHatZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroSfHatKing (params object[] parameters)
		{
			return "Crown makes me the king of Monsu!";
		}
		
		public override string CustomizationHeroSfHatRhinoceros (params object[] parameters)
		{
			return "Can you recognize me in this rhino head thingy?";
		}
		
		public override string CustomizationHeroSfHatFaraon (params object[] parameters)
		{
			return "I need some fresh blood, this helmet is too tight \n  \n Mummy's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroSfHatTaurus (params object[] parameters)
		{
			return "What? One of the ox horn should had been cutted down! \n  \n Taurus Set: A free after death revival for Shadow Fiend";
		}



		
		public override string CustomizationHeroSfFootDeath (params object[] parameters)
		{
			return "My equip grade: 700! ";
		}
		

		public override string CustomizationHeroSfFootZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroSfFootKing (params object[] parameters)
		{
			return "Looks weird but I am the king nonetheless!";
		}
		
		public override string CustomizationHeroSfFootRhinoceros (params object[] parameters)
		{
			return "Where do the wings come from?";
		}
		
		public override string CustomizationHeroSfFootFaraon (params object[] parameters)
		{
			return "Urgly designed shoulder \n  \n Mummy's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroSfFootTaurus (params object[] parameters)
		{
			return "What..it's so gross.. \n  \n Taurus Set: A free after death revival for Shadow Fiend";
		}




		
		public override string CustomizationHeroSfHandDeath (params object[] parameters)
		{
			return "Your life is in my invisible hands.";
		}

		public override string CustomizationHeroSfHandZombie (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroSfHandKing (params object[] parameters)
		{
			return "Two rings on my hands, awesome!!!";
		}
		
		public override string CustomizationHeroSfHandRhinoceros (params object[] parameters)
		{
			return "Front or rear limbs?";
		}
		
		public override string CustomizationHeroSfHandFaraon (params object[] parameters)
		{
			return "Hi, Hands get rusty after thounds of years \n  \n Mummy's Armor set:gain 10% extra score";
		}
		
		public override string CustomizationHeroSfHandTaurus (params object[] parameters)
		{
			return "Hello! Are you a gold saint, too? \n  \n Taurus Set: A free after death revival for Shadow Fiend";
		}

		#region Panda


		
		/// <summary>
		/// Item names for a third hero, in the same layout.
		/// </summary>
		public override string CustomizationNameHeroPandaChestClown (params object[] parameters)
		{
			return "Red Nose";
		}
		
		public override string CustomizationNameHeroPandaChestDoraemon (params object[] parameters)
		{
			return "Treasure pack";
		}
		
		/// <summary>
		/// Same non-Latin string as other unnamed items.
		/// </summary>
		public override string CustomizationNameHeroPandaChestPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroPandaChestSushi (params object[] parameters)
		{
			return "Sushi Master Cloth";
		}
		
		public override string CustomizationNameHeroPandaChestWapiti (params object[] parameters)
		{
			return "Reindeer Coat";
		}
		
		public override string CustomizationNameHeroPandaChestRogue (params object[] parameters)
		{
			return "Punk Jacket";
		}
		
		public override string CustomizationNameHeroPandaHandClown (params object[] parameters)
		{
			return "Magic Staff";
		}
		
		public override string CustomizationNameHeroPandaHandDoraemon (params object[] parameters)
		{
			return "Wizard Staff";
		}
		
		public override string CustomizationNameHeroPandaHandPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroPandaHandSushi (params object[] parameters)
		{
			return "Fishing Rod";
		}
		
		public override string CustomizationNameHeroPandaHandWapiti (params object[] parameters)
		{
			return "Candy Cane";
		}
		
		public override string CustomizationNameHeroPandaHandRogue (params object[] parameters)
		{
			return "Wine barrel & Wolf Teeth Mace";
		}
		
		public override string CustomizationNameHeroPandaFootClown (params object[] parameters)
		{
			return "Red-Blue Shoes";
		}
		
		public override string CustomizationNameHeroPandaFootDoraemon (params object[] parameters)
		{
			return "Round Sole Shoes";
		}
		
		public override string CustomizationNameHeroPandaFootPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroPandaFootSushi (params object[] parameters)
		{
			return "Japan flip flops";
		}
		
		public override string CustomizationNameHeroPandaFootWapiti (params object[] parameters)
		{
			return "Reindeer Boot";
		}
		
		public override string CustomizationNameHeroPandaFootRogue (params object[] parameters)
		{
			return "Rivet";
		}
		
		public override string CustomizationNameHeroPandaHatClown (params object[] parameters)
		{
			return "Clown Hat";
		}
		
		public override string CustomizationNameHeroPandaHatDoraemon (params object[] parameters)
		{
			return "Xmas Cap";
		}
		
		public override string CustomizationNameHeroPandaHatPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationNameHeroPandaHatSushi (params object[] parameters)
		{
			return "Sushi Master Hat";
		}
		
		public override string CustomizationNameHeroPandaHatWapiti (params object[] parameters)
		{
			return "Reindeer";
		}
		
		public override string CustomizationNameHeroPandaHatRogue (params object[] parameters)
		{
			return "Mohawk";
		}




		
		/// <summary>
		/// Descriptions for the same hero; some end with a set-effect line after a blank line.
		/// </summary>
		public override string CustomizationHeroPandaChestClown (params object[] parameters)
		{
			return "Why do you look at me like that?";
		}
		
		public override string CustomizationHeroPandaChestDoraemon (params object[] parameters)
		{
			// The effect line ends with a trailing space, unlike the copies in the other members
			// of the set.
			return "Treasure pack always brings you surprises! \n  \n Doraemon Set : Extend Panda's duration of dashing in the air by 0.5 seconds ";
		}
		
		public override string CustomizationHeroPandaChestPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroPandaChestSushi (params object[] parameters)
		{
			return "Sir, what can I help？ \n  \n Sushi Master Shef Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroPandaChestWapiti (params object[] parameters)
		{
			return "A reindeer-colored warm coat";
		}
		
		public override string CustomizationHeroPandaChestRogue (params object[] parameters)
		{
			return "A metallic trench coat with a unique style";
		}




		
		public override string CustomizationHeroPandaHandClown (params object[] parameters)
		{
			return "Don't cross me. I can turn you into a little clown  in the blink of an eye.";
		}
		
		public override string CustomizationHeroPandaHandDoraemon (params object[] parameters)
		{
			return "1!2!3! Here you go! \n  \n Doraemon Set : Extend Panda's duration of dashing in the air by 0.5 seconds";
		}
		
		public override string CustomizationHeroPandaHandPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroPandaHandSushi (params object[] parameters)
		{
			return "Sushi or Sashimi? \n  \n Sushi Master Shef Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroPandaHandWapiti (params object[] parameters)
		{
			return "A cane with the perfect combo of red and white colors";
		}
		
		public override string CustomizationHeroPandaHandRogue (params object[] parameters)
		{
			return "Wine barrel with a wolf teeth mace? Weird combo";
		}




		
		public override string CustomizationHeroPandaFootClown (params object[] parameters)
		{
			return "Show me your moves with these shoes!";
		}
		
		public override string CustomizationHeroPandaFootDoraemon (params object[] parameters)
		{
			return "How about we go rock-paper-scissors? \n  \n Doraemon Set : Extend Panda's duration of dashing in the air by 0.5 seconds";
		}
		
		public override string CustomizationHeroPandaFootPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroPandaFootSushi (params object[] parameters)
		{
			return "How comes there are only two toes \n  \n Sushi Master Shef Set:gain 10% extra score";
		}
		
		/// <summary>
		/// Returns the same sentence as CustomizationHeroJuggFootChefShoe; the two are separate
		/// literals, so editing one leaves the other unchanged.
		/// </summary>
		public override string CustomizationHeroPandaFootWapiti (params object[] parameters)
		{
			return "The typical pair that go with the Chief Chef equip set, nothing special though";
		}
		
		public override string CustomizationHeroPandaFootRogue (params object[] parameters)
		{
			return "Killer shoes. Wear these if you dare!";
		}




		
		public override string CustomizationHeroPandaHatClown (params object[] parameters)
		{
			return "Red and blue to show my mighty clown power";
		}
		
		public override string CustomizationHeroPandaHatDoraemon (params object[] parameters)
		{
			return "Wearing a Xmas cap doesn't mean i had to give you any gifts \n  \n Doraemon Set : Extend Panda's duration of dashing in the air by 0.5 seconds";
		}
		
		public override string CustomizationHeroPandaHatPirate (params object[] parameters)
		{
			return "饰品名字";
		}
		
		public override string CustomizationHeroPandaHatSushi (params object[] parameters)
		{
			return "Panda Shef: do get drunk again! \n  \n Sushi Master Shef Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroPandaHatWapiti (params object[] parameters)
		{
			return "Reindeer headwear with super sensitivity to bell sounds";
		}
		
		public override string CustomizationHeroPandaHatRogue (params object[] parameters)
		{
			return "My mohawk is a killer weapon too!";
		}




		#endregion

		#region Tiny


		
		/// <summary>
		/// Item names and descriptions for a fourth hero, in two sets.
		/// </summary>
		public override string CustomizationNameHeroTinyHatSavage (params object[] parameters)
		{
			return "Bear Cap";
		}
		
		public override string CustomizationNameHeroTinyChestSavage (params object[] parameters)
		{
			return "Fur Coat";
		}
		
		public override string CustomizationNameHeroTinyHandSavage (params object[] parameters)
		{
			return "Jungler Spears";
		}
		
		public override string CustomizationNameHeroTinyFootSavage (params object[] parameters)
		{
			return "King's new shoes";
		}




		
		public override string CustomizationHeroTinyHatSavage (params object[] parameters)
		{
			// The spear count and interval are fixed in the effect line, repeated in each of the
			// set's four members.
			return "The brave bear failed to beat jungler \n  \n Savage Set : Automatically releases forward 5 spears every 5 seconds";
		}
		
		public override string CustomizationHeroTinyChestSavage (params object[] parameters)
		{
			return "No trade, why i was still killed? \n  \n Savage Set : Automatically releases forward 5 spears every 5 seconds";
		}
		
		public override string CustomizationHeroTinyHandSavage (params object[] parameters)
		{
			return "It leads you to find the Honor way... out of the jungle \n  \n Savage Set : Automatically releases forward 5 spears every 5 seconds";
		}
		
		public override string CustomizationHeroTinyFootSavage (params object[] parameters)
		{
			return "Why i still feel cold after putting on my new shoes? \n  \n Savage Set : Automatically releases forward 5 spears every 5 seconds";
		}





		
		/// <summary>
		/// Second item set for this hero; names are fixed.
		/// </summary>
		public override string CustomizationNameHeroTinyHatOneal (params object[] parameters)
		{
			return "O'Neal's Headband";
		}
		
		public override string CustomizationNameHeroTinyChestOneal (params object[] parameters)
		{
			return "O'Neal's No.34 Shirt";
		}
		
		public override string CustomizationNameHeroTinyHandOneal (params object[] parameters)
		{
			return "O'Neal's Basketball";
		}
		
		public override string CustomizationNameHeroTinyFootOneal (params object[] parameters)
		{
			return "O'Neal's super big shoes set";
		}




		/// <summary>
		/// Set descriptions; some contain full-width punctuation from usedCharacters.
		/// </summary>
		public override string CustomizationHeroTinyHatOneal (params object[] parameters)
		{
			return "Cool Headband, magic! \n  \n O'Neal Basketball Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroTinyChestOneal (params object[] parameters)
		{
			return "NBA No.34！O'Neal with me! \n  \n O'Neal Basketball Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroTinyHandOneal (params object[] parameters)
		{
			return "Watch out, 3-points！Winning~ \n  \n O'Neal Basketball Set:gain 10% extra score";
		}
		
		public override string CustomizationHeroTinyFootOneal (params object[] parameters)
		{
			return "How big is your shoes？51？52？ \n  \n O'Neal Basketball Set:gain 10% extra score";
		}


		#endregion

		#endregion

		#region 成就界面
		
		/// <summary>
		/// Achievement titles shown above the descriptions; each is fixed.
		/// </summary>
		public override string AchievementTitleMoneyFlies (params object[] parameters)
		{
			return "Money Flies";
		}
		
		public override string AchievementTitleHalfMarathon (params object[] parameters)
		{
			return "Half Marathon";
		}
		
		public override string AchievementTitleFullMarathon (params object[] parameters)
		{
			return "Full Marathon";
		}
		
		public override string AchievementTitleAroundtheWorld (params object[] parameters)
		{
			return "Around the World";
		}
		

		public override string AchievementTitleWinterIsComing (params object[] parameters)
		{
			return "Winter is Coming";
		}
		
		public override string AchievementTitleWardrobeMalfunction (params object[] parameters)
		{
			return "Wardrobe Malfunction";
		}
		
		public override string AchievementTitleCardmonger (params object[] parameters)
		{
			return "Cardmonger";
		}
		
		public override string AchievementTitleBigSpender (params object[] parameters)
		{
			return "Big Spender";
		}

		public override string AchievementTitleHeartbreaker (params object[] parameters)
		{
			return "Heart Breaker";
		}
		
		public override string AchievementTitleGifted (params object[] parameters)
		{
			return "Gifted";
		}
		
		public override string AchievementTitleRareSpecimen (params object[] parameters)
		{
			return "Rare Specimen";
		}
		
		public override string AchievementTitlePureEpic (params object[] parameters)
		{
			return "Pure Epic";
		}
		
		public override string AchievementTitleThanks (params object[] parameters)
		{
			return "Thanks!";
		}
		
		public override string AchievementTitleAGoodStart (params object[] parameters)
		{
			return "A Good Start";
		}
		
		public override string AchievementTitleAPieceOfCake (params object[] parameters)
		{
			return "A Piece Of Cake";
		}

		public override string AchievementTitleYouNeedDoIt (params object[] parameters)
		{
			return "You Need Do It";
		}
		
		public override string AchievementTitleGoodJob (params object[] parameters)
		{
			return "Good Job";
		}
		
		public override string AchievementTitleNothingIsImpossible (params object[] parameters)
		{
			return "Nothing is Impossible";
		}
		
		public override string AchievementTitleCanNotStop (params object[] parameters)
		{
			return "Can't Stop";
		}
		
		public override string AchievementTitleIAmBack (params object[] parameters)
		{
			return "I'm Back";
		}
		
		public override string AchievementTitleDefeatMe (params object[] parameters)
		{
			return "Defeat Me";
		}
		
		public override string AchievementTitleThreesome (params object[] parameters)
		{
			return "Threesome";
		}
		
		public override string AchievementTitleFantasticFour (params object[] parameters)
		{
			return "Fantastic Four";
		}
		
		public override string AchievementTitleMonsuParty (params object[] parameters)
		{
			return "Monsu Party";
		}

		public override string AchievementTitleKillingSpree (params object[] parameters)
		{
			return "Killing Spree";
		}
		
		public override string AchievementTitleMonsterKill (params object[] parameters)
		{
			return "Monster Kill";
		}
		
		public override string AchievementTitleHolyShit (params object[] parameters)
		{
			return "Holy Shit";
		}
		
		/// <summary>
		/// Returns the same title as AchievementTitleClassicScore150.
		/// </summary>
		public override string AchievementTitlePersistence (params object[] parameters)
		{
			return "Persistence";
		}
		
		public override string AchievementTitleHalfJourney (params object[] parameters)
		{
			return "Half Journey";
		}
		
		public override string AchievementTitleSuperChange (params object[] parameters)
		{
			return "Super Change";
		}
		

		public override string AchievementTitleDiamondReaper (params object[] parameters)
		{
			return "Diamond Reaper";
		}
		
		public override string AchievementTitleUnstoppedable (params object[] parameters)
		{
			return "Unstoppedable";
		}
		
		public override string AchievementTitleABird (params object[] parameters)
		{
			return "A Bird";
		}
		
		public override string AchievementTitleMasterCollection (params object[] parameters)
		{
			return "MasterCollection";
		}

		/// <summary>
		/// Titles for score milestones; the number in each member's name is not used in the text.
		/// </summary>
		public override string AchievementTitleClassicScore5 (params object[] parameters)
		{
			return "Just the Beginning";
		}
		
		public override string AchievementTitleClassicScore10 (params object[] parameters)
		{
			return "Practice Makes Perfect";
		}
		
		public override string AchievementTitleClassicScore15 (params object[] parameters)
		{
			return "Slightly Better";
		}
		
		public override string AchievementTitleClassicScore20 (params object[] parameters)
		{
			return "Talent Displayed";
		}

		public override string AchievementTitleClassicScore30 (params object[] parameters)
		{
			return "Familiar and Skillful";
		}

		public override string AchievementTitleClassicScore40 (params object[] parameters)
		{
			return "Irresistible Force";
		}
		
		public override string AchievementTitleClassicScore50 (params object[] parameters)
		{
			return "Wind Driving";
		}
		
		public override string AchievementTitleClassicScore60 (params object[] parameters)
		{
			return "Perfection";
		}
		
		public override string AchievementTitleClassicScore70 (params object[] parameters)
		{
			return "Lightning Speed";
		}
		
		public override string AchievementTitleClassicScore80 (params object[] parameters)
		{
			return "Dash Forward";
		}

		public override string AchievementTitleClassicScore90 (params object[] parameters)
		{
			return "Mesmerizing Art";
		}
		
		public override string AchievementTitleClassicScore100 (params object[] parameters)
		{
			return "Miraculous";
		}
		
		/// <summary>
		/// Returns the same title as AchievementTitlePersistence.
		/// </summary>
		public override string AchievementTitleClassicScore150 (params object[] parameters)
		{
			return "Persistence";
		}
		
		public override string AchievementTitleClassicScore200 (params object[] parameters)
		{
			return "Touching Peak";
		}
		#endregion
		
		#region Hero


		/// <summary>
		/// Caption for the hero change button; same text as HeroChangeDialogTitle.
		/// </summary>
		public override string HeroChangeButton (params object[] parameters)
		{
			return "Characters";
		}

		
		/// <summary>
		/// Unlock conditions per hero; numbers in these texts are fixed in the literals.
		/// </summary>
		public override string HeroUnlockjugg (params object[] parameters)
		{
			return "Random Access per New Card";
		}
		
		public override string HeroUnlocksf (params object[] parameters)
		{
			return "After 25 Cards Collected";
		}
		
		public override string HeroUnlockpanda (params object[] parameters)
		{
			return "Accomplishing 200 Missions";
		}
		
		public override string HeroUnlocktiny (params object[] parameters)
		{
			return "First Charge";
		}
		public override string HeroUnlockwindranger (params object[] parameters)
		{
			return "purchase in Black Market";
		}



		#endregion

		#region CheckIn


		
		/// <summary>
		/// Check-in dialog texts; each day has its own fixed member.
		/// </summary>
		public override string CheckInDialogTitle (params object[] parameters)
		{
			return "Consecutive Check-in Bonus";
		}
		
		/// <summary>
		/// The seven day captions are separate members rather than one formatted member, so the
		/// caller picks by day.
		/// </summary>
		public override string CheckInDayOne (params object[] parameters)
		{
			return "Day 1";
		}
		
		public override string CheckInDayTwo (params object[] parameters)
		{
			return "Day 2";
		}
		
		public override string CheckInDayThree (params object[] parameters)
		{
			return "Day 3";
		}
		
		public override string CheckInDayFour (params object[] parameters)
		{
			return "Day 4";
		}
		
		public override string CheckInDayFive (params object[] parameters)
		{
			return "Day 5";
		}
		
		public override string CheckInDaySix (params object[] parameters)
		{
			return "Day 6";
		}
		
		public override string CheckInDaySeven (params object[] parameters)
		{
			return "Day 7";
		}
		public override string CheckIn (params object[] parameters)
		{
			return "Check-in";
		}
		
		/// <summary>
		/// The period length is fixed in the hint text.
		/// </summary>
		public override string CheckInHint (params object[] parameters)
		{
			return "Check-in bonus resets when interrupted or after 7-day period";
		}
		
		public override string CheckInAlready (params object[] parameters)
		{
			return "Checked in";
		}

		public override string CheckInRandomCard (params object[] parameters)
		{
			return "Random";
		}

		#endregion

		#region SuitSkill
		/// <summary>
		/// Suit effect texts and suit names, fixed.
		/// </summary>
		public override string CustomizationSfskillTaurus (params object[] parameters)
		{
			return "Suit Effect: Respawn once for free if dead";
		}
		
		public override string CustomizationPandaskillDoraemon (params object[] parameters)
		{
			return "Suit Effect: Increase duration of 0.5s when dashing in the air";
		}
		
		public override string CustomizationJuggskillPinklady (params object[] parameters)
		{
			return "Suit Effect: Swordmaster can jump 4 times in a row.";
		}
		
		public override string CustomizationTinyskillsavage (params object[] parameters)
		{
			return "Suit Effect: Throw 5 spears every 5 secs.";
		}
		
		/// <summary>
		/// Suit names follow the effect texts; each pairs with one effect member above.
		/// </summary>
		public override string CustomizationTinysavage (params object[] parameters)
		{
			return "Jungler Suit";
		}
		
		public override string CustomizationSfTaurus (params object[] parameters)
		{
			return "Taurus Suit";
		}
		
		public override string CustomizationPandaDoraemon (params object[] parameters)
		{
			return "Doraemon Suit";
		}
		
		public override string CustomizationJuggPinklady (params object[] parameters)
		{
			return "Pinky Girl Suit";
		}
		#endregion

		#region MonthCard
		
		/// <summary>
		/// Month-card and gift-code texts, fixed.
		/// </summary>
		public override string MonthCardDialogTopic (params object[] parameters)
		{
			return "Hot Month Card";
		}
		
		public override string MonthCardDialogDayReward (params object[] parameters)
		{
			return "Daily Claimable";
		}
		
		public override string MonthCardDialogMaxReward (params object[] parameters)
		{
			return "Top Claimable";
		}
		
		public override string MonthCardDialogOutDate (params object[] parameters)
		{
			return "Month Card is expired";
		}
		
		/// <summary>
		/// Fixed label; the day count is shown elsewhere.
		/// </summary>
		public override string MonthCardDialogLeftDays (params object[] parameters)
		{
			return "Days Left";
		}
		
		public override string GemShopTopic (params object[] parameters)
		{
			return "Gems Shop";
		}
		
		public override string ShopMonthCard (params object[] parameters)
		{
			return "Month Card";
		}
		
		public override string ShopMonthCardDayReward (params object[] parameters)
		{
			// The daily amount is fixed in the text.
			return "Rebate 10 gems everyday";
		}
		
		public override string ClaimDialogTopic (params object[] parameters)
		{
			return "Claim";
		}
		
		/// <summary>
		/// Gift-code result messages; the caller picks the member matching the outcome.
		/// </summary>
		public override string CdkeyTopic (params object[] parameters)
		{
			return "Please enter Gift Code";
		}
		
		/// <summary>
		/// Fixed message for an unknown code.
		/// </summary>
		public override string CDKeyNoHave (params object[] parameters)
		{
			return "Gift Code doesn't exist";
		}
		
		public override string CDKeyUsed (params object[] parameters)
		{
			return "Gift Code has been used";
		}
		
		public override string CDKeyUsedOfTheKind (params object[] parameters)
		{
			return "You have used Gift Code of this kind";
		}
		
		public override string SettingCdkey (params object[] parameters)
		{
			return "Gift Code";
		}

		#endregion

		#region LockCard
		/// <summary>
		/// Single fixed notice for a card the current character cannot use.
		/// </summary>
		public override string LockCard (params object[] parameters)
		{
			return "Current character can not use this card";
		}


		#endregion

		#region QuitGameDesc


		/// <summary>
		/// Fixed quit prompt.
		/// </summary>
		public override string QuitGameDesc (params object[] parameters)
		{
			return "My dear, do you really want to leave me?";
		}
		#endregion

		#region UnlockIndex
		
		/// <summary>
		/// Two arguments joined with no separator: (1, 5) yields Unlock Level 15, so a separator
		/// must come with the second value. Any other count blanks both slots.
		/// </summary>
		public override string UnlockIndex (params object[] parameters)
		{
			return "Unlock Level " + (parameters.Length != 2 ? 
			                			string.Empty : 
			                 			parameters[0].ToString()) +  (parameters.Length != 2 ? 
			                 			string.Empty : 
			                 			parameters[1].ToString());
		}



		#endregion

		#region UnlockNeedScore
		/// <summary>
		/// The unlock message is split into two fixed parts, so the caller places its own value
		/// between or after them.
		/// </summary>
		public override string UnlockNeedScorePart1 (params object[] parameters)
		{
			return "Achieve Classic Mode";
		}
		
		/// <summary>
		/// Second part; it carries no trailing space.
		/// </summary>
		public override string UnlockNeedScorePart2 (params object[] parameters)
		{
			return "Unlock at";
		}
		#endregion

		#region BlackMarket 

		
		/// <summary>
		/// Black market texts. The time builders take one argument; the rest are fixed.
		/// </summary>
		public override string BlackMarketTitle (params object[] parameters)
		{
			return "Black Market";
		}
		
		public override string BlackMarketButtonRefresh (params object[] parameters)
		{
			return "Refresh";
		}
		
		public override string BlackMarketNextRefresh (params object[] parameters)
		{
			return "Next Refresh Time:";
		}
		
		/// <summary>
		/// Ends with a colon; the count is shown separately.
		/// </summary>
		public override string BlackMarketRefreshTimes (params object[] parameters)
		{
			return "Remaining Refresh Times:";
		}

		/// <summary>
		/// Wraps the hour in inline color tags with no spaces around it: (18) yields Today, the
		/// opening tag, 18, the closing tag, o'clock. A renderer that does not parse the tags shows
		/// them literally.
		/// </summary>
		public override string BlackMarketToday (params object[] parameters)
		{
			return "Today<color=#f6b909ff>" + (parameters.Length != 1 ? 
			                                   string.Empty : 
			                                   parameters[0].ToString()) + "</color>o'clock";
		}
		
		/// <summary>
		/// Same tag layout as the today text, with a different leading word.
		/// </summary>
		public override string BlackMarketTomorrow (params object[] parameters)
		{
			return "Tomorrow<color=#f6b909ff>" + (parameters.Length != 1 ? 
			                                      	string.Empty : 
			                                      	parameters[0].ToString()) + "</color>o'clock";
		}

		
		public override string MainViewBlackMarket (params object[] parameters)
		{
			return "Black Market";
		}

		#endregion


		#region BlackMarket Desc
		
		/// <summary>
		/// Short suit descriptions per hero and currency, fixed.
		/// </summary>
		public override string BlackMarketDescMonsuCoinAva (params object[] parameters)
		{
			return "Drago Coin Suit";
		}
		
		public override string BlackMarketDescJuggCoinAva (params object[] parameters)
		{
			return "Swordmaster Coin Suit";
		}
		
		public override string BlackMarketDescJuggGemAva (params object[] parameters)
		{
			return "Swordmaster Diamond Suit";
		}
		
		public override string BlackMarketDescPandaCoinAva (params object[] parameters)
		{
			return "Mangix Coin Suit";
		}
		
		public override string BlackMarketDescPandaGemAva (params object[] parameters)
		{
			return "Mangix Diamond Suit";
		}
		
		public override string BlackMarketDescSfCoinAva (params object[] parameters)
		{
			return "Shadowfiend Coin Suit";
		}
		
		public override string BlackMarketDescSfGemAva (params object[] parameters)
		{
			return "Shadowfiend Diamond Suit";
		}
		
		public override string BlackMarketDescTinyGemAva (params object[] parameters)
		{
			return "Tiny Diamond Suit";
		}
		
		/// <summary>
		/// Fixed one-word description for consumables.
		/// </summary>
		public override string BlackMarketDescConsumable (params object[] parameters)
		{
			return "Buff";
		}

		
		/// <summary>
		/// (1000) yields Buy to get 1000 coins.
		/// </summary>
		public override string BlackMarketDescCoin (params object[] parameters)
		{
			return "Buy to get " + (parameters.Length != 1 ? 
			                   string.Empty : 
			                   parameters[0].ToString()) + " coins";
		}
		
		/// <summary>
		/// Differs in capitalisation and noun from the coin text: (5) yields Buy to Get 5 Strength.
		/// </summary>
		public override string BlackMarketDescHeart (params object[] parameters)
		{
			return "Buy to Get " + (parameters.Length != 1 ? 
			                   	string.Empty : 
			                   	parameters[0].ToString()) + " Strength";
		}

		/// <summary>
		/// Fixed card count in the text.
		/// </summary>
		public override string BlackMarketDescEpic (params object[] parameters)
		{
			return "Get 1 Epic Card";
		}
		
		public override string BlackMarketDescRare (params object[] parameters)
		{
			return "Get 1 Rare Card";
		}
		
		public override string BlackMarketDesHero (params object[] parameters)
		{
			return "Exclusive Hero for Black Market";
		}




		/// <summary>
		/// (20) yields Use 20 Diamonds to Refresh?.
		/// </summary>
		public override string BlackMarketRefreshTip (params object[] parameters)
		{
			return "Use " + (parameters.Length != 1 ? 
			                 string.Empty : 
			                 parameters[0].ToString()) + " Diamonds to Refresh?";
		}

		
		public override string BlackMarketRefreshTitle (params object[] parameters)
		{
			return "Refresh Product";
		}

		#endregion


		#region BlackMarket Name

		
		/// <summary>
		/// Card names for market items, fixed.
		/// </summary>
		public override string BlackMarketNameEpicCard (params object[] parameters)
		{
			return "Epic Card";
		}
		
		public override string BlackMarketNameRareCard (params object[] parameters)
		{
			return "Rare Card";
		}

		#endregion

		#region Discount Store


		
		/// <summary>
		/// Discount store texts, with weekly item names and descriptions as separate fixed members.
		/// </summary>
		public override string DiscountStoreHomeTitle (params object[] parameters)
		{
			return "Limited Time Offer";
		}
		
		public override string DiscountStoreTitle (params object[] parameters)
		{
			return "Limited Time Offer";
		}
		
		/// <summary>
		/// Item names per week and slot; each has a Desc member below.
		/// </summary>
		public override string DiscountStoreFirstWeekItem1 (params object[] parameters)
		{
			return "Stone Giant Set Gift Box";
		}
		
		public override string DiscountStoreFirstWeekItem2 (params object[] parameters)
		{
			return "Blademaster Set Gift Box";
		}
		
		public override string DiscountStoreFirstWeekItem3 (params object[] parameters)
		{
			return "Shadow Fiend Set Gift Box";
		}
		
		public override string DiscountStoreFirstWeekItem4 (params object[] parameters)
		{
			return "Panda Set Gift Box";
		}
		
		public override string DiscountStoreSecondWeekItem1 (params object[] parameters)
		{
			return "Jungle Savage Set";
		}
		
		public override string DiscountStoreSecondWeekItem2 (params object[] parameters)
		{
			return "Wild Gladiator Set";
		}
		
		public override string DiscountStoreSecondWeekItem3 (params object[] parameters)
		{
			return "Mummy Set";
		}
		
		public override string DiscountStoreSecondWeekItem4 (params object[] parameters)
		{
			return "Sushi Chef Set";
		}
		
		public override string DiscountStoreThirdWeekItem1 (params object[] parameters)
		{
			return "Windrunner";
		}
		
		public override string DiscountStoreThirdWeekItem2 (params object[] parameters)
		{
			return "Pink Girl Set";
		}
		
		public override string DiscountStoreThirdWeekItem3 (params object[] parameters)
		{
			return "Gold Cloth Set";
		}
		
		public override string DiscountStoreThirdWeekItem4 (params object[] parameters)
		{
			return "Doraemon Set";
		}




		
		/// <summary>
		/// Gift box contents, fixed.
		/// </summary>
		public override string DiscountStoreFirstWeekItem1Desc (params object[] parameters)
		{
			return "The gift box contains the hero Stone Giant and the Basketball Set";
		}
		
		public override string DiscountStoreFirstWeekItem2Desc (params object[] parameters)
		{
			return "The gift box contains the hero Blademaster and the Crocodile Set";
		}
		
		public override string DiscountStoreFirstWeekItem3Desc (params object[] parameters)
		{
			return "The gift box contains the hero Shadow Fiend and the Rhinoceros Set";
		}
		
		public override string DiscountStoreFirstWeekItem4Desc (params object[] parameters)
		{
			return "The gift box contains the hero Panda and the Deer Set";
		}






		
		/// <summary>
		/// Set effect texts; numbers are part of the literals.
		/// </summary>
		public override string DiscountStoreSecondWeekItem1Desc (params object[] parameters)
		{
			return "Set Effect: Stone Giant automatically releases forward 5 spears every 5 seconds";
		}
		

		public override string DiscountStoreSecondWeekItem2Desc (params object[] parameters)
		{
			// The same effect sentence is returned by the next two members.
			return "Set Effect: When equipped with 4 pieces of the set, the settlement score increases by 10%";
		}
		
		public override string DiscountStoreSecondWeekItem3Desc (params object[] parameters)
		{
			return "Set Effect: When equipped with 4 pieces of the set, the settlement score increases by 10%";
		}
		
		public override string DiscountStoreSecondWeekItem4Desc (params object[] parameters)
		{
			return "Set Effect: When equipped with 4 pieces of the set, the settlement score increases by 10%";
		}




		
		public override string DiscountStoreThirdWeekItem1Desc (params object[] parameters)
		{
			return "Storm Arrow: Shoot an arrow forward and destroy all the enemies on the path";
		}
		
		public override string DiscountStoreThirdWeekItem2Desc (params object[] parameters)
		{
			return "Set Effect: Blademaster can conduct 4 consecutive jumps";
		}
		
		public override string DiscountStoreThirdWeekItem3Desc (params object[] parameters)
		{
			return "Set Effect: A free after death revival for Shadow Fiend";
		}
		
		public override string DiscountStoreThirdWeekItem4Desc (params object[] parameters)
		{
			return "Set Effect: Extend Panda's duration of dashing in the air by 0.5 seconds ";
		}
		
		/// <summary>
		/// Ends with a colon; the countdown is shown separately.
		/// </summary>
		public override string DiscountStoreRefreshTime (params object[] parameters)
		{
			return "Deal Countdown:";
		}
		
		public override string ChargeUnlockDesc (params object[] parameters)
		{
			return "Unlock Game Levels";
		}
		
		public override string ChargeRewardTinyDesc (params object[] parameters)
		{
			return "Discontinued Stone Giant";
		}
		
		public override string GiveMePower (params object[] parameters)
		{
			return "Become Stronger";
		}
		
		/// <summary>
		/// Tag captions; the percentage is fixed in the first.
		/// </summary>
		public override string DiscountStoreTag1 (params object[] parameters)
		{
			return "50% Off";
		}
		
		public override string DiscountStoreTag2 (params object[] parameters)
		{
			return "Discount";
		}

		
		public override string UnlockHeroNow (params object[] parameters)
		{
			return "Unlock Immediately";
		}

		#endregion

		#region ClassicModeUnlock


		
		/// <summary>
		/// Carries inline color and size tags around part of the text and line breaks between
		/// sentences; a renderer that does not parse the tags shows them literally.
		/// </summary>
		public override string ClassicModeUnlockTips (params object[] parameters)
		{
			return "Dear brothers and sisters, support our game by donating just six yuan. \n The cost of the servers is expensive, so your help is appreciated! \n By unlocking the Endless Mode, you can accumulate <color=#026c9aff><size=90>920 Gems</size></color> \n Absolute value!";
		}



		#endregion

		#region ExtraTranslate

		/// <summary>
		/// Fixed caption for the home card-shop button.
		/// </summary>
		public override string HomeButtonCardShop (params object[] parameters)
		{
			return "Draw Cards";
		}
		
		/// <summary>
		/// This member and every member after it in this group return String.Empty, so labels bound
		/// to them show no text.
		/// </summary>
		public override string MoreGameButton (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string AboutMessage (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string GameHint (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string GameHintTitle (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string GameHintDesc (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string CardNeed (params object[] parameters)
		{
			return String.Empty;
		}
		
		public override string MainMenuCard (params object[] parameters)
		{
			return String.Empty;
		}
		public override string MainMenuCustomization (params object[] parameters)
		{
			return String.Empty;
		}
		public override string MainMenuAchievement (params object[] parameters)
		{
			return String.Empty;
		}
		#endregion

		/// <summary>
		/// Returns the field itself, not a copy, and HashSet is mutable, so an Add or Remove made
		/// through this property changes the set for every later caller. The initializer fills it
		/// once through Add, which would ignore a repeated character. It holds all upper- and
		/// lower-case ASCII letters, the ten digits, common punctuation, some accented letters,
		/// currency signs, full-width punctuation and a few CJK characters, but no whitespace, so
		/// Contains(' ') is false.
		/// </summary>
		public override HashSet<char> UsedCharacters { get { return usedCharacters; } }
	}
}
