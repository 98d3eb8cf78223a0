// The two scenes as the editor would have saved them: objects, their scripts and the wired fields.
// Art is a blank placeholder; plain UI fields left empty by the wiring below are filled generically.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Fill touches only fields declared in this assembly, and BuildGame adds every concrete script
    /// from it that no builder placed.
    /// </summary>
    static readonly Assembly Game = typeof(IntroManager).Assembly;
    /// <summary>
    /// BuildIntro sets up IntroManager itself and puts each of the others bare on its own object.
    /// BuildGame counts all of them as present, so none is created in the game scene.
    /// </summary>
    static readonly Type[] Intro = { typeof(IntroManager), typeof(LoginManager), typeof(DataManager), typeof(CloudLoadManager), typeof(AppsFlyerManager) };
    /// <summary>
    /// Every object Obj creates during the current build. It is reset at the start of each build,
    /// and FillAll walks it.
    /// </summary>
    static List<GameObject> made;
    // The prefab assets of the scenes (not on the screen).
    internal static readonly HashSet<GameObject> prefabs = new HashSet<GameObject>();

    public static void Register()
    {
        // Each scene name is paired with the method that lays out its objects.
        SceneManager.AddScene("IntroScene", BuildIntro);
        SceneManager.AddScene("GameScene", BuildGame);
    }

    // ---- helpers ----

    // parent: a GameObject or Component, or null for a root object.
    static GameObject Obj(string name, object parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // worldPositionStays false keeps the local transform. parent must be a GameObject or a
        // Component; any other type fails the cast.
        if (parent != null) go.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform, false);
        // Recorded so that FillAll later fills its scripts' empty fields.
        made.Add(go);
        return go;
    }

    static T Add<T>(object parent = null, string name = null, params Type[] more) where T : Component
    {
        // The object is named after T unless a name is given, and it carries T plus any extra
        // components. Add<Text>(intro, "LoadingText") returns the Text of a child called
        // LoadingText.
        return (T)Obj(name ?? typeof(T).Name, parent, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent(typeof(T));
    }

    static GameObject Hide(GameObject go) { go.SetActive(false); return go; }
    static GameObject Hide(Component c) { return Hide(c.gameObject); }

    // A prefab: filled, then taken out of the scene (Instantiate makes the live copies).
    static GameObject Prefab(GameObject go)
    {
        // Scripts on inactive children are filled as well, before the object is made an asset.
        // Registering it in prefabs keeps it out of Commands.Show.
        foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true)) Fill(mb);
        PlayerLoop.MakeAsset(go);
        // BuildGame clears this set, so it holds only the current scene's prefabs.
        prefabs.Add(go);
        return go;
    }

    static void Buy(GameObject button, string productId)
    {
        // The first IAPManagerMobile found is used, so BuildGame must add it before any Buy call.
        // The product id is both the handler's argument and part of the wired key, so "click
        // IAPManagerMobile.clickedBuyProductButton gems1" finds its button.
        Wire(button, Object.FindObjectsOfType<IAPManagerMobile>(true)[0], "clickedBuyProductButton", productId);
    }

    // The buttons a scene wires to a handler, by (component, method, argument): a typed click of that
    // handler presses its button, so a hidden or disabled button does nothing.
    internal static readonly Dictionary<(Component, string, object), List<Button>> wired = new Dictionary<(Component, string, object), List<Button>>();
    // What the scene draws over a panel while it is shown (cover -> panel): the panel's buttons can't be pressed then.
    internal static readonly Dictionary<GameObject, GameObject> covers = new Dictionary<GameObject, GameObject>();
    // What the scene draws over the whole screen while it is shown (cover -> what it draws over the cover in
    // turn): nothing else can be pressed then.
    internal static readonly Dictionary<GameObject, List<GameObject>> screenCovers = new Dictionary<GameObject, List<GameObject>>();

    static void Wire(GameObject button, Component target, string method, object arg = null)
    {
        // The listener invokes through reflection, so an exception in a handler reaches
        // Commands.Run wrapped in TargetInvocationException. A null arg invokes the handler with
        // no arguments.
        Button b = button.GetComponent<Button>();
        MethodInfo m = target.GetType().GetMethod(method);
        b.onClick.AddListener(() => m.Invoke(target, arg == null ? null : new object[] { arg }));
        // Several buttons may share one key. A later Wire with the same target, method and equal
        // argument adds to that key's list instead of replacing it.
        if (!wired.ContainsKey((target, method, arg))) wired[(target, method, arg)] = new List<Button>();
        wired[(target, method, arg)].Add(b);
    }

    static GameObject NewButton(object parent, string name, Component target, string method, object arg = null)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
        Wire(go, target, method, arg);
        return go;
    }

    // A button that shows those objects (a popup over the black background), as no script does.
    static GameObject Opener(object parent, string name, params GameObject[] shows)
    {
        // The listener is not added to wired, so Commands reaches this button only by its object
        // name, through Named.
        GameObject go = Obj(name, parent, typeof(Image), typeof(Button));
        go.GetComponent<Button>().onClick.AddListener(() => { foreach (GameObject s in shows) s.SetActive(true); });
        return go;
    }

    // Type.buttonField>method: the buttons that the scripts hold in their own fields, wired to their handlers.
    static readonly string[] Buttons = {
        "TechManager.newTechButton>clickedPurchaseButton", "TechManager.selUpgButton>clickedSelectedUpgradeButton",
        "BadgeManager.newTechButton>clickedPurchaseButton", "BadgeManager.selUpgButton>clickedSelectedUpgradeButton",
        "SkillTreeManager.upgButton>clickedUpgradeButton", "HeroSkinsPanel.rareButton>clickedBuyRare",
        "IAPPanelBoosts.x3ComboButton>clicked3xComboButton", "IAPPanelBoosts.x3DpsHpButton>clicked3xDpsHpButton",
        "IAPPanelBoosts.x3GoldButton>clicked3xGoldButton", "IAPPanelBoosts.x3BlueprintButton>clicked3xBlueprintButton",
        "IAPPanelBoosts.celestEquipButton>clickedCelestEquipButton",
        "IAPPanelResources.gold5kButton>clicked5kGoldButton", "IAPPanelResources.gold25kButton>clicked25kGoldButton",
        "IAPPanelResources.blueprint3xButton>clicked3xBlueprintsButton", "IAPPanelResources.blueprint15xButton>clicked15xBlueprintsButton",
        "IAPPanelResources.scraps15kButton>clicked15kScrapsButton", "IAPPanelResources.scraps75kButton>clicked75kScrapsButton",
        "IAPPanelResources.skillpoint3xButton>clicked3xSkillpointsButton", "IAPPanelResources.skillpoint15xButton>clicked15xSkillpointsButton",
        "IAPPanelResources.emerald25xButton>clicked25xEmeraldsButton", "IAPPanelResources.emerald125xButton>clicked125xEmeraldsButton",
        "TheUnderground.playButton>clickedPlayButton", "TheUnderground.replayButton>clickedReplayButton",
        "PirateRaid.playButton>clickedPlayButton", "PirateRaid.replayButton>clickedReplayButton",
        "CloudSavePanel.createAccButton>clickedCreateButton", "CloudSavePanel.loadAccButton>clickedLoadButton",
        "SelectedHeroMenu.castButton1>clickedCastButton1", "SelectedHeroMenu.castButton2>clickedCastButton2",
        "SettingsManager.gameSpeedIapButtonMobile>clicked2xIap", "SettingsManager.gameSpeedIapButtonKong>clicked2xIap",
        "SettingsManager.rareSkinsButton>clickedPreviewButton", "SettingsManager.epicSkinsButton>clickedPreviewButton",
        "TheUnderground.uiButton>clickedUIButton", "PirateRaid.uiButton>clickedUIButton", "UIManager.blackbg>closeBlackBg",
        "SelectedHeroMenu.exitButton>clickedExitButton", "SelectedHeroMenu.minimizeButton>clickedMinimizeButton",
        "SelectedHeroMenu.maximizeButton>clickedMaximizeButton", "CloudSavePanel.invalidAccPanel>closeInvalidCloudLogin",
    };

    // The settings' toggles (handler>its check mark>the buy button over it while the skins are not owned).
    static readonly string[] Toggles = {
        "clickedSettingGameSpeed>gameSpeedCheck", "clickedRareSkins>rareSkinsCheck>rareSkinsButton",
        "clickedEpicSkins>epicSkinsCheck>epicSkinsButton", "clickedFarm", "clickedSettingParticleEffects>particlesCheck",
        "clickedHpManaBars>barsCheck", "clickedSettingCombatTexts>textCheck", "clickedSettingScientific>scientificCheck",
        "clickedSettingBgMusic>musicCheck", "clickedSettingSoundFx>soundCheck", "clickedNextMusicButton",
    };

    /// <summary>
    /// Runs after FillAll, so each listed field already holds a GameObject; Make gives such fields
    /// an Image and a Button. Each entry splits on both '.' and '&gt;':
    /// "TechManager.newTechButton&gt;clickedPurchaseButton" gives the type, the field and the
    /// handler.
    /// </summary>
    static void WireButtons()
    {
        foreach (string w in Buttons)
        {
            string[] p = w.Split('.', '>');
            // The first live component of that type name is used, inactive ones included.
            Component c = Object.FindObjectsOfType<Component>(true).First(x => x.GetType().Name == p[0]);
            Wire((GameObject)c.GetType().GetField(p[1]).GetValue(c), c, p[2]);
        }
        TechManager tm = Object.FindObjectsOfType<TechManager>(true)[0];
        foreach (TechCell cell in Object.FindObjectsOfType<TechCell>(true))
        {
            // The cell itself is the argument, so "click TechManager.clickedUpgradeButton
            // TechCell#5" matches by reference. The cell's own object is wired to its clickedThis
            // as well.
            Wire(cell.upgButton, tm, "clickedUpgradeButton", cell);
            Wire(cell.gameObject, cell, "clickedThis");
        }
        BadgeManager bm = Object.FindObjectsOfType<BadgeManager>(true)[0];
        foreach (BadgeCell cell in Object.FindObjectsOfType<BadgeCell>(true))
        {
            Wire(cell.upgButton, bm, "clickedUpgradeButton", cell);
            Wire(cell.gameObject, cell, "clickedThis");
        }
        SkillTreeManager stm = Object.FindObjectsOfType<SkillTreeManager>(true)[0];
        // The skills are the ones BuildSkillTree put in skillTreeList, in that order.
        foreach (SkillTreeSkill skill in stm.skillTreeList) Wire(skill.gameObject, stm, "clickedSkillButton", skill);
        CommanderMenu commander = Object.FindObjectsOfType<CommanderMenu>(true)[0];
        Wire(commander.gameObject, commander, "clickedThis");
        Wire(Object.FindObjectsOfType<IAPPanelGems>(true)[0].tjButton, Object.FindObjectsOfType<TapjoyManager>(true)[0], "clickedViewOfferwallButton");
        SelectedHeroMenu hero = Object.FindObjectsOfType<SelectedHeroMenu>(true)[0];
        // stanceButtonN passes N - 1, so "click SelectedHeroMenu.clickedStanceButton 0" presses
        // stanceButton1.
        for (int i = 1; i <= 4; i++) Wire((GameObject)typeof(SelectedHeroMenu).GetField("stanceButton" + i).GetValue(hero), hero, "clickedStanceButton", i - 1);
    }

    /// <summary>Fills the plain UI fields still empty: a child object with the component, blank art.</summary>
    static T Fill<T>(T c, bool listsOnly = false) where T : MonoBehaviour
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // NonSerialized fields are left alone, as are fields declared outside the game's
            // assembly.
            if (f.IsDefined(typeof(NonSerializedAttribute)) || f.DeclaringType.Assembly != Game) continue;
            object v = f.GetValue(c);
            Type t = f.FieldType;
            // Unity objects are tested with Unity's == null, so a destroyed object counts as
            // empty. Any value already set is kept.
            if (v is Object o ? o != null : v != null) continue;
            // A null List<> field gets an empty list even with listsOnly. That is how a builder
            // can call Fill(..., true) and then add entries, while FillAll later fills the
            // remaining fields and keeps the lists.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
            else if (!listsOnly) f.SetValue(c, Make(t, f.Name, c));
        }
        return c;
    }

    // A plain UI field's value: a child object of parent with the component, or blank art.
    static object Make(Type t, string name, object parent)
    {
        if (t == typeof(string)) return "";
        // GameObject fields become clickable objects, so WireButtons can wire the ones listed in
        // Buttons. Types not listed here give null and stay empty.
        if (t == typeof(GameObject)) return Obj(name, parent, typeof(Image), typeof(Button));
        if (t == typeof(Button)) return Obj(name, parent, typeof(Image), t).GetComponent(t);
        if (t == typeof(Text) || t == typeof(Image) || t == typeof(Slider) || t == typeof(InputField)) return Obj(name, parent, t).GetComponent(t);
        if (t == typeof(Sprite)) return Sprite.Create(name);
        if (t == typeof(AudioClip)) return AudioClip.Create(name, 1f);
        if (t == typeof(Font)) return new Font(name);
        return null;
    }

    /// <summary>Makes those fields of c as Fill would, on the panel they sit in; returns the first one's object.</summary>
    static GameObject Place(MonoBehaviour c, object parent, params string[] fields)
    {
        // Unlike Fill, fields are overwritten even when already set, and the objects are placed
        // under the given parent. The first field has to hold a GameObject or a Component, or the
        // final cast fails.
        object first = null;
        foreach (string name in fields)
        {
            FieldInfo f = c.GetType().GetField(name);
            f.SetValue(c, Make(f.FieldType, name, parent));
            first = first ?? f.GetValue(c);
        }
        // Place(hero, controls, "castButton1", ...) returns castButton1's object, which callers
        // nest further objects under.
        return first as GameObject ?? ((Component)first).gameObject;
    }

    // The selected entry's panel, under its cover while nothing is selected.
    static GameObject SelectedPanel(MonoBehaviour manager, string upgButton, string cover)
    {
        // The cover is placed on the manager, outside the panel, and registered over it. The
        // upgrade button under the panel then counts as hidden while the cover is active.
        GameObject panel = Obj("SelectedPanel", manager);
        Place(manager, panel, upgButton);
        covers[Place(manager, manager, cover)] = panel;
        return panel;
    }

    static void FillAll()
    {
        // An index loop is used because Fill, through Make and Obj, adds children to made during
        // the walk; those children are then reached and filled as well, where a foreach would
        // throw.
        for (int i = 0; i < made.Count; i++)
            foreach (MonoBehaviour mb in made[i].GetComponents<MonoBehaviour>()) Fill(mb);
    }

    // ---- IntroScene ----

    static void BuildIntro()
    {
        // Each build starts its own list of objects; Intro.Skip(1) skips IntroManager, which is
        // placed above.
        made = new List<GameObject>();
        IntroManager intro = Add<IntroManager>();
        intro.loadingText = Add<Text>(intro, "LoadingText");
        intro.progressBar = Add<Slider>(intro, "ProgressBar");
        foreach (Type t in Intro.Skip(1)) Obj(t.Name, null, t);
        FillAll();
    }

    // ---- GameScene data, worked out from the scripts ----

    // Techs 1-30: title | maxLevel | initialCost | costMult (TechCell: cost = initialCost * costMult^(level-1)) |
    // stat1 sign | stat1 % a level | stat1 text (its StatsTable row of 1-14, the flat extra of rows 0/4, what
    // the code does with it, else its own row 0/4 rate) | stat2 % a level of StatsTable row 0 (D: all heroes
    // DPS) or row 4 (H: all heroes HP), as Hero.getActDps/getActMaxHp count them.
    static readonly string[] Techs = {
        "Power Core|100|100|1.5|+|50|DPS|5D", "Life Core|100|100|1.5|+|50|max HP|5H",
        "Sharp Edges|50|100|1.5|+|10|critical hit damage|5D", "Bulwark|20|100|1.5|+|0.5|block chance|7D",
        "Whetstone|100|100|1.5|+|7|DPS|7D", "War Forge|100|100|1.5|+|10|DPS|10D",
        "Iron Skin|100|100|1.5|+|10|max HP|10H", "Lucky Coin|20|100|1.5|+|0.5|double gold chance|7D",
        "Treasure Map|25|100|1.5|+|1|chest drop chance|15H", "Meditation|25|100|1.5|+|1|mana regen|7D",
        "Swift Boots|25|100|1.5|+|1|movement speed|5H", "Focus Charm|25|100|1.5|-|1|skill 2 cooldown|7H",
        "Quick Hands|25|100|1.5|+|1|skill 1 cooldown reduction|7H", "Thick Hide|25|100|1.5|-|1|damage taken|7H",
        "Architect|50|100|1.5|+|5|blueprints|7D", "Gold Sense|50|100|1.5|+|25|gold drop|5H",
        "Deep Pockets|50|100|1.5|+|10|chest gold|5H", "Eagle Eye|20|100|1.5|+|0.5|critical hit chance|7H",
        "Battle Drills|100|100|1.5|+|5|DPS|5D", "Field Medic|100|100|1.5|+|7|max HP|7H",
        "Siege Works|100|100|1.5|+|10|DPS|10D", "Time Anchor|40|100|1.5|+|1|partial prestige wave|7D",
        "Tactics|100|100|1.5|+|7|DPS|7D", "Fortify|100|100|1.5|+|7|max HP|7H",
        "Greed|20|100|1.5|+|0.25|evil chest chance|10D", "Vitality|100|100|1.5|+|10|max HP|10H",
        "Mastery|10|500|2|+|1|to each DPS tech|5D", "Endurance|10|500|2|+|1|to each HP tech|5H",
        "Regeneration|100|100|1.5|+|10|max HP|10H", "Ascension|10|500|2|+|105|DPS/HP|10D",
    };

    // Badges 1-23: the per-level texts of BadgeManager.updateSelectedPanel.
    static readonly string[] Badges = {
        "+250% DPS/HP", "+2% scraps", "+50% blueprints", "+25% skillpoints", "+1 commander exp", "+25% commander bonus",
        "+250% gold drop", "+2% rarer equip chance", "-3% damage taken", "+2% block chance", "+2 equip power",
        "-3% tech upgrade cost", "+3% skill duration", "+1 kill exp", "+2% stack of pages chance", "+2% attack speed",
        "+2% movement speed", "+1 daily mission gems", "+1 max equip tier", "+10% weapon/shield boost",
        "-3% minigame required wave", "+10% minigame rewards", "+1 pages in stack of pages",
    };

    // Heroes 1-35, melee / range / mage in turn (hero12 and hero15 are the mages whose skill 2 is placed).
    static readonly string[] Heroes = ("Knight,Archer,Wizard,Paladin,Ranger,Sorcerer,Barbarian,Hunter,Cleric,Samurai,Gunner,Druid," +
        "Viking,Sniper,Pyromancer,Gladiator,Crossbowman,Necromancer,Templar,Scout,Shaman,Berserker,Slinger,Warlock,Guardian," +
        "Musketeer,Enchanter,Warlord,Bowmaster,Archmage,Champion,Deadeye,Oracle,Titan,Stormcaller").Split(',');

    static readonly string[] CommNames = { "Private", "Corporal", "Sergeant", "Lieutenant", "Captain", "Major", "Colonel", "General" };
    static readonly string[] Products = { "gems1", "gems2", "gems3", "gems4", "gems5" };

    // ---- GameScene ----

    static void BuildGame()
    {
        // The shared registries would otherwise still hold objects from an earlier build, and
        // Commands would find stale buttons and covers.
        made = new List<GameObject>();
        prefabs.Clear();
        wired.Clear();
        covers.Clear();
        screenCovers.Clear();
        Add<GameManager>();
        UIManager ui = Add<UIManager>();
        Add<AchievementManager>(); Add<AcademiaManager>();
        NotificationsMenu notifs = Add<NotificationsMenu>();
        // The mobile store is added here, ahead of BuildShop and the skins panel, because Buy
        // looks it up.
        Add<IAPManagerMobile>(); IAPManagerKong kong = Add<IAPManagerKong>(); Add<TapjoyManager>();
        Add<SoundManager>(null, null, typeof(AudioSource));
        MusicManager music = Add<MusicManager>(null, null, typeof(AudioSource));
        // Three clips, with listNames holding their names in the same order.
        music.listMusic = Enumerable.Range(1, 3).Select(i => AudioClip.Create("Song " + i, 120f)).ToList();
        music.listNames = music.listMusic.Select(c => c.name).ToList();

        // UI: maps, pools, icons, panels
        ui.blackbg = Hide(Obj("BlackBg", ui, typeof(Image), typeof(Button)));
        ui.commNotifIcon = Hide(Obj("CommNotifIcon", ui, typeof(Image)));
        ui.prestigeWhiteBg = Hide(Obj("PrestigeWhiteBg", ui, typeof(Image)));
        ui.heroMenuButton = Add<Button>(ui, "HeroMenuButton", typeof(Image));
        // Map 1 starts active; maps 2 to 8 start hidden.
        ui.listMaps = Enumerable.Range(1, 8).Select(i => i == 1 ? Obj("Map " + i, null) : Hide(Obj("Map " + i, null))).ToList();
        ui.commIcons = CommNames.Select(n => Sprite.Create(n)).ToList();
        ui.commIconNames = CommNames.ToList();
        ui.particlesParent = Obj("Particles", null);
        ui.particlesDustPoof = Prefab(Obj("DustPoof", null, typeof(ParticleSystem)));
        ui.commExpTextPrefab = Prefab(Obj("CommExpText", null, typeof(Text), typeof(CommanderExpText)));
        GameObject pools = Obj("Pools", null);
        ui.poolGoldText = Pool(pools, 15, "GoldText", typeof(Text), typeof(CoinDropText));
        ui.poolGoldDropParticles = Pool(pools, 10, "GoldParticles", typeof(ParticleSystem), typeof(ObjPoolParticles));
        ui.poolChestDropParticles = Pool(pools, 5, "ChestParticles", typeof(ParticleSystem), typeof(ObjPoolParticles));
        ui.poolCoinDrops = Pool(pools, 30, "CoinDrop", typeof(CoinDrop));
        ui.poolGoldChests = Pool(pools, 10, "GoldChest", typeof(GoldChest));
        ui.poolEnemyHealthBars = Pool(pools, 12, "EnemyHealthBar", typeof(Slider), typeof(EnemyHealthBar));
        foreach (GameObject drop in ui.poolCoinDrops.Concat(ui.poolGoldChests))
            Obj("Sprite", Obj("Anim", drop.transform, typeof(Animator)).transform, typeof(SpriteRenderer));

        notifs.notifPrefab = Prefab(Obj("Notification", null, typeof(Image), typeof(Notification)));

        BuildHeroes();
        BuildEnemies();
        // Updated before the mini-games, which clear the selection as they start.
        SelectedHeroMenu hero = Add<SelectedHeroMenu>();
        // The dead cover lies over the casts, autocasts and stances.
        GameObject controls = Obj("Controls", hero);
        // deadCover sits on the hero menu and is registered as covering the controls, so casts and
        // stances count as hidden while it is active.
        covers[Place(hero, hero, "deadCover")] = controls;
        Place(hero, controls, "castButton1", "cantCastButton1", "castButton2", "cantCastButton2", "stanceButton1", "stanceButton2", "stanceButton3", "stanceButton4");
        // Each autocast button is wired to its own handler, and its check image is placed on it.
        for (int i = 1; i <= 2; i++) Place(hero, NewButton(controls, "AutocastButton" + i, hero, "clickedAutocastButton" + i), "autocastCheckImage" + i);
        ui.selectedHeroMenu = Hide(hero);

        TheUnderground under = Add<TheUnderground>();
        under.mapHell = Hide(Obj("Map Hell", null));
        PirateRaid raid = Add<PirateRaid>();
        raid.mapDocks = Hide(Obj("Map Docks", null));
        Add<Floor>(null, null, typeof(BoxCollider2D));
        Add<SelectedHeroCircle>(null, null, typeof(SpriteRenderer));
        Add<CommanderMenu>(null, null, typeof(Image), typeof(Button));
        EnemyOverviewMenu overview = Add<EnemyOverviewMenu>();
        Place(overview, NewButton(overview, "FarmButton", overview, "clickedFarmButton"), "farmCheck");

        // Popups start hidden, behind UIManager.blackbg.
        CommUpdateMenu comm = Add<CommUpdateMenu>();
        NewButton(comm, "ExitButton", comm, "clickedExitButton");
        ui.updateCommPanel = Hide(comm);
        HeroSkinsPanel skins = Add<HeroSkinsPanel>();
        // On the web build the web store's epic skins button lies over the app store's.
        covers[Hide(Place(skins, skins, "epicButtonKong"))] = Place(skins, skins, "epicButton");
        Buy(skins.epicButton, "epicskins");
        // The same product id is wired through both stores; the keys differ by their component.
        Wire(skins.epicButtonKong, kong, "clickedBuyItemButton", "epicskins");
        NewButton(skins, "ExitButton", skins, "clickedExitButton");
        ui.heroSkinsPanel = Hide(skins);
        CloudSavePanel cloud = Add<CloudSavePanel>();
        cloud.blackBg = Hide(Obj("blackBg", cloud, typeof(Image)));
        // invalidAccPanel is itself a button, wired by WireButtons to closeInvalidCloudLogin.
        cloud.invalidAccPanel = Hide(Obj("invalidAccPanel", cloud, typeof(Image), typeof(Button)));
        // The not-connected page lies over the forms; the logged-in page shows once OnEnable finds an account.
        GameObject forms = Obj("Forms", cloud);
        Place(cloud, forms, "createUserInput", "createPassInput", "createAccButton", "loadUserInput", "loadPassInput", "loadAccButton");
        covers[Place(cloud, cloud, "notConnectedPanel")] = forms;
        Hide(Place(cloud, cloud, "loggedInPanel"));
        PrestigePanel prestige = Add<PrestigePanel>();
        NewButton(prestige, "PartialButton", prestige, "clickedPartialButton");
        NewButton(prestige, "FullButton", prestige, "clickedFullButton");
        // The early button uses the same handler as the full one, so that key lists two buttons
        // and Click presses whichever is shown.
        prestige.earlyPrestigeButton = NewButton(prestige, "EarlyPrestigeButton", prestige, "clickedFullButton");
        // The opener shows the black background and the panel together, which makes BlackBg's
        // screen cover apply.
        Opener(ui, "PrestigeButton", ui.blackbg, prestige.gameObject);
        // Opened from the selected-hero panel, and hidden with it.
        CombatStylePanel style = Add<CombatStylePanel>(hero);
        for (int i = 1; i <= 4; i++) Place(style, NewButton(style, "Style " + i, style, "clickedButton", i - 1), "check" + i);
        Opener(controls, "CombatStyleButton", ui.blackbg, style.gameObject);
        // cloud, prestige and style are hidden as they are added; popupPanels also feeds BlackBg's
        // screen cover below.
        ui.popupPanels = new List<GameObject> { ui.updateCommPanel, ui.heroSkinsPanel, Hide(cloud), Hide(prestige), Hide(style) };
        // The Play, Refresh and can't-play buttons and the refresh text sit in the pregame panel.
        foreach (MonoBehaviour game in new MonoBehaviour[] { under, raid })
        {
            // For each mini-game the pregame panel starts hidden; the text fields are nested
            // inside the button or object that shows them.
            GameObject pregame = Hide(Place(game, game, "pregamePanel"));
            Place(game, pregame, "commIcon", "playButton", "replayButton");
            Place(game, Place(game, pregame, "cantPlayButton"), "cantPlayText");
            Place(game, Place(game, pregame, "replayTextGo"), "replayText");
            Place(game, Place(game, game, "uiButton"), "uiButtonTimer");
            ui.popupPanels.Add(pregame);
            ui.popupPanels.Add(Hide(Place(game, game, "endgamePanel")));
        }

        // Header tabs: the parent's first half are the tab buttons, the second half their pages.
        GameObject header = Obj("HeaderMenu", null);
        string[] tabs = { "Techs", "Badges", "Skills", "Stats", "Shop", "Settings" };
        foreach (string tab in tabs) Obj("Tab " + tab, header, typeof(Image), typeof(Button), typeof(ButtonHeaderMenu));
        // The six tabs are created before the six pages, so the parent's children run tabs then
        // pages in matching order. Only the first page starts active.
        Transform[] pages = tabs.Select((tab, i) => (i == 0 ? Obj("Page " + tab, header) : Hide(Obj("Page " + tab, header))).transform).ToArray();
        BuildTechs(pages[0], ui);
        BuildBadges(pages[1], ui);
        BuildSkillTree(pages[2]);
        // A lists-only fill creates listStatsCells before the rows are added. The result is 15
        // rows of 9 Text columns, which Show prints per active row.
        StatsTable stats = Fill(Add<StatsTable>(pages[3]), true);
        for (int r = 0; r < 15; r++)
        {
            GameObject row = Obj("Row " + r, stats);
            for (int col = 0; col < 9; col++) Obj("Col " + col, row.transform, typeof(Text));
            stats.listStatsCells.Add(row);
        }
        Add<MinigamesTable>(pages[3]); Add<ArtifactsTable>(pages[3]);
        BuildShop(pages[4], kong);
        SettingsManager settings = Add<SettingsManager>(pages[5]);
        foreach (string[] p in Toggles.Select(t => t.Split('>')))
        {
            GameObject toggle = NewButton(settings, p[0], settings, p[0]);
            if (p.Length > 1) Place(settings, toggle, p[1]);
            // "clickedRareSkins>rareSkinsCheck>rareSkinsButton" makes a toggle wired to that
            // handler, puts the check on it, and places rareSkinsButton as a cover over it.
            if (p.Length > 2) covers[Place(settings, settings, p[2])] = toggle;
        }
        InitSettingsPanel init = Add<InitSettingsPanel>(pages[5]);
        init.cloudSaveButton = Opener(init, "cloudSaveButton", ui.blackbg, cloud.gameObject).GetComponent<Button>();
        // The image is the opener button's own Image.
        init.cloudSaveImage = init.cloudSaveButton.GetComponent<Image>();

        // Over the whole screen: the black background (under the popups), the skins panel, the white fade.
        screenCovers[ui.blackbg] = ui.popupPanels.Append(ui.blackbg).ToList();
        screenCovers[ui.heroSkinsPanel] = new List<GameObject> { ui.heroSkinsPanel };
        screenCovers[ui.prestigeWhiteBg] = new List<GameObject>();

        // Every other script of the game on its own object.
        HashSet<Type> present = new HashSet<Type>(made.SelectMany(g => g.GetComponents<MonoBehaviour>()).Select(c => c.GetType()).Concat(Intro));
        // Abstract scripts are skipped. Every other script gets an object before FillAll, and
        // WireButtons has to come last because it reads the filled fields.
        foreach (Type t in Game.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !present.Contains(t)))
            Obj(t.Name, null, t);
        FillAll();
        WireButtons();
    }

    static List<GameObject> Pool(GameObject parent, int n, string name, params Type[] types)
    {
        // n hidden objects, all with the same name.
        return Enumerable.Range(0, n).Select(i => Hide(Obj(name, parent.transform, types))).ToList();
    }

    static void BuildHeroes()
    {
        // A lists-only fill, so the skin and hero lists exist before the loop adds to them.
        HeroManager hm = Fill(Add<HeroManager>(), true);
        // One prefab of each kind is shared by every hero.
        GameObject projectile = Prefab(Obj("Projectile", null, typeof(SpriteRenderer), typeof(Projectile)));
        GameObject effect = Prefab(Obj("SkillEffect", null, typeof(ParticleSystem), typeof(SkillParticlesFollow)));
        SkillFireCoat fireCoat = Prefab(Obj("FireCoat", null, typeof(ParticleSystem), typeof(SkillFireCoat))).GetComponent<SkillFireCoat>();
        SkillToxicFumes fumes = Prefab(Obj("ToxicFumes", null, typeof(ParticleSystem), typeof(SkillToxicFumes))).GetComponent<SkillToxicFumes>();
        GameObject bars = Obj("HeroBars", null);
        for (int i = 0; i < Heroes.Length; i++)
        {
            Hero h = Add<Hero>(null, Heroes[i], typeof(BoxCollider2D));
            h.heroName = Heroes[i];
            // Types cycle 0, 1, 2 (melee, range, mage); tier counts from 1.
            h.heroType = i % 3;
            h.tier = i + 1;
            // baseDps grows by half each tier: hero 1 gets 20, hero 2 gets 30, hero 3 gets 45.
            h.baseDps = Math.Round(20 * Math.Pow(1.5, i));
            // Five positions repeat, so hero 6 stands where hero 1 does.
            h.transform.position = new Vector3(new[] { 0, -1.5f, 1.5f, -1.5f, 1.5f }[i % 5], new[] { 3.5f, 5, 5, 2, 2 }[i % 5], 0);
            h.healthBar = Hide(Obj(h.heroName + " HP", bars, typeof(Slider), typeof(HeroHealthBar))).GetComponent<HeroHealthBar>();
            h.manaBar = Hide(Obj(h.heroName + " Mana", bars, typeof(Slider), typeof(HeroManaBar))).GetComponent<HeroManaBar>();
            h.healthBar.thisHero = h.manaBar.thisHero = h;
            h.projectilePrefab = projectile;
            h.skillEffectPrefab = effect;
            h.fireCoatPrefab = fireCoat;
            h.toxicFumesPrefab = fumes;
            // Only the normal skin starts active.
            hm.skinList1.Add(Obj("Skin Normal", h, typeof(SpriteRenderer), typeof(Animator)));
            hm.skinList2.Add(Hide(Obj("Skin Rare", h, typeof(SpriteRenderer), typeof(Animator))));
            hm.skinList3.Add(Hide(Obj("Skin Epic", h, typeof(SpriteRenderer), typeof(Animator))));
            hm.heroList.Add(h);
            // Sets the fields hero1 to hero35 by name, so hero1 is the Knight.
            typeof(HeroManager).GetField("hero" + (i + 1)).SetValue(hm, h);
        }
    }

    static Enemy EnemyPrefab(string name, int type)
    {
        Enemy e = Add<Enemy>(null, name);
        e.type = type;
        // The sprite is assigned before Prefab fills the object, so Fill keeps it.
        e.spriteRender0 = Add<SpriteRenderer>(e, "Sprite");
        Prefab(e.gameObject);
        return e;
    }

    static void BuildEnemies()
    {
        EnemyManager em = Add<EnemyManager>();
        em.enemyParent = Obj("Enemies", null);
        foreach (string kind in new[] { "orc", "bandit", "crystal", "cyclops", "eskimo", "mayan", "zombie" })
            typeof(EnemyManager).GetField(kind + "SpawnList").SetValue(em, new List<Enemy> { EnemyPrefab(kind + " A", 0), EnemyPrefab(kind + " B", 1) });
        em.orcBossList = new List<Enemy> { EnemyPrefab("orc boss A", 0), EnemyPrefab("orc boss B", 1) };
        em.evilChest = EnemyPrefab("evil chest", 0);
        em.hellBossMelee = EnemyPrefab("hell boss melee", 0);
        em.hellBossRange = EnemyPrefab("hell boss range", 1);
        em.hellBossMage = EnemyPrefab("hell boss mage", 2);
        em.pirateList = new List<Enemy> { EnemyPrefab("pirate A", 0), EnemyPrefab("pirate B", 1) };
    }

    static void BuildTechs(Transform page, UIManager ui)
    {
        // A lists-only fill, so listTechCells and listTechSprites exist before the cells are
        // added.
        TechManager tm = Fill(Add<TechManager>(page), true);
        tm.tableContent = Obj("TableContent", tm);
        tm.newTechPanel = Hide(Obj("NewTechPanel", tm, typeof(Image)));
        // The sell button sits inside the selected panel, with its cost text placed on it.
        Place(tm, NewButton(SelectedPanel(tm, "selUpgButton", "notSelectedText"), "SellButton", tm, "clickedSellButton"), "selSellButtonCost");
        ui.popupPanels.Add(tm.newTechPanel);
        for (int i = 0; i < Techs.Length; i++)
        {
            string[] d = Techs[i].Split('|');
            // Each cell is a Button object; WireButtons later wires it and its upgrade button.
            TechCell c = Add<TechCell>(tm.tableContent, "Tech " + (i + 1), typeof(Image), typeof(Button));
            c.techId = i + 1;
            c.maxLevel = int.Parse(d[1]);
            c.initialCost = double.Parse(d[2], System.Globalization.CultureInfo.InvariantCulture);
            // With the first tech's 100 and 1.5, level 3 costs 100 * 1.5^2 = 225.
            c.costMult = float.Parse(d[3], System.Globalization.CultureInfo.InvariantCulture);
            c.stat1PlusMinus = d[4];
            c.stat1Amt = float.Parse(d[5], System.Globalization.CultureInfo.InvariantCulture);
            c.stat1Desc = d[6];
            // "5D" gives stat2Amt 5 and "all heroes DPS"; "7H" gives 7 and "all heroes HP".
            c.stat2Amt = int.Parse(d[7].TrimEnd('D', 'H'));
            c.stat2Desc = d[7].EndsWith("D") ? "all heroes DPS" : "all heroes HP";
            c.titleText = Add<Text>(c, "titleText");
            c.titleText.text = d[0];
            tm.listTechCells.Add(c.gameObject);
            tm.listTechSprites.Add(Sprite.Create(d[0]));
        }
    }

    static void BuildBadges(Transform page, UIManager ui)
    {
        BadgeManager bm = Fill(Add<BadgeManager>(page), true);
        bm.tableContent = Obj("TableContent", bm);
        bm.newTechPanel = Hide(Obj("NewBadgePanel", bm, typeof(Image)));
        Place(bm, NewButton(SelectedPanel(bm, "selUpgButton", "notSelectedText"), "SellButton", bm, "clickedSellBadgeButton"), "selSellButtonCost");
        ui.popupPanels.Add(bm.newTechPanel);
        for (int i = 0; i < Badges.Length; i++)
        {
            BadgeCell c = Add<BadgeCell>(bm.tableContent, "Badge " + (i + 1), typeof(Image), typeof(Button));
            c.badgeId = i + 1;
            // The title is the text after the first space, capitalised: "+2% scraps" becomes
            // "Scraps". Every entry needs text after its first space.
            string what = Badges[i].Substring(Badges[i].IndexOf(' ') + 1);
            c.titleText = Add<Text>(c, "titleText");
            c.titleText.text = char.ToUpper(what[0]) + what.Substring(1);
            c.descText = Add<Text>(c, "descText");
            c.descText.text = Badges[i] + " per level";
            c.icon = Add<Image>(c, "icon");
            c.icon.sprite = Sprite.Create(c.titleText.text);
            bm.listTechCells.Add(c.gameObject);
        }
    }

    // The 22 skills in SkillTreeManager.Start's order: ALL 0-6, MELEE 7-11, RANGE 12-16, MAGE 17-21.
    // The first of each group is a root (previousSkill = itself), the others follow the one before.
    static void BuildSkillTree(Transform page)
    {
        // Lists first, so skillTreeList can be filled in the loop below.
        SkillTreeManager stm = Fill(Add<SkillTreeManager>(page), true);
        stm.selectedBg = Hide(Obj("SelectedBg", stm, typeof(Image)));
        SelectedPanel(stm, "upgButton", "noneSelPanel");
        for (int i = 0; i < 22; i++)
        {
            SkillTreeSkill s = Add<SkillTreeSkill>(stm, "Skill " + i, typeof(Image), typeof(Button));
            Add<Image>(s, "Icon").sprite = Sprite.Create("Skill " + i);
            Add<Text>(Obj("LevelPanel", s, typeof(Image)).transform, "Level");
            // Skills 0, 7, 12 and 17 are roots that point to themselves; skill 8 follows skill 7.
            // The previous skill is always already in the list, because the list is built in
            // order.
            s.previousSkill = i == 0 || i == 7 || i == 12 || i == 17 ? s : stm.skillTreeList[i - 1];
            stm.skillTreeList.Add(s);
        }
    }

    // The shop's premium and gem-pack buttons buy through the app store, the web view's through the web store.
    static void BuildShop(Transform page, IAPManagerKong kong)
    {
        IAPPanelPremiums prem = Add<IAPPanelPremiums>(page);
        prem.mobileView = Obj("mobileView", prem);
        prem.kongView = Obj("kongView", prem);
        // The web-store buttons are wired to the IAPManagerKong handlers.
        prem.gameSpeedKong = NewButton(prem.kongView, "gameSpeedKong", kong, "buy2xGameSpeed");
        prem.emeraldsKong = NewButton(prem.kongView, "emeraldsKong", kong, "clickedBuyItemButton", "3xemeralds");
        NewButton(prem, "previewButton", prem, "clickedPreviewButton");
        string[] buttons = { "speed2xButton", "emeralds3xButton", "skipAdsButton", "x2AdsRewardButton" };
        string[] ids = { "idlehd.2xspeed", "3xemeralds", "skipads", "2xadrewards" };
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject b = Obj(buttons[i], prem.mobileView, typeof(Image), typeof(Button));
            // The field is set by name, so "click IAPPanelPremiums.speed2xButton" finds the
            // button.
            typeof(IAPPanelPremiums).GetField(buttons[i]).SetValue(prem, b);
            Buy(b, ids[i]);
        }
        IAPPanelGems gems = Add<IAPPanelGems>(page);
        // The phone view holds the offer-wall button, the prices and the Friday sale labels.
        GameObject phone = Place(gems, gems, "mobileView");
        Place(gems, Place(gems, phone, "tjButton"), "tjButtonText");
        Place(gems, phone, "desc1", "desc2", "desc3", "desc4", "desc5", "sale1", "sale2", "sale3", "sale4", "sale5");
        // The fields placed above are kept, and the rest are filled on the panel itself.
        Fill(gems);
        foreach (string id in Products)
            Buy(Obj("Gem Pack " + id, gems.mobileView, typeof(Image), typeof(Button)), id);
        // Their button fields are created by FillAll and wired by WireButtons.
        Add<IAPPanelBoosts>(page); Add<IAPPanelResources>(page);
    }
}
