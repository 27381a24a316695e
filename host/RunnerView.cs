// The in-game part of the host: the runner_view scene and the prefabs that the run loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Program
{
    // World parts of the platforms/ folder: the first is the starting part, the last the fever part.
    public static readonly string[] WorldParts = { "platform_start", "platform_plain", "platform_diamonds", "platform_enemies", "platform_fever" };

    // Prototypes of the SpawnObjectList: a world part's children named after them are spawn points.
    public static readonly string[] SpawnPrototypes = { "diamond", "enemy_goblin", "building_hut" };

    // The hero prefabs that the scene's MultiHeroHandler holds, one per hero.
    public static readonly string[] HeroIngamePrefabs = { "hero_ogre_ingame", "hero_jugg_ingame", "hero_sf_ingame", "hero_panda_ingame", "hero_tiny_ingame", "hero_windranger_ingame" };

    // Boosters of the cards, by the card's prefab name, as BoosterController loads them from Boosters/: the booster's
    // component, then for a companion spawner its companion's components (prefab "<card>Companion"), for a combiner its sub-boosters.
    public static readonly Dictionary<string, Type[]> BoosterPrefabs = new Dictionary<string, Type[]>
    {
        { "LadyBug", new[] { typeof(FollowingCharacterSpawner), typeof(LadyBug) } },
        { "Llama", new[] { typeof(SpawnInvincibilityFlyerOnEnemyKill) } },
        { "FatChicken", new[] { typeof(FollowingCharacterSpawner), typeof(FatChickenCompanion) } },
        { "UselessDuck", new[] { typeof(FollowingCharacterSpawner), typeof(UselessRunningCompanion) } },
        { "BubbleBob", new[] { typeof(FollowingCharacterSpawner), typeof(FlyingCompanion), typeof(FlyerSpawnerAction) } },
        { "AirDash", new[] { typeof(AirDash) } },
        { "Tornado", new[] { typeof(FollowingCharacterSpawner), typeof(Tornado) } },
        { "Dinoshi", new[] { typeof(SpawnInvincibilityFlyerOnEnemyKill) } },
        { "SpearAttack", new[] { typeof(ThrowWeaponBooster) } },
        { "HotDog", new[] { typeof(FollowingCharacterSpawner), typeof(RunningCompanion), typeof(ThrowAttackAction) } },
        { "FireDragon", new[] { typeof(SpawnInvincibilityFlyerOnEnemyKill) } },
        { "MightyMammoth", new[] { typeof(SpawnInvincibilityFlyerOnEnemyKill) } },
        { "Rocket", new[] { typeof(ThrowWeaponBooster) } },
        { "FragsBunny", new[] { typeof(FollowingCharacterSpawner), typeof(RunningCompanion), typeof(ThrowAttackAction) } },
        { "DiamondBug", new[] { typeof(DiamondMultiplierBooster) } },
        { "HeadStartBat", new[] { typeof(CarrierBoost) } },
        { "PowerBug", new[] { typeof(PowerupDurationBooster) } },
        { "DoubleDragon", new[] { typeof(CarrierBoost) } },
        { "InsaneEngineer", new[] { typeof(FollowingCharacterSpawner), typeof(BFGPinky) } },
        { "FlameSword", new[] { typeof(BoosterCombiner), typeof(FireballProtector), typeof(WallBubble) } },
        { "Monfire", new[] { typeof(FireTinySkill) } },
    };

    // The weapon or the flyer that a card's booster or companion throws or spawns, the weapons' classes and the flyers' collectables.
    static readonly Dictionary<string, string> CardSpawns = new Dictionary<string, string>
    {
        { "SpearAttack", "spear" }, { "Rocket", "rocket" }, { "HotDog", "fireball" }, { "FragsBunny", "carrot" }, { "FlameSword", "fireball" },
        { "BubbleBob", "lightning_bubble" }, { "Llama", "magic_berry" }, { "Dinoshi", "magic_berry" }, { "MightyMammoth", "magic_berry" }, { "FireDragon", "legendary_gem" },
    };
    static readonly Dictionary<string, Type> Weapons = new Dictionary<string, Type>
    {
        { "spear", typeof(FlyingWeapon) }, { "rocket", typeof(FlyingAoeWeapon) }, { "fireball", typeof(FlyingAoeWeapon) }, { "carrot", typeof(Carrot) },
    };
    static readonly Dictionary<string, Type> Flyers = new Dictionary<string, Type>
    {
        { "lightning_bubble", typeof(CollectableLightningSpawner) }, { "magic_berry", typeof(Collectable) }, { "legendary_gem", typeof(Collectable) },
    };

    // The power-ups of the PowerupController (prefab "powerup_<name>") and the flyers that bring them (prefab
    // "powerup_flyer_<name>"), whose collectable tells the power-up's event and starts the power-up on the hero.
    static readonly string[] Powerups = { "magnet", "speed_boost", "invincible" };
    static readonly Type[] PowerupTypes = { typeof(MagnetPowerup), typeof(CarrierPowerup), typeof(InvinciblePowerup) };
    static readonly GameEvent[] PowerupEvents = { GameEvent.MagnetPowerupCollected, GameEvent.SpeedBoostPowerupCollected, GameEvent.InvinciblePowerupCollected };

    // The hero card of each hero prefab (the default hero has none).
    static readonly string[] HeroCardIds = { "", "1001", "1002", "1003", "1004", "1005" };

    // What the runner_view scene holds: the controllers at the root, so that the scene's references find them.
    public static void BuildRunnerView()
    {
        Make("runner_view", typeof(InitializeIngame), typeof(RunLog));

        PlayerTarget target = Make("PlayerTarget", typeof(PlayerTarget)).GetComponent<PlayerTarget>();

        IngameController ingame = Make("IngameController", typeof(IngameController)).GetComponent<IngameController>();
        // speed per fixed step, one per speed-up
        ingame.speedPerLevel = new[] { 0.2f, 0.24f, 0.28f };
        ingame.playerSpawnNode = Make("PlayerSpawnNode").transform;
        ingame.playerSpawnNode.position = new Vector3(0f, 1f, 0f);

        MultiHeroHandler heroes = Make("MultiHeroHandler", typeof(MultiHeroHandler)).GetComponent<MultiHeroHandler>();
        heroes.isInGame = true;
        heroes.allHerosPrefabs = new GameObject[0];
        heroes.allHeroIngamePrefabs = Array.ConvertAll(HeroIngamePrefabs, name => Resources.Load<GameObject>(name));
        // the menu's hero preview and outfit store are off in the run
        GameObject menuOnly = Make("MenuOnly", typeof(CustomizationView), typeof(HeroVisualsHandler));
        menuOnly.SetActive(false);
        heroes.allOutfitStores = heroes.customizationView = menuOnly.GetComponent<CustomizationView>();
        heroes.heroVisualHandler = menuOnly.GetComponent<HeroVisualsHandler>();

        Theme theme = Make("Theme", typeof(ImmediateSwitchTheme)).GetComponent<Theme>();
        WorldGenerator world = Make("WorldGenerator", typeof(WorldGenerator)).GetComponent<WorldGenerator>();
        world.target = target.transform;
        world.startingPart = Resources.Load<WorldPart>("platforms/" + WorldParts[0]);
        string[] parts = { WorldParts[1], WorldParts[2], WorldParts[3] };
        world.worldSectionDefinitionLists = new[]
        {
            new WorldGenerator.WorldSectionDefinitionsList { worldSectionLists = new[] { new WorldGenerator.WorldSectionDefinition { theme = theme, parts = parts } } },
            new WorldGenerator.WorldSectionDefinitionsList { worldSectionLists = new[] { new WorldGenerator.WorldSectionDefinition { theme = theme, parts = parts } } },
        };
        world.feverParts = new[] { new WorldGenerator.ExtraPlatformsDefinition { parts = new[] { WorldParts[4] } } };

        Make("FeverController", typeof(FeverController));
        Make("BoosterController", typeof(BoosterController));
        PowerupController powerups = Make("PowerupController", typeof(PowerupController)).GetComponent<PowerupController>();
        powerups.powerups = Array.ConvertAll(Powerups, name => Resources.Load<Powerup>("powerup_" + name));
        powerups.powerupFliers = Array.ConvertAll(Powerups, name => Resources.Load<Flyer>("powerup_flyer_" + name));
        Make("SpawnObjectList", typeof(SpawnObjectList)).GetComponent<SpawnObjectList>().prototypes = Array.ConvertAll(SpawnPrototypes, name => Resources.Load<GameObject>(name));
        Make("IngameDialogManager", typeof(IngameDialogManager));
        GameObject camera = Make("MainCamera", typeof(Camera), typeof(IngameCameraController), typeof(GeneralInput));
        camera.tag = "MainCamera";
        camera.GetComponent<IngameCameraController>().moveTransform = camera.transform;

        // the input: screen touches go from the camera's input to the world selection, which hands them to the
        // world's receivers (the hero's PlayerController registers with the world input controller)
        WorldInputHandler worldInput = Make("WorldInputController", typeof(WorldInputHandler)).GetComponent<WorldInputHandler>();
        worldInput.tag = "WorldInputController";
        worldInput.worldCamera = camera.GetComponent<Camera>();
        SimpleWorldSelectionController selection = Make("WorldSelection", typeof(SimpleWorldSelectionController)).GetComponent<SimpleWorldSelectionController>();
        selection.inputParent = camera.GetComponent<GeneralInput>();
        selection.worldObjectInputHandler = worldInput;
        Make("SpeedupTransitionController", typeof(SpeedupTransitionController));
        Make("GapFillController", typeof(GapFillController));
        // the carrier of the speed boost power-up, a bird that carries the hero forward
        CarrierController carriers = Make("CarrierController", typeof(CarrierController)).GetComponent<CarrierController>();
        carriers.defaultCarrier = Child(carriers.gameObject, "speed_boost_carrier", typeof(Animation), typeof(Carrier)).GetComponent<Carrier>();
        carriers.defaultCarrier.playerCarryAnimation = Clip("carried");
        CutsceneSequence cutscene = Make("CutsceneSequence", typeof(CutsceneSequence)).GetComponent<CutsceneSequence>();
        cutscene.clipToWaitFor = Clip("castle_doors");
        cutscene.diamondAmount = 5;
        cutscene.resourceToSpawn = Resources.Load<Collectable>("diamond");
        // the first run's tutorial: its platform, its log man, and the checkpoint it takes the hero back to
        IngameTutorialManager tutorial = Make("IngameTutorialManager", typeof(IngameTutorialManager)).GetComponent<IngameTutorialManager>();
        tutorial.tutorialPlatform = Resources.Load<WorldPart>("platforms/" + WorldParts[0]);
        tutorial.tutorialLogMan = Resources.Load<Respawnable>("enemy_goblin");
        tutorial.backtracktSpeed = 50f;
        tutorial.input = camera.GetComponent<GeneralInput>();

        // the customization items the heroes wear, one per item of the configuration, on the slot of its part
        GameObject itemList = Make("CustomizationItemList");
        itemList.SetActive(false);
        List<CustomizationItem> items = new List<CustomizationItem>();
        foreach (GameConfigurationData.CustomizationItemDefinition definition in Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemIdentifiers().Values)
        {
            CustomizationItem item = Child(itemList, definition.prefabID, typeof(CustomizationItem)).GetComponent<CustomizationItem>();
            item.mappings = new[] { new CustomizationItem.CustomizationMapping { nodeName = definition.category, customPart = Child(item.gameObject, "part") } };
            items.Add(item);
        }
        itemList.AddComponent<CustomizationItemList>().items = items.ToArray();
        itemList.SetActive(true);

        // the objects that consumables attach to the hero as the run starts
        GameObject modifiers = Make("IngameModifiersList");
        GameObject magnet = Child(modifiers, "persistent_magnet", typeof(AttractCollectable), typeof(PersistentMagnet));
        magnet.GetComponent<PersistentMagnet>().attractor = magnet.GetComponent<AttractCollectable>();
        magnet.SetActive(false);
        modifiers.AddComponent<IngameModifiersList>().modifiers = new[] { magnet };

        // the menu shown when the mission gets completed in the run, hidden until then
        GameObject missionCompleted = Make("MissionCompletedMenu", typeof(MissionCompletedMenu));
        missionCompleted.GetComponent<MissionCompletedMenu>().continueButton = Child(missionCompleted, "continueButton", typeof(BasicUIButton)).GetComponent<BasicUIButton>();
        missionCompleted.SetActive(false);
        Make("MissionCompletedListener", typeof(MissionCompletedListener)).GetComponent<MissionCompletedListener>().missionCompletedMenu = missionCompleted.GetComponent<MissionCompletedMenu>();

        // the pause button and the dialog it opens, which aborts the run
        AbortRunDialog abort = Make("AbortRunDialog", typeof(AbortRunDialog)).GetComponent<AbortRunDialog>();
        abort.abortButton = Child(abort.gameObject, "abortButton", typeof(BasicUIButton)).GetComponent<BasicUIButton>();
        abort.closeButton = Child(abort.gameObject, "closeButton", typeof(BasicUIButton)).GetComponent<BasicUIButton>();
        abort.gameObject.SetActive(false);
        Make("PauseButton", typeof(PauseButton)).GetComponent<PauseButton>().pauseDialog = abort;
    }

    public static void RegisterIngamePrefabs()
    {
        foreach (string part in WorldParts)
        {
            string name = part;
            Resources.Prefabs["platforms/" + name] = () => MakeWorldPart(name);
        }
        Resources.Prefabs["diamond"] = MakeDiamond;
        Resources.Prefabs["enemy_goblin"] = () => MakeBattleEntity("enemy_goblin", ActiveBattleEntity.EntityType.Enemy, 10, GameEvent.StompableKilled);
        Resources.Prefabs["building_hut"] = () => MakeBattleEntity("building_hut", ActiveBattleEntity.EntityType.Building, 25, GameEvent.BuildingKilled);
        foreach (KeyValuePair<string, Type> weapon in Weapons)
        {
            KeyValuePair<string, Type> w = weapon;
            Resources.Prefabs[w.Key] = () => MakeWeapon(w.Key, w.Value);
        }
        foreach (KeyValuePair<string, Type> flyer in Flyers)
        {
            KeyValuePair<string, Type> f = flyer;
            Resources.Prefabs[f.Key] = () =>
            {
                GameObject go = Make(f.Key, typeof(Rigidbody), typeof(SphereCollider), typeof(Animation), typeof(Flyer));
                go.GetComponent<Flyer>().collectable = (Collectable)Child(go, "collectable", typeof(SphereCollider), f.Value).GetComponent(f.Value);
                CollectableLightningSpawner lightning = go.GetComponentInChildren<CollectableLightningSpawner>();
                if (lightning != null) lightning.lightningVisuals = Resources.Load<DestroyObjectAfterTimeHasPassed>("lightning_visuals");
                return go;
            };
        }
        for (int i = 0; i < Powerups.Length; i++)
        {
            string name = "powerup_" + Powerups[i], flyerName = "powerup_flyer_" + Powerups[i];
            Type type = PowerupTypes[i];
            GameEvent collected = PowerupEvents[i];
            Resources.Prefabs[name] = () => MakePowerup(name, type);
            Resources.Prefabs[flyerName] = () =>
            {
                GameObject go = Make(flyerName, typeof(Rigidbody), typeof(SphereCollider), typeof(Animation), typeof(Flyer));
                Flyer flyer = go.GetComponent<Flyer>();
                flyer.minHeightInScreenSpace = 0.4f;
                flyer.maxHeightInScreenSpace = 0.7f;
                PowerupCollectable collectable = Child(go, "collectable", typeof(SphereCollider), typeof(PowerupCollectable)).GetComponent<PowerupCollectable>();
                collectable.powerup = Resources.Load<Powerup>(name);
                collectable.eventsToDispacthOnCollection = new[] { GameEvent.PowerupCollected, collected };
                flyer.collectable = collectable;
                return go;
            };
        }
        // visuals that the pool spawns and that go away after their time
        Resources.Prefabs["lightning_visuals"] = () => Make("lightning_visuals", typeof(DestroyObjectAfterTimeHasPassed));
        Resources.Prefabs["kill_visuals"] = () => Make("kill_visuals", typeof(DestroyObjectAfterTimeHasPassed));
        // the boost cannon that the engineer builds, a trigger that shoots the hero forward
        Resources.Prefabs["cannon"] = () => Make("cannon", typeof(Animation), typeof(SphereCollider), typeof(Cannon));
        Resources.Prefabs["CustomeSkills/tiny_throwspear"] = () =>
        {
            GameObject skill = Make("tiny_throwspear", typeof(tiny_spear));
            tiny_spear spear = skill.GetComponent<tiny_spear>();
            spear.currentPrimaryAttribute = 1;
            spear.throwTimeBetween = 1f;
            spear.weaponPrototypes = new[] { Resources.Load<FlyingWeapon>("spear") };
            return skill;
        };
        foreach (KeyValuePair<string, Type[]> booster in BoosterPrefabs)
        {
            KeyValuePair<string, Type[]> b = booster;
            Resources.Prefabs["Boosters/" + b.Key] = () => MakeBooster(b.Key, b.Value);
            if (b.Value[0] == typeof(FollowingCharacterSpawner))
                Resources.Prefabs[b.Key + "Companion"] = () => MakeCompanion(b.Key, b.Value);
            if (b.Value[0] == typeof(CarrierBoost))
                Resources.Prefabs[b.Key + "Carrier"] = () =>
                {
                    GameObject carrier = Make(b.Key + "Carrier", typeof(Animation), typeof(Carrier));
                    carrier.GetComponent<Carrier>().playerCarryAnimation = Clip("carried");
                    return carrier;
                };
        }
        foreach (string hero in HeroIngamePrefabs)
        {
            string name = hero;
            Resources.Prefabs[name] = () => MakeHero(name);
        }
    }

    // A world part: a ground piece 20 long, whose renderer gives the part's size.
    static GameObject MakeWorldPart(string name)
    {
        GameObject part = Make(name, typeof(WorldPart));
        GameObject ground = Make("ground", typeof(MeshRenderer));
        ground.transform.parent = part.transform;
        ground.transform.localScale = new Vector3(20f, 1f, 4f);
        // spawn points of the SpawnObjectList's prototypes
        string[] points = name == WorldParts[2] ? Repeat("diamond", 40)
            : name == WorldParts[3] ? new[] { "enemy_goblin", "enemy_goblin", "enemy_goblin", "building_hut", "enemy_goblin", "enemy_goblin" }
            : name == WorldParts[1] ? new[] { "diamond", "diamond", "diamond", "enemy_goblin", "diamond", "diamond", "enemy_goblin", "diamond", "diamond", "diamond" } : new string[0];
        for (int i = 0; i < points.Length; i++)
        {
            GameObject point = new GameObject(points[i]);
            point.transform.parent = part.transform;
            point.transform.localPosition = new Vector3(-9.5f + 19f * i / points.Length, 1.5f, 0f);
        }
        return part;
    }

    // A booster: the card's booster component; a companion spawner carries its companion, a thrower its weapon,
    // a carrier boost its carrier (the head start, and for the dragon also the end boost), a combiner its sub-boosters.
    static GameObject MakeBooster(string name, Type[] types)
    {
        GameObject booster = Make(name, types[0]);
        string weapon; // or flyer
        CardSpawns.TryGetValue(name, out weapon);
        FollowingCharacterSpawner spawner = booster.GetComponent<FollowingCharacterSpawner>();
        if (spawner != null)
        {
            spawner.companion = Resources.Load<FollowingCharacter>(name + "Companion");
        }
        ThrowWeaponBooster thrower = booster.GetComponent<ThrowWeaponBooster>();
        if (thrower != null)
        {
            thrower.weaponPrototypes = new[] { Resources.Load<FlyingWeapon>(weapon) };
        }
        CarrierBoost carrier = booster.GetComponent<CarrierBoost>();
        if (carrier != null)
        {
            carrier.startBoost = true;
            carrier.endBoost = name == "DoubleDragon";
            carrier.carrier = Resources.Load<Carrier>(name + "Carrier");
        }
        SpawnInvincibilityFlyerOnEnemyKill flyers = booster.GetComponent<SpawnInvincibilityFlyerOnEnemyKill>();
        if (flyers != null)
        {
            flyers.flyerPrototype = Resources.Load<Flyer>(weapon);
            flyers.damageVisuals = Resources.Load<DestroyObjectAfterTimeHasPassed>("kill_visuals");
        }
        BoosterCombiner combiner = booster.GetComponent<BoosterCombiner>();
        if (combiner != null)
        {
            Type[] subTypes = Array.FindAll(types, t => t != types[0]);
            combiner.boostersToInstantiate = Array.ConvertAll(subTypes, t => (Booster)Child(booster, t.Name, t).GetComponent(t));
            foreach (FireballProtector protector in booster.GetComponentsInChildren<FireballProtector>())
                protector.weapon = Resources.Load<FlyingWeapon>(weapon);
        }
        return booster;
    }

    // A power-up that goes on the hero: the magnet pulls with its attractor, the flickering ones flicker their visuals as they run out.
    static GameObject MakePowerup(string name, Type type)
    {
        GameObject go = Make(name, type);
        MagnetPowerup magnet = go.GetComponent<MagnetPowerup>();
        if (magnet != null) magnet.attractor = go.AddComponent<AttractCollectable>();
        FlickeringPowerup flickering = go.GetComponent<FlickeringPowerup>();
        if (flickering != null) flickering.objectsToFlicker = new[] { Child(go, "visuals") };
        return go;
    }

    // A companion that a booster spawns: a running or flying character with its controller, body and clips, and its action.
    static GameObject MakeCompanion(string card, Type[] types)
    {
        Type[] components = new Type[types.Length + 2];
        components[0] = typeof(CharacterController);
        components[1] = typeof(Rigidbody);
        components[2] = typeof(Animation);
        Array.Copy(types, 1, components, 3, types.Length - 1);
        GameObject companion = Make(card + "Companion", components);
        RunningCharacter runner = companion.GetComponent<RunningCharacter>();
        if (runner != null)
        {
            runner.walkAnimation = Clip("walk");
            runner.landingAnimation = Clip("land");
            runner.firstJumpAnimation = Clip("jump");
            runner.secondJumpAnimation = Clip("double_jump");
            runner.attackAnimation = Clip("attack");
        }
        companion.GetComponent<BattleEntity>().dyingAnimation = Clip("die");
        FatChickenCompanion chicken = companion.GetComponent<FatChickenCompanion>();
        if (chicken != null)
        {
            chicken.fallAnimation = Clip("fall");
            chicken.impactAnimation = Clip("impact");
        }
        CompanionAction action = companion.GetComponent<CompanionAction>();
        if (companion.GetComponent<FlyingCompanion>() != null)
        {
            companion.GetComponent<FlyingCompanion>().flyingAnimation = Clip("fly");
            companion.GetComponent<FlyingCompanion>().companionAction = action;
        }
        if (companion.GetComponent<RunningCompanion>() != null)
        {
            companion.GetComponent<RunningCompanion>().companionAction = action;
        }
        if (companion.GetComponent<BFGPinky>() != null)
        {
            companion.GetComponent<BFGPinky>().cannon = Resources.Load<Cannon>("cannon");
        }
        if (action is AttackAction)
        {
            ((AttackAction)action).attackAnimation = Clip("attack");
        }
        if (action is ThrowAttackAction)
        {
            ((ThrowAttackAction)action).weapon = Resources.Load<FlyingWeapon>(CardSpawns[card]);
        }
        if (action is FlyerSpawnerAction)
        {
            ((FlyerSpawnerAction)action).flyerToSpawn = Resources.Load<Flyer>(CardSpawns[card]);
        }
        return companion;
    }

    // An enemy or a building of the world: its score when destroyed and the event its death tells.
    static GameObject MakeBattleEntity(string name, ActiveBattleEntity.EntityType type, int score, GameEvent onDeath)
    {
        GameObject go = Make(name, typeof(Rigidbody), typeof(SphereCollider), typeof(Animation), typeof(ActiveBattleEntity));
        ActiveBattleEntity entity = go.GetComponent<ActiveBattleEntity>();
        entity.entityType = type;
        entity.scoreFromDestroying = score;
        entity.eventsToDispatchOnDeath = new[] { onDeath };
        entity.dyingAnimation = Clip("die");
        return go;
    }

    // A weapon thrown by the hero or a companion, flying until it hits something.
    static GameObject MakeWeapon(string name, Type type)
    {
        GameObject weapon = Make(name, typeof(Rigidbody), typeof(ConstantForce), typeof(SphereCollider), type);
        weapon.GetComponent<FlyingWeapon>().sidedWith = BattleEntity.Side.Player;
        return weapon;
    }

    // A copper diamond: a collectable resource worth one diamond, thrown by its body.
    static GameObject MakeDiamond()
    {
        GameObject diamond = Make("diamond", typeof(Rigidbody), typeof(SphereCollider), typeof(CollectableResource));
        diamond.GetComponent<CollectableResource>().ingameCollectables = IngameCollectables.Diamond;
        diamond.GetComponent<CollectableResource>().eventsToDispacthOnCollection = new[] { GameEvent.CopperDiamondCollected };
        return diamond;
    }

    // A hero: the running character with its controller, collider and body, and its movement values.
    static GameObject MakeHero(string name)
    {
        GameObject hero = Make(name, typeof(CharacterController), typeof(Rigidbody), typeof(Animation), typeof(BoostablePlayerCharacter), typeof(PlayerController));
        BoostablePlayerCharacter character = hero.GetComponent<BoostablePlayerCharacter>();
        character.startingHealth = 1;
        character.gravity = 50f;
        character.jumpForce = 20f;
        character.walkAnimation = Clip("walk");
        character.landingAnimation = Clip("land");
        character.firstJumpAnimation = Clip("jump");
        character.secondJumpAnimation = Clip("double_jump");
        character.attackAnimation = Clip("attack");
        character.dyingAnimation = Clip("die");
        character.faceplantAnimation = Clip("faceplant");
        hero.GetComponent<PlayerController>().character = character;
        // the slots that customization items and carried weapons attach to
        CustomizationItemHandler customization = hero.AddComponent<CustomizationItemHandler>();
        customization.selfId = HeroCardIds[Array.IndexOf(HeroIngamePrefabs, name)];
        customization.customizationSlotsList = new[] { Child(hero, "head"), Child(hero, "body"), Child(hero, "arms"), Child(hero, "feet") };
        return hero;
    }

    static string[] Repeat(string name, int count)
    {
        string[] names = new string[count];
        for (int i = 0; i < count; i++) names[i] = name;
        return names;
    }

    // A child object carrying the given components.
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = Make(name, components);
        child.transform.parent = parent.transform;
        return child;
    }

    static AnimationClip Clip(string name)
    {
        return new AnimationClip { name = name, length = 0.5f };
    }

    static int s_HeartsBeforeRun = -1;
    static int s_HeartsAtStart = -1;

    // Notes the player's hearts before a run and as it starts.
    static void IngameSceneLoaded(string sceneName)
    {
        // the game state exists once the game has started; the first scenes come before it
        if (sceneName == "runner_view")
        {
            s_HeartsAtStart = Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage;
            Debug.Log("Run started: hearts " + s_HeartsBeforeRun + " -> " + s_HeartsAtStart + ", mission " + MissionText());
        }
        else if (sceneName == "main_menu")
        {
            s_HeartsBeforeRun = Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage;
        }
    }

    static string MissionText()
    {
        MissionManager missions = Singleton<GameState>.Instance.CurrentWeeklyMissions;
        Mission mission = missions.CurrentActiveMission;
        return mission == null ? "none" : "#" + missions.CurrentActiveMissionIndex + " " + mission.Id + " (" + mission.LocalizationId + ") " + mission.CurrentCount + "/" + mission.CompletedCount
            + (missions.IsCurrentMissionCompleted ? " completed" : "");
    }

    // Prints the last run's results as level/end answered them and GameState holds them.
    public static void ReportRun()
    {
        GameController game = Singleton<GameController>.Instance;
        if (game.LastRunResults == null) return;
        Dictionary<string, float> r = game.LastRunResults;
        Debug.Log("level/start answered: " + (game.CardsNotUsedPreviouslyIngame != null) + ", level/end answered: true");
        Debug.Log("Run results (level/end): distance " + r["distance"] + ", diamonds " + r["diamonds"] + ", destruction " + r["destruction"]
            + ", score " + r["score"] + " (distance " + r["distanceScore"] + ", diamonds " + r["diamondScore"] + ", destruction " + r["destructionScore"] + ")"
            + ", coins " + r["coins"] + ", gems " + r["gems"] + ", new best score: " + (r["highscore"] > 0 ? "yes" : "no"));
        Debug.Log("Best score: " + Singleton<GameState>.Instance.BestScore + ", hearts: " + s_HeartsBeforeRun + " before the run, " + s_HeartsAtStart + " at its start, "
            + Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage + " after level/end");
        Debug.Log("Mission " + MissionText() + ", the run completed the mission: " + game.MissionCompletedLastRun);
        if (MainMenuController.DoesInstanceExist)
        {
            MainMenuController menu = MainMenuController.Instance;
            Debug.Log("Score screen shown: " + menu.viewController.IsDialogAlreadyInStack(menu.scoreScreen.name));
        }
    }
}

// Prints the run once a second: where the hero is, how far it ran and how much world was generated.
public class RunLog : MonoBehaviour
{
    float next;

    void Update()
    {
        if (Time.time < next || !IngameController.DoesInstanceExist) return;
        next = Time.time + 1f;
        IngameController run = IngameController.Instance;
        if (run.Player == null) return;
        Vector3 hero = run.Player.transform.position;
        int parts = run.worldGenerator.GetComponentsInChildren<WorldPart>().Length;
        int spawned = run.worldGenerator.GetComponentsInChildren<Respawnable>().Length;
        Debug.Log("Run " + Time.timeSinceLevelLoad.ToString("0.0") + " s: hero " + run.Player.VitalityStatus + " at (" + hero.x.ToString("0.0") + ", " + hero.y.ToString("0.0")
            + "), distance " + run.DistanceTravelled + " m, score " + run.Score + ", world parts " + parts + " with " + spawned + " diamonds, enemies and buildings"
            + ", boosters: " + string.Join(", ", run.Player.GetComponentsInChildren<Booster>().Select(booster => booster.name)));
    }
}
