/*
 * Supplies Simplified Chinese display text by overriding Language members, one method per key:
 * hero customization item names and descriptions, achievement titles, hero unlock hints, and
 * check-in, set, monthly card and gem shop labels. Each method takes a params object array, tests
 * its length in an if with an empty body, and returns a string literal, so the result depends on
 * neither the arguments nor any state. The class holds no fields and needs no call order. A
 * Language reference to a ChineseSimplified instance reaches these literals through virtual
 * dispatch. Set-effect sentences are copied into several methods, so changing one effect means
 * editing every copy.
 */
namespace Boomlagoon.Localization
{
    public partial class ChineseSimplified : Language
    {
        /// <summary>
        /// Item label keys follow CustomizationNameHero, then the hero (Sf, Panda, Tiny), the slot
        /// (Chest, Hat, Foot, Hand) and the set. Each label's description lives under the same key
        /// without Name, so a label and its description are edited in two separate methods. Each
        /// override must keep the exact name and signature declared on Language, or the class no
        /// longer compiles.
        /// </summary>
        public override string CustomizationNameHeroSfChestRhinoceros(params object[] parameters)
        {
            // With no arguments, params supplies an empty array and the test is false. With
            // arguments it is true, but the block is empty, so both paths reach the same return.
            // Passing null explicitly as the array throws NullReferenceException at this Length
            // read, before any text is returned.
            if (0 < parameters.Length)
            {
            }
            // The literal is returned as is, with no formatting step, so a format item such as {0}
            // added here would reach the screen unchanged.
            return "犀牛兜兜";
        }
        public override string CustomizationNameHeroSfChestFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "木乃伊胸甲";
        }
        /// <summary>
        /// Three of the four Taurus labels begin with 黄金, but the hat label (金牛座圣衣) does not.
        /// Searching the literals for one word therefore misses a piece; search by key instead.
        /// </summary>
        public override string CustomizationNameHeroSfChestTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "黄金铠甲";
        }
        public override string CustomizationNameHeroSfHatDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "术士兜帽";
        }
        public override string CustomizationNameHeroSfHatZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroSfHatKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "帝王的皇冠";
        }
        public override string CustomizationNameHeroSfHatRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "犀牛头套";
        }
        public override string CustomizationNameHeroSfHatFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "木乃伊头棺";
        }
        public override string CustomizationNameHeroSfHatTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "金牛座圣衣";
        }
        public override string CustomizationNameHeroSfFootDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "术士肩甲";
        }
        public override string CustomizationNameHeroSfFootZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "帝王的肩甲";
        }
        public override string CustomizationNameHeroSfFootKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "帝王的肩甲";
        }
        public override string CustomizationNameHeroSfFootRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "是翅膀吗";
        }
        public override string CustomizationNameHeroSfFootFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "日炎肩甲";
        }
        public override string CustomizationNameHeroSfFootTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "黄金便便";
        }
        public override string CustomizationNameHeroSfHandDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "术士拂袖";
        }
        public override string CustomizationNameHeroSfHandZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroSfHandKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "帝王护手";
        }
        public override string CustomizationNameHeroSfHandRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "犀牛双腿";
        }
        public override string CustomizationNameHeroSfHandFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "日炎护手";
        }
        public override string CustomizationNameHeroSfHandTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "黄金护手";
        }
        /// <summary>
        /// Description keys drop Name from the key. For the Sf hero, the Death, King and Rhinoceros
        /// descriptions are flavor text only. Every Faraon and Taurus description appends a
        /// set-effect line after a separator, traced at CustomizationHeroSfChestFaraon.
        /// </summary>
        public override string CustomizationHeroSfChestDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "术士的兜兜，酷炫的，魔兽的";
        }
        public override string CustomizationHeroSfChestZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroSfChestKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "帝王的兜兜，华丽的，富帅的";
        }
        public override string CustomizationHeroSfChestRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "犀牛的兜兜，纯白的，卖萌的";
        }
        public override string CustomizationHeroSfChestFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // Each \n escape ends a line, so this literal renders as three screen lines: the
            // flavor sentence with a trailing space, then a line of two spaces, then a line that
            // starts with a space and carries the set effect. The other set descriptions use the
            // same space, newline, two spaces, newline, space separator, so keep it identical when
            // adding one.
            return "为何有种小丑服饰的即视感。 \n  \n 木乃伊套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroSfChestTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The Taurus set sentence, one extra free revive after death, follows the 金牛座 prefix
            // in all four Taurus descriptions. It appears again without that prefix in
            // CustomizationSfskillTaurus, so a change to the effect must touch all five literals.
            return "24K纯金打造，尊贵的象征 \n  \n 金牛座套装效果：影魔死亡后额外免费复活一次";
        }
        public override string CustomizationHeroSfHatDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The literal contains a doubled dash (——) followed by Latin letters and is displayed
            // verbatim. Full-width punctuation must stay inside the quotes exactly as typed.
            return "我是古尔蛋，我法力无边。你看不到我的脸——By WUYANZU";
        }
        public override string CustomizationHeroSfHatZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroSfHatKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "有了帝王的皇冠，我就是王者，萌兽之王！";
        }
        public override string CustomizationHeroSfHatRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我假装是个犀牛，你们认识我吗？";
        }
        public override string CustomizationHeroSfHatFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The Faraon set line states a four-piece condition and a 10% increase to the
            // settlement score. Both numbers are text only; nothing here computes them. The Sushi
            // and Oneal sets state the same bonus under their own set prefixes.
            return "别惹我，哥可是活了几千年的人 \n  \n 木乃伊套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroSfHatTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "咦，金牛座的圣衣不是应该断了只角么。 \n  \n 金牛座套装效果：影魔死亡后额外免费复活一次";
        }
        public override string CustomizationHeroSfFootDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "术士肩甲，5G一件，蓝色品质，亲，来一件吗？";
        }
        public override string CustomizationHeroSfFootZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroSfFootKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "哪里来的造型，是袁世凯吗？不知道呀！反正我就是帝王！";
        }
        public override string CustomizationHeroSfFootRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我假装是个犀牛，翅膀哪里来的？";
        }
        public override string CustomizationHeroSfFootFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "这怪怪的肩膀是什么鬼~ \n  \n 木乃伊套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroSfFootTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "这。。。口味略重啊。。 \n  \n 金牛座套装效果：影魔死亡后额外免费复活一次";
        }
        public override string CustomizationHeroSfHandDeath(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "你们看不见我的手，但我可以掌握你们的生命";
        }
        public override string CustomizationHeroSfHandZombie(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroSfHandKing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我手上有两个戒指，你们看到了吗？";
        }
        public override string CustomizationHeroSfHandRhinoceros(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我假装是个犀牛，我的双腿？还是双手？";
        }
        public override string CustomizationHeroSfHandFaraon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This is the fourth Faraon description (chest, hat, foot, hand), which matches the
            // four-piece count stated in its set line.
            return "棺材躺久了，护手都锈了~ \n  \n 木乃伊套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroSfHandTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This is the last Taurus description. After it the Panda hero's methods follow in a
            // different slot order: Chest, Hand, Foot, Hat, instead of the Sf descriptions' Chest,
            // Hat, Foot, Hand. Order in the file has no effect on callers, who reach each text
            // through its method.
            return "你好，你也是黄金圣斗士吗？ \n  \n 金牛座套装效果：影魔死亡后额外免费复活一次";
        }
        /// <summary>
        /// Panda keys cover six sets: Clown, Doraemon, Pirate, Sushi, Wapiti and Rogue, in that
        /// order within each slot. That gives 24 label methods here and 24 description methods
        /// after them.
        /// </summary>
        public override string CustomizationNameHeroPandaChestClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "红红的鼻子";
        }
        public override string CustomizationNameHeroPandaChestDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "百宝袋";
        }
        public override string CustomizationNameHeroPandaChestPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroPandaChestSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "斑点料理服";
        }
        public override string CustomizationNameHeroPandaChestWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "麋鹿的外套";
        }
        public override string CustomizationNameHeroPandaChestRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "摇滚巨星风";
        }
        public override string CustomizationNameHeroPandaHandClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This Clown hand label differs from the Doraemon hand label only in its second
            // character (术 versus 法), so check the key when editing either one.
            return "魔术手杖";
        }
        public override string CustomizationNameHeroPandaHandDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "魔法手杖";
        }
        public override string CustomizationNameHeroPandaHandPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroPandaHandSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "颜色奇怪的鱼";
        }
        public override string CustomizationNameHeroPandaHandWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "圣诞拐杖";
        }
        public override string CustomizationNameHeroPandaHandRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "酒桶狼牙棒";
        }
        public override string CustomizationNameHeroPandaFootClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "红蓝踢踏鞋";
        }
        public override string CustomizationNameHeroPandaFootDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "圆脚鞋";
        }
        public override string CustomizationNameHeroPandaFootPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroPandaFootSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "清凉人字拖";
        }
        public override string CustomizationNameHeroPandaFootWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "麋鹿的雪地靴";
        }
        public override string CustomizationNameHeroPandaFootRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "铆钉凶器";
        }
        public override string CustomizationNameHeroPandaHatClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "冠军小丑帽";
        }
        public override string CustomizationNameHeroPandaHatDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "圣诞帽";
        }
        public override string CustomizationNameHeroPandaHatPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品名字";
        }
        public override string CustomizationNameHeroPandaHatSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "寿司帽";
        }
        public override string CustomizationNameHeroPandaHatWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // Three Wapiti labels begin with 麋鹿的, but the hand label (圣诞拐杖) does not, so a text
            // search for the set wording misses that piece.
            return "麋鹿的头套";
        }
        public override string CustomizationNameHeroPandaHatRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "朋克造型";
        }
        /// <summary>
        /// Among the Panda descriptions, only the Doraemon and Sushi entries carry a set-effect
        /// line. The Clown, Wapiti and Rogue descriptions are flavor text only.
        /// </summary>
        public override string CustomizationHeroPandaChestClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "为什么你们都盯着我的鼻子看呢？";
        }
        public override string CustomizationHeroPandaChestDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The Doraemon line states that the panda's midair dash lasts 0.5 seconds longer. The
            // duration is text only. The same sentence recurs in the other three Doraemon
            // descriptions and, with the prefix dropped, in CustomizationPandaskillDoraemon.
            return "万能的百宝袋，每次都能给你带来惊喜！ \n  \n 哆啦A梦套装效果：熊猫空中猛冲时，持续时间延长0.5秒";
        }
        public override string CustomizationHeroPandaChestPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroPandaChestSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // Sushi uses the same four-piece, 10% score wording as the Faraon and Oneal sets, with
            // 日料大师 as its prefix before 套装效果.
            return "先生你好，请问你需要些什么？ \n  \n 日料大师套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroPandaChestWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "与麋鹿的颜色十分相像，十分保暖";
        }
        public override string CustomizationHeroPandaChestRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "有着极强金属感的风衣，看起来就觉得不寻常";
        }
        public override string CustomizationHeroPandaHandClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The backslash-quote escapes put literal ASCII double quotes around the inner word.
            // Removing a backslash would end the string early and break compilation.
            return "信不信我把你变成\"小小丑\"";
        }
        public override string CustomizationHeroPandaHandDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "1！2！3！超级变变变！ \n  \n 哆啦A梦套装效果：熊猫空中猛冲时，持续时间延长0.5秒";
        }
        public override string CustomizationHeroPandaHandPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroPandaHandSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "额，确定是用这条鱼做食材么 \n  \n 日料大师套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroPandaHandWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "红色与白色完美组合的手杖";
        }
        public override string CustomizationHeroPandaHandRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "为什么酒桶要配狼牙棒？这游戏的美术一定疯了！";
        }
        public override string CustomizationHeroPandaFootClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "有了这双踢踏鞋，你也能跳出我的舞步~~";
        }
        public override string CustomizationHeroPandaFootDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我们来石头剪刀布吧~ \n  \n 哆啦A梦套装效果：熊猫空中猛冲时，持续时间延长0.5秒";
        }
        public override string CustomizationHeroPandaFootPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroPandaFootSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "为什么熊猫有2个脚趾。 \n  \n 日料大师套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroPandaFootWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "也许麋鹿是两条腿走路的动物";
        }
        public override string CustomizationHeroPandaFootRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "真的能杀人的鞋子，你们敢穿吗？";
        }
        public override string CustomizationHeroPandaHatClown(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "一边红一边蓝，这样才显我小丑风范";
        }
        public override string CustomizationHeroPandaHatDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "带了圣诞帽就一定要发礼物吗？ \n  \n 哆啦A梦套装效果：熊猫空中猛冲时，持续时间延长0.5秒";
        }
        public override string CustomizationHeroPandaHatPirate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "饰品简介";
        }
        public override string CustomizationHeroPandaHatSushi(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This is the last Sushi description. Like the other three, it ends with the
            // four-piece set line, so all four Sushi pieces show the same condition.
            return "熊猫大厨，为什么你的寿司吃完总是醉醺醺的 \n  \n 日料大师套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroPandaHatWapiti(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "麋鹿外形的头套，据说带上后，会对铃铛的声音特别敏感。";
        }
        public override string CustomizationHeroPandaHatRogue(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The literal ends with a single ellipsis character rather than three dots. Rogue has
            // no set line, so this sentence is the whole text.
            return "我的发型乃凶器也…";
        }
        /// <summary>
        /// Tiny keys cover two sets, Savage and Oneal. Each set lists its four labels in Hat,
        /// Chest, Hand, Foot order and then its four descriptions, unlike the slot-first grouping
        /// used for Sf and Panda.
        /// </summary>
        public override string CustomizationNameHeroTinyHatSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "熊皮头套";
        }
        public override string CustomizationNameHeroTinyChestSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "兽皮外衣";
        }
        public override string CustomizationNameHeroTinyHandSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "野人长矛";
        }
        public override string CustomizationNameHeroTinyFootSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "六娃的新鞋";
        }
        /// <summary>
        /// The Savage set line says the Tiny hero throws spears forward every 5 seconds, five at a
        /// time. The interval is written as the digit 5 and the count as the numeral 五. The same
        /// sentence ends all four Savage descriptions and appears, without the 丛林野人 prefix, in
        /// CustomizationTinyskillsavage.
        /// </summary>
        public override string CustomizationHeroTinyHatSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "萌萌的小熊头套，萌系指数瞬间飙升！ \n  \n 丛林野人套装效果：小小每5秒自动向前投掷五根长矛";
        }
        public override string CustomizationHeroTinyChestSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "咦，这外衣的颜色和毛发，怎么感觉似曾相识？ \n  \n 丛林野人套装效果：小小每5秒自动向前投掷五根长矛";
        }
        public override string CustomizationHeroTinyHandSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "它将指引着你，获取奥义的力量 \n  \n 丛林野人套装效果：小小每5秒自动向前投掷五根长矛";
        }
        public override string CustomizationHeroTinyFootSavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "新鞋穿上后，怎么还是觉得脚上凉飕飕的 \n  \n 丛林野人套装效果：小小每5秒自动向前投掷五根长矛";
        }
        public override string CustomizationNameHeroTinyHatOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "篮球头带";
        }
        public override string CustomizationNameHeroTinyChestOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The number 34 appears in this label and again in the CustomizationHeroTinyChestOneal
            // description, so changing it in one method leaves the other out of step.
            return "34号球衣";
        }
        public override string CustomizationNameHeroTinyHandOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "比赛专用篮球";
        }
        public override string CustomizationNameHeroTinyFootOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "超大号的篮球鞋";
        }
        /// <summary>
        /// Every Oneal description ends with the four-piece, 10% score line under the 篮球明星 prefix,
        /// after the same three-line separator used by the other sets.
        /// </summary>
        public override string CustomizationHeroTinyHatOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "小小你告诉我，头带的作用何在！ \n  \n 篮球明星套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroTinyChestOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "NBA34号传奇球衣，灵魂附体！ \n  \n 篮球明星套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroTinyHandOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "看我的三分球绝杀！ \n  \n 篮球明星套装效果：4件套装备时，结算分数增加10%";
        }
        public override string CustomizationHeroTinyFootOneal(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "这鞋得有多少号？51？52？ \n  \n 篮球明星套装效果：4件套装备时，结算分数增加10%";
        }
        /// <summary>
        /// Achievement title keys begin here. Several titles are free renderings rather than
        /// translations of their key words; for example, AchievementTitleWardrobeMalfunction
        /// returns a fashion-show phrase. The key name is therefore the only reliable link between
        /// a title and its achievement.
        /// </summary>
        public override string AchievementTitleMoneyFlies(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "飞翔的荷兰人";
        }
        /// <summary>
        /// HalfMarathon and FullMarathon return a matched pair that differs only in the first
        /// character (半 versus 全), which keeps the two titles visibly related.
        /// </summary>
        public override string AchievementTitleHalfMarathon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "半程马拉松";
        }
        public override string AchievementTitleFullMarathon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "全程马拉松";
        }
        public override string AchievementTitleAroundtheWorld(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "环游地球";
        }
        public override string AchievementTitleWinterIsComing(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "凛冬降至";
        }
        public override string AchievementTitleWardrobeMalfunction(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "巴黎时装展";
        }
        public override string AchievementTitleCardmonger(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "一镜到底";
        }
        public override string AchievementTitleBigSpender(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "土豪，做朋友吧";
        }
        public override string AchievementTitleHeartbreaker(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "满满的爱";
        }
        public override string AchievementTitleGifted(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "好人卡";
        }
        public override string AchievementTitleRareSpecimen(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "金光闪闪";
        }
        public override string AchievementTitlePureEpic(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "狂野精良";
        }
        public override string AchievementTitleThanks(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "Thanks!";
        }
        public override string AchievementTitleAGoodStart(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我们的故事才刚刚开始";
        }
        public override string AchievementTitleAPieceOfCake(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "小菜一碟";
        }
        public override string AchievementTitleYouNeedDoIt(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "至少得这样才行";
        }
        public override string AchievementTitleGoodJob(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "哎呦，还不错！";
        }
        public override string AchievementTitleNothingIsImpossible(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "没有不可能的事";
        }
        public override string AchievementTitleCanNotStop(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "根本停不下来";
        }
        public override string AchievementTitleIAmBack(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我还会回来的";
        }
        public override string AchievementTitleDefeatMe(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "嘿嘿！你打不死我";
        }
        public override string AchievementTitleThreesome(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "三人行";
        }
        public override string AchievementTitleFantasticFour(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "神奇四侠";
        }
        public override string AchievementTitleMonsuParty(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "欢聚一堂";
        }
        /// <summary>
        /// KillingSpree, MonsterKill and HolyShit return titles of rising intensity. Their ranking
        /// is carried only by the wording, not by any value here.
        /// </summary>
        public override string AchievementTitleKillingSpree(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "大杀特杀";
        }
        public override string AchievementTitleMonsterKill(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "妖怪般的杀戮";
        }
        public override string AchievementTitleHolyShit(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "超越神的杀戮";
        }
        public override string AchievementTitlePersistence(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "坚持不懈的战斗";
        }
        public override string AchievementTitleHalfJourney(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "你的旅途才进行了一半";
        }
        public override string AchievementTitleSuperChange(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "超级变变变";
        }
        public override string AchievementTitleDiamondReaper(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "吸星大法";
        }
        public override string AchievementTitleUnstoppedable(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "无人可挡";
        }
        public override string AchievementTitleABird(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "我是一只小小小小鸟";
        }
        public override string AchievementTitleMasterCollection(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "收集狂人";
        }
        /// <summary>
        /// The ClassicScore titles form a 14-step ladder keyed 5, 10, 15 and 20, then every 10 up
        /// to 100, then 150 and 200. Each returns a four-character idiom with no number in it, so
        /// the threshold shows only in the method name, never in the displayed title.
        /// </summary>
        public override string AchievementTitleClassicScore5(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "小试身手";
        }
        public override string AchievementTitleClassicScore10(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "熟能生巧";
        }
        public override string AchievementTitleClassicScore15(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "略有小成";
        }
        public override string AchievementTitleClassicScore20(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "初露锋芒";
        }
        public override string AchievementTitleClassicScore30(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "驾轻就熟";
        }
        public override string AchievementTitleClassicScore40(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "势如破竹";
        }
        public override string AchievementTitleClassicScore50(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "逐日追风";
        }
        public override string AchievementTitleClassicScore60(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "炉火纯青";
        }
        public override string AchievementTitleClassicScore70(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "风驰电掣";
        }
        public override string AchievementTitleClassicScore80(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "日行千里";
        }
        public override string AchievementTitleClassicScore90(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "神乎其技";
        }
        public override string AchievementTitleClassicScore100(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // 100 is the last step of the run spaced 10 apart. After it the ladder steps by 50, to
            // 150 and then 200.
            return "出神入化";
        }
        public override string AchievementTitleClassicScore150(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "持之以恒";
        }
        public override string AchievementTitleClassicScore200(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "登峰造极";
        }


        /// <summary>
        /// Fixed caption for the hero switch button; no hero name is inserted, whatever arguments
        /// are passed.
        /// </summary>
        public override string HeroChangeButton(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "更换角色";
        }
        /// <summary>
        /// Unlock hints are display text only. The 25 cards for sf and the 200 levels for panda are
        /// written into the literals and are neither derived from nor checked against any value in
        /// this class.
        /// </summary>
        public override string HeroUnlockjugg(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "卡牌概率抽取";
        }
        public override string HeroUnlocksf(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // If the unlock requirement changes, this literal must be edited by hand, because the
            // 25 is plain text and not a parameter.
            return "收集25张卡牌";
        }
        public override string HeroUnlockpanda(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "通关200关";
        }
        public override string HeroUnlocktiny(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "首充奖励";
        }
        public override string HeroUnlockwindranger(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The hero part of these unlock keys is lowercase (jugg, sf, panda, tiny, windranger),
            // unlike the capitalized Sf, Panda and Tiny in the customization keys. Each override
            // must match its base spelling exactly.
            return "黑市购买获得";
        }

        //签到
        public override string CheckInDialogTitle(params object[] parameters)
        {
            // Check-in texts: a title, seven day labels, the button and already-checked states, a
            // reset hint and a random-card label. The days are separate keys rather than one
            // method fed a day number, so the parameters cannot select a day.
            if (0 < parameters.Length)
            {
            }
            return "连续签到送大礼";
        }
        public override string CheckInDayOne(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // Each day label spells its ordinal with a Chinese numeral, 一 through 七, rather than a
            // digit.
            return "第一天";
        }
        public override string CheckInDayTwo(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "第二天";
        }
        public override string CheckInDayThree(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "第三天";
        }
        public override string CheckInDayFour(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "第四天";
        }
        public override string CheckInDayFive(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "第五天";
        }
        public override string CheckInDaySix(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "第六天";
        }
        public override string CheckInDaySeven(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // Day seven is the last label. CheckInHint states that the streak restarts after this
            // day or when a day is missed, but no method here performs the reset.
            return "第七天";
        }
        public override string CheckIn(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // CheckIn and CheckInAlready return the two states of the check-in action. The second
            // is the first with 已 in front, so the pair reads as before and after.
            return "签到";
        }
        public override string CheckInHint(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The hint names two reset conditions, a broken streak and completing seven days,
            // which match the seven CheckInDay keys above.
            return "连续签到中断或签到七天后将重置";
        }
        public override string CheckInAlready(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "已签到";
        }
        public override string CheckInRandomCard(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "随机";
        }
        /// <summary>
        /// Set-effect labels start with 套装效果 and a full-width colon. The text after the colon must
        /// match the set line inside that set's item descriptions, which add a set-name prefix
        /// before 套装效果.
        /// </summary>
        public override string CustomizationSfskillTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "套装效果：影魔死亡后额外免费复活一次";
        }
        public override string CustomizationPandaskillDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "套装效果：熊猫空中猛冲时，持续时间延长0.5秒";
        }
        public override string CustomizationJuggskillPinklady(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The Pinklady effect says the Jugg hero can jump four times in a row. The count is
            // written as the numeral 四 and is display text only.
            return "套装效果：剑圣可以进行四连跳";
        }
        /// <summary>
        /// This key uses lowercase skillsavage, while the other skill keys here capitalize the set
        /// name. An override must repeat its base member's spelling exactly, so changing the case
        /// here alone would not compile.
        /// </summary>
        public override string CustomizationTinyskillsavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "套装效果：小小每5秒自动向前投掷五根长矛";
        }
        /// <summary>
        /// Set-name methods return each set's display name. 丛林野人套装 matches the prefix in the Savage
        /// set lines, but the Taurus set name 黄金圣衣套装 differs from the 金牛座 prefix in the Taurus
        /// descriptions, so one cannot be derived from the other.
        /// </summary>
        public override string CustomizationTinysavage(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "丛林野人套装";
        }
        public override string CustomizationSfTaurus(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "黄金圣衣套装";
        }
        public override string CustomizationPandaDoraemon(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This set name is exactly the text that precedes 效果 in the Doraemon set lines, so
            // renaming the set means editing those four descriptions as well.
            return "哆啦A梦套装";
        }
        public override string CustomizationJuggPinklady(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "粉红少女套装";
        }
        //月卡
        public override string MonthCardDialogTopic(params object[] parameters)
        {
            // Monthly card dialog texts: the topic, per-day and maximum reward captions, an expiry
            // notice and a remaining-days caption. The reward captions hold no amounts, and the
            // parameters are never inserted, so no quantity comes from these methods.
            if (0 < parameters.Length)
            {
            }
            return "超值月卡";
        }
        public override string MonthCardDialogDayReward(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "每天可领取";
        }
        public override string MonthCardDialogMaxReward(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            return "最高可领取";
        }
        public override string MonthCardDialogOutDate(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The expiry notice is a standalone phrase with no date or count in it.
            return "月卡过期";
        }
        public override string MonthCardDialogLeftDays(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // The caption ends in an ASCII colon with no count after it. The parameters are never
            // inserted, so the number of remaining days is not part of this string.
            return "剩余天数:";
        }
        public override string GemShopTopic(params object[] parameters)
        {
            if (0 < parameters.Length)
            {
            }
            // This is the last override in the class. Adding a new key means declaring it on
            // Language first, because override requires a matching virtual or abstract base
            // member.
            return "钻石商店";
        }
    }
}
