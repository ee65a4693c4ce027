/*
 * Creates every object of the playable scene in code and assigns the references that the game's
 * components read. It makes the off-scene prefabs first through Host.Prefab, then the controllers,
 * world, player, pickups, spawn points, UI panels and mission objects, and then the item and
 * recipe tables held by ItemsSetup. Build runs once from Program.Main and again whenever
 * Commands.LoadPendingLevel clears the scene for a "game" load, and each time it makes every
 * object anew. Order matters where one object reads another, such as PMapa before MapPiece. The
 * closing frame runs while the inventory and box panels are still active. The helpers each make
 * one kind of object with its parts and defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The game scene, built in code as Unity would load it: the objects the scripts find by name or
/// type, the public fields an inspector would wire, the prefabs and the item and recipe table.
/// Blank art: empty sprites, materials and meshes.
/// </summary>
public static class Scene
{
    public static void Build()
    {
        // Every object from here to EndScene, prefabs included, is made inside this begin/end
        // pair.
        Host.BeginScene();

        // ---- Prefabs (outside the scene) ----
        GameObject itemPrefab = InventoryItemPrefab();
        GameObject recipePrefab = RecipeItemPrefab();
        GameObject ingredientPrefab = IngredientItemPrefab();
        // Wolf, deer and boss stay in locals for SpawnRandom and mission.Boss; fish and bird are
        // reachable only through Host.Resources under their "Bots/..." keys.
        GameObject wolf = Bot("BotWolf", BotType.Animal, BotAggressiveness.Aggressive);
        GameObject deer = Bot("BotDeer", BotType.Animal, BotAggressiveness.Weak);
        GameObject boss = Bot("BotBoss", BotType.Animal, BotAggressiveness.Aggressive);
        Host.Resources["Bots/BotFish"] = Bot("BotFish", BotType.Fish, BotAggressiveness.Calm);
        Host.Resources["Bots/BotBird"] = Bot("BotBird", BotType.Bird, BotAggressiveness.Weak);
        // This prefab is handed to ChangeObjectToPrefab on Forest.
        GameObject treePrefab = Host.Prefab("Tree");
        treePrefab.AddComponent<Tree>();

        // ---- Game logic objects ----
        GameObject gcGo = Make("GameController");
        GameController gc = gcGo.AddComponent<GameController>();
        // Fetched, not added: it must already be on gcGo once GameController is added, otherwise
        // pd is null and the next line throws.
        PlayerData pd = gcGo.GetComponent<PlayerData>();
        pd.fulnessPerSecond = 0.5f;
        pd.waterPerSecond = 0.7f;
        pd.healthLossPerSecond = 2f;
        pd.WarmResistance = 50;
        pd.InventoryMaxSize = 12;
        gc.sndEat = Make("SndEat", gcGo).AddComponent<AudioSource>();
        gc.sndFry = Make("SndFry", gcGo).AddComponent<AudioSource>();
        gc.canCook = true;
        gc.scoresToNewLife = 100;
        gc.botMax = 10;

        DayNightSurvival daynight = Make("DayNightSurvival").AddComponent<DayNightSurvival>();
        daynight.dayLength = 600;
        Make("GBNFlurry").AddComponent<GBNFlurry>();
        Make("FlurryAdapter").AddComponent<FlurryAdapter>();
        ItemsSetup items = Make("ItemsSetup").AddComponent<ItemsSetup>();
        MissionCheck mission = Make("MissionCheck").AddComponent<MissionCheck>();
        gc.buildsaver = Make("BuildSaver").AddComponent<BuildSaver>();
        Make("sndDie").AddComponent<AudioSource>();

        // ---- World ----
        Box(Make("Ground", null, 0, -0.5f, 0), new Vector3(1000, 1, 1000), false);
        GameObject water = Make("WaterProDaytime", null, 150, 0, 0);
        GameObject waterZone = Make("WATER", water);
        waterZone.layer = LayerMask.NameToLayer("Water");
        // The trigger is 20 high and centred 10 below its object, so around WaterProDaytime at x
        // 150 it spans y -20 to 0, x 100 to 200 and z -50 to 50.
        Box(waterZone, new Vector3(100, 20, 100), true).center = new Vector3(0, -10, 0);

        // ---- Player ----
        GameObject player = Make("FPSController", null, 0, 1, 0);
        player.tag = "Player";
        CharacterController cc = player.AddComponent<CharacterController>();
        cc.height = 2.2f;   // feet a little below the ground's top, so the shore's water reaches them
        // The body is kinematic; movement goes through the CharacterController, which
        // Commands.Move uses so that solids stop the player.
        player.AddComponent<Rigidbody>().isKinematic = true;
        PlayerController pc = player.AddComponent<PlayerController>();
        WeaponController wc = player.AddComponent<WeaponController>();
        FirstPersonController fps = player.AddComponent<FirstPersonController>();
        player.AddComponent<AudioSource>();   // the steps, which the boat mutes
        pc.getHitSound = Make("SndHit", player).AddComponent<AudioSource>();
        pc.fps = fps;
        pc.weight = 1;
        // Seven entries, one for each of these item types, holding only their type.
        wc.weapons = new[] {
            NewWeapon(ItemType.Fists), NewWeapon(ItemType.Axe), NewWeapon(ItemType.Bow), NewWeapon(ItemType.Knife),
            NewWeapon(ItemType.Club), NewWeapon(ItemType.Sword), NewWeapon(ItemType.PickAxe) };
        // The camera sits 0.8 above the player's origin, at world y 1.8 at the start.
        GameObject cam = Make("MainCamera", player, 0, 0.8f, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        UnderwaterCamera uw = cam.AddComponent<UnderwaterCamera>();
        // UnderwaterCamera receives the water's transform, not its WATER trigger child.
        uw.waterTrf = water.transform;
        uw.rainPtcl = Make("RainParticles", cam);
        uw.rainSnd = Make("RainSound", cam);
        uw.rainSnd.AddComponent<AudioSource>();
        // The underwater sound starts inactive, while the rain objects start active.
        uw.underWaterSnd = Make("UnderWaterSound", cam, active: false);
        uw.underWaterSnd.AddComponent<AudioSource>();
        uw.fogColorUnder = new Color(0, 0.3f, 0.4f);
        uw.fogColorOver = Color.gray;
        GameObject creatorTarget = Make("CreatorTarget", player, 0, -1, 3);   // on the ground, 3 ahead

        GameObject creatorGo = Make("Creator");
        // Creator gets the player and CreatorTarget transforms, two new materials On and Of, a
        // mesh, a 1 x 1 x 1 trigger box and a kinematic body.
        Creator creator = creatorGo.AddComponent<Creator>();
        creator.plrtr = player.transform;
        creator.target = creatorTarget.transform;
        creator.On = new Material();
        creator.Of = new Material();
        creatorGo.AddComponent<MeshFilter>().mesh = new Mesh();
        creatorGo.AddComponent<MeshRenderer>();
        Box(creatorGo, Vector3.one, true);
        creatorGo.AddComponent<Rigidbody>().isKinematic = true;

        // ---- Pickups and zones, 20 units apart, away from the start ----
        Pickup("Wood", ItemType.Wood, 5, 0);
        Pickup("Stone", ItemType.Stone, 5, -20);
        Pickup("Meat", ItemType.Meat, 5, -40);
        Pickup("Fish", ItemType.Fish, 5, -60);
        LootItem money = Pickup("MoneyTreasure", ItemType.Fists, 5, -80);
        money.IsMoneyTresure = true;
        money.money = 100;
        Pickup("Rope", ItemType.Rope, 5, -100);
        Pickup("Jacket", ItemType.YBody, 5, -120);
        Pickup("Gloves", ItemType.YHands, 5, -140);
        // The crate keeps its object after looting, holds at most 5 and has own false, unlike the
        // built BBox, which has own true.
        LootItem crate = Pickup("Crate", ItemType.Fists, 25, 0);
        crate.doDestroyObject = false;
        crate.MaxSize = 5;
        crate.own = false;
        // The spring has IsWater set and isFinite false, with lootsCount 3, refreshingPeriod 5 and
        // slowRepeatRate 1.
        LootItem spring = Pickup("WaterSource", ItemType.Bottle, 25, -20);
        spring.IsWater = true;
        spring.isFinite = false;
        spring.lootsCount = 3;
        spring.refreshingPeriod = 5;
        spring.slowRepeatRate = 1;
        GameObject spawner = Make("Spawner", null, 25, 1, -40);
        SpawnItems si = spawner.AddComponent<SpawnItems>();
        // With a parent, Pickup uses local y 0, so the spawned stone sits at the spawner's own
        // position, world (25,1,-40), and is handed to SpawnItems as itemGO.
        si.itemGO = Pickup("SpawnedStone", ItemType.Stone, 0, 0, spawner).gameObject;
        si.respawnTimerBase = 10;
        si.randomModifier = 2;
        // A 10 x 4 x 10 trigger with a mesh, whose ChangeTemperRegTrigger gets fTemperReg 0.
        GameObject cold = Make("ColdZone", null, 25, 1, -60);
        cold.AddComponent<MeshFilter>().mesh = new Mesh();
        cold.AddComponent<MeshRenderer>();
        Box(cold, new Vector3(10, 4, 10), true);
        cold.AddComponent<ChangeTemperRegTrigger>().fTemperReg = 0;
        GameObject table = Make("WeaponTableArea", null, 25, 1, -80);
        Box(table, new Vector3(4, 4, 4), true);
        // Of the recipes at the end, only Bow is on the WeaponTable list.
        table.AddComponent<CraftArea>().recList = RecipeList.WeaponTable;

        // ---- Animals ----
        SpawnPoint("SpawnRandom", BotType.Random, 0, 0, 100).BotSpawns = new[] { wolf, deer };
        SpawnPoint("SpawnFish", BotType.Animal, 110, -5, 0);   // below the water: it spawns fish
        SpawnPoint("SpawnBird", BotType.Bird, -100, 0, 0);

        // ---- Forest ----
        GameObject forest = Make("Forest", null, -30, 0, -30);
        // Three trees at local x 0, 5 and 10, so world x -30, -25 and -20 at z -30, each with its
        // own Tree component.
        for (int i = 0; i < 3; i++)
            Make("Tree", forest, i * 5, 0, 0).AddComponent<Tree>();
        forest.AddComponent<ChangeObjectToPrefab>().prefab = treePrefab;

        // ---- UI ----
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();

        // Game is the playing panel; the wiring section also hands it to gc as ScreenGameGUI and
        // plaingpanel, and to wc as playingPanel.
        GameObject game = Make("Game", canvas);
        Label("Scores", game).gameObject.AddComponent<ScoresText>();
        // BtnLoot and BtnSleep start inactive; the other buttons start active.
        gc.btnLoot = Make("BtnLoot", game, active: false);
        gc.btnLoot.AddComponent<Button>();
        gc.btnCreator = Make("BtnCreate", game);
        gc.btnCreator.AddComponent<Button>();
        gc.Slider = Make("Slider", game);
        gc.Slider.AddComponent<Slider>();
        GameObject btnBoat = Make("BtnBoat", game);
        btnBoat.AddComponent<Image>();
        btnBoat.AddComponent<BoatBtn>();
        gc.btnSleep = Make("BtnSleep", game, active: false);
        gc.btnSleep.AddComponent<Button>();
        Make("BtnFire", game).AddComponent<Button>();
        GameObject hot = Make("HotPanel", game);
        // The hot panel, backpack, crate panel and backpack box all get the same InventoryItem
        // prefab and a GridLayoutGroup.
        hot.AddComponent<InventoryHotPanel>().itemPrefab = itemPrefab;
        hot.AddComponent<GridLayoutGroup>();
        // Each bar starts at 100 of 100, so the screen command prints "100/100" until the game
        // changes it.
        pd.healthBar = Bar("HealthBar", game);
        pd.energyBar = Bar("EnergyBar", game);
        pd.fulnessBar = Bar("FoodBar", game);
        pd.waterBar = Bar("WaterBar", game);
        pd.warmBar = Bar("WarmBar", game);
        gc.joy = Make("Joystick", game);
        gc.joy.AddComponent<Canvas>();
        // The knob image goes to gc as joystickImage; JoyBack is not referenced.
        Img("JoyBack", gc.joy);
        gc.joystickImage = Img("JoyKnob", gc.joy);
        Text journalText = Label("Journal", game);
        LootJournal journal = journalText.gameObject.AddComponent<LootJournal>();
        journal.text = journalText;
        journal.showTime = 4;
        gc.lootJournal = journal;
        GameObject map = Make("Map", game, active: false);
        // The map parts are stored in order; MapPiece reads entry part - 1, so this array must be
        // set before the mission section calls it.
        gc.PMapa = new[] { Img("MapPart1", map).gameObject, Img("MapPart2", map).gameObject };
        GameObject marker = Make("Marker", map);
        marker.AddComponent<RectTransform>();
        marker.AddComponent<MapaPosition>();
        mission.missionText = Label("MissionText", game, "Find the parts of the map");
        mission.currentLvl = Label("Level", game);
        gc.CookButton = Make("CookButton", game);
        gc.CookButton.AddComponent<Button>();
        gc.savebar = Bar("SaveBar", game);
        gc.savebar.gameObject.SetActive(false);   // shown by a save
        gc.save = Label("SaveText", game, "Saved");
        gc.save.enabled = false;   // shown by a save
        gc.textSleeping = Label("Sleeping", game, "Sleeping...").gameObject;
        gc.textSleeping.SetActive(false);
        gc.faderBlack1 = Img("Fader1", game);
        gc.faderBlack2 = Img("Fader2", game);
        gc.healthBarForResources = Make("ResourcesBar", game).AddComponent<HealthBarResources>();
        GameObject scroll = Make("Scroll", game);
        scroll.AddComponent<Scrollbar>();
        scroll.AddComponent<LateUpdateScale>();
        GameObject pinned = Make("Pinned", game);
        pinned.AddComponent<RectTransform>();
        pinned.AddComponent<CreateOnAwake>();

        // The inventory panel sits beside Game under Canvas and is hidden after the first frame;
        // its Head, Body, Lags, Hands and Steps images go to gc as ArmoryItemSprite slots.
        GameObject inventory = Make("Inventory", canvas);
        GameObject backpack = Make("Backpack", inventory);
        backpack.AddComponent<InventoryBackpack>().itemPrefab = itemPrefab;
        backpack.AddComponent<GridLayoutGroup>();
        Make("Equipped", inventory).AddComponent<InventoryEquipped>();
        gc.Head = Armour("Head", Slot.head, inventory);
        gc.Body = Armour("Body", Slot.body, inventory);
        gc.Lags = Armour("Lags", Slot.lags, inventory);
        gc.Hands = Armour("Hands", Slot.hand, inventory);
        gc.Steps = Armour("Steps", Slot.steps, inventory);
        GameObject recipes = Make("Recipes", inventory);
        RecipesWindow rw = recipes.AddComponent<RecipesWindow>();
        rw.recipeItemPrefab = recipePrefab;
        // The grids are plain child objects; RecipesWindow and RecipeDetails receive their
        // transforms.
        rw.recipesGridTrf = Make("RecipesGrid", recipes).transform;
        rw.pdata = pd;
        GameObject details = Make("RecipeDetails", inventory);
        RecipeDetails rd = details.AddComponent<RecipeDetails>();
        rd.ingredientPrefab = ingredientPrefab;
        rd.ingredientsGrid = Make("IngredientsGrid", details).transform;
        rd.resultText = Label("Result", details);
        Make("BtnCraft", details).AddComponent<Button>();

        // Outside "Game", so its buttons follow the inventory while the playing screen is hidden
        GameObject urls = Make("Urls", canvas);
        ShowHideUrls shu = urls.AddComponent<ShowHideUrls>();
        shu.menu = new[] { inventory };
        shu.btn1 = Make("Url1", urls);
        shu.btn2 = Make("Url2", urls);

        GameObject boxPanel = Make("BoxPanel", canvas);
        // Two objects are named Crate, this panel and the pickup at (25,1,0); the path
        // BoxPanel/Crate always reaches the panel, while a bare Crate looks at active objects
        // first.
        GameObject cratePanel = Make("Crate", boxPanel);
        cratePanel.AddComponent<Box_pack>().itemPrefab = itemPrefab;
        cratePanel.AddComponent<GridLayoutGroup>();
        GameObject backpackBox = Make("BackpackBox", boxPanel);
        backpackBox.AddComponent<InventoryBackpackBox>().itemPrefab = itemPrefab;
        backpackBox.AddComponent<GridLayoutGroup>();

        // Intro, Tutor, ScreenLose, ScreenWin and the shop Mag all start inactive.
        gc.intro = Make("Intro", canvas, active: false);
        gc.tutor = Make("Tutor", canvas, active: false);
        gc.ScreenLose = Make("ScreenLose", canvas, active: false);
        gc.textToNewLife = Label("NewLifePrice", gc.ScreenLose);
        Make("BtnMenu", gc.ScreenLose).AddComponent<LevelLoader>();
        gc.ScreenWin = Make("ScreenWin", canvas, active: false);
        GameObject shop = Make("Mag", canvas, active: false);
        // Shop rows: 5 wood for cost 100 and 10 arrows for cost 300.
        Shop("BuyWood", shop, gc, ItemType.Wood, "Wood", 5, 100);
        Shop("BuyArrows", shop, gc, ItemType.Arrow, "Arrows", 10, 300);

        // ---- Wiring of the controllers ----
        gc.playerController = pc;
        gc.weaponController = wc;
        gc.ScreenGameGUI = game;
        gc.plaingpanel = game;
        gc.inventorypanel = inventory;
        gc.boxpanel = boxPanel;
        gc.daynight = daynight;
        wc.playingPanel = game;
        wc.BoxPanel = boxPanel;

        // ---- Mission: map pieces on point groups, the boss and the treasure ----
        mission.spawnPoints = new GameObject[5];
        // Five points at y 1 and z 40; the pointCount entries 2 and 3 add up to those five.
        float[] pointX = { 20, 40, -20, -40, -60 };
        for (int i = 0; i < 5; i++)
            mission.spawnPoints[i] = Make("MissionPoint" + (i + 1), null, pointX[i], 1, 40);
        mission.pointCount = new[] { 2, 3 };
        AudioSource coin = Make("Coin").AddComponent<AudioSource>();   // the pieces' sound, kept when a piece goes
        // Piece 1 starts on the first point and piece 2 on the third; both share the one Coin
        // source.
        mission.spawnobjects = new[] { MapPiece(1, pointX[0], map, gc, coin), MapPiece(2, pointX[2], map, gc, coin) };
        // Equal to the number of map pieces.
        mission.encountersNeed = 2;
        // BossLocation, BossTarget, Lock and Treasure share x -60 and z 160; the Lock is a solid 2
        // x 2 x 2 box, the treasure a 1 x 1 x 1 trigger, and BossTarget starts inactive.
        mission.BossLocation = Make("BossLocation", null, -60, 0, 160);
        mission.Boss = new[] { boss };
        mission.boss = Make("BossTarget", null, -60, 3, 160, active: false);
        mission.Lock = Make("Lock", null, -60, 1, 160);
        Box(mission.Lock, new Vector3(2, 2, 2), false);
        mission.WinScreen = gc.ScreenWin;
        GameObject treasure = Make("Treasure", null, -60, 1, 160);
        Box(treasure, Vector3.one, true);
        treasure.AddComponent<MissionEncounter_Tresure>();

        // ---- Items and recipes ----
        GameObject arrowShot = Host.Prefab("ArrowShot");
        GameObject arrow = Make("Arrow", arrowShot);
        arrow.AddComponent<Arrow>();
        Box(arrow, new Vector3(0.1f, 0.1f, 0.5f), false).enabled = false;
        arrow.AddComponent<Rigidbody>().isKinematic = true;
        ConstantForce force = arrow.AddComponent<ConstantForce>();
        force.relativeForce = new Vector3(0, 0, 60);
        force.enabled = false;

        // Built items: the wall is a 2.7 x 2.7 x 0.2 solid box, the bed a trigger with Sleeping,
        // the box an owned LootItem that starts empty and keeps its object, the boat a free body.
        GameObject wall = Buildable("BWall");
        Box(wall, new Vector3(2.7f, 2.7f, 0.2f), false);
        GameObject bed = Buildable("BBed");
        bed.AddComponent<Sleeping>();
        Box(bed, new Vector3(2, 1, 2), true);
        GameObject box = Buildable("BBox");
        LootItem boxLoot = box.AddComponent<LootItem>();
        boxLoot.doDestroyObject = false;
        boxLoot.own = true;
        boxLoot.whatToLoot = new CraftingIngredient[0];
        Box(box, Vector3.one, true);
        GameObject boat = Buildable("Boat");
        Boat boatScript = boat.AddComponent<Boat>();
        boatScript.speed = 20;
        boatScript.speedRot = 10;
        Rigidbody boatBody = boat.AddComponent<Rigidbody>();
        // The boat body is not kinematic and ignores gravity, with drag and angular drag 1; Boat
        // gets speed 20 and speedRot 10.
        boatBody.isKinematic = false;
        boatBody.useGravity = false;
        boatBody.drag = 1;
        boatBody.angularDrag = 1;
        Box(boat, new Vector3(2, 1, 4), true);

        ItemStats bow = Stats<ItemStats>(ItemType.Bow, "Bow", ItemUsingType.Equip);
        // bullettype Arrow ties the bow to the Arrow item, whose prefab is ArrowShot.
        bow.bullettype = ItemType.Arrow;
        items.weapons = new[] {
            Stats<ItemStats>(ItemType.Fists, "Fists", ItemUsingType.Equip),
            Stats<ItemStats>(ItemType.Axe, "Axe", ItemUsingType.Equip),
            bow };
        // Food arguments are health, fulness and water: fried meat gives 10, 30 and 0, and the
        // bottle gives 0, 0 and 30.
        items.foods = new[] {
            Food(ItemType.Meat, "Meat", 0, 10, 0),
            Food(ItemType.FriedMeat, "Fried Meat", 10, 30, 0),
            Food(ItemType.Fish, "Fish", 0, 15, 0),
            Food(ItemType.Bottle, "Water", 0, 0, 30) };
        // After the slot come health, energy and warm: the jacket gives 20 health and 10 warm.
        items.clothes = new[] {
            Clothes(ItemType.YBody, "Jacket", Slot.body, 20, 0, 10),
            Clothes(ItemType.YHands, "Gloves", Slot.hand, 0, 10, 0),
            Clothes(ItemType.ClothBoots, "Boots", Slot.steps, 0, 0, 5) };
        // These are NotSet items; the Use entries also carry a buildable prefab and the Use type,
        // and Arrow carries ArrowShot.
        items.others = new[] {
            Other(ItemType.Wood, "Wood"), Other(ItemType.Stone, "Stone"), Other(ItemType.Iron, "Iron"),
            Other(ItemType.Flower, "Flower"), Other(ItemType.Campfire, "Campfire"),
            Other(ItemType.AnimalSkin, "Animal Skin"), Other(ItemType.Charcoal, "Charcoal"),
            Other(ItemType.Flint, "Flint"), Other(ItemType.Fiber, "Fiber"), Other(ItemType.Stick, "Stick"),
            Other(ItemType.Rope, "Rope"), Other(ItemType.Nail, "Nail"), Other(ItemType.FirstAidAdd, "First Aid"),
            Other(ItemType.Arrow, "Arrow", arrowShot),
            Use(ItemType.BWall, "Wall", wall), Use(ItemType.BBed, "Bed", bed),
            Use(ItemType.BBox, "Box", box), Use(ItemType.Boat, "Boat", boat) };
        // Ingredients are given as type and count pairs, e.g. Campfire needs 2 Wood and 1 Stone.
        items.recipes = new[] {
            Recipe(ItemType.Campfire, RecipeList.Main, ItemType.Wood, 2, ItemType.Stone, 1),
            Recipe(ItemType.BWall, RecipeList.Main, ItemType.Wood, 3),
            Recipe(ItemType.Arrow, RecipeList.Main, ItemType.Stick, 1, ItemType.Flint, 1),
            Recipe(ItemType.BBed, RecipeList.Main, ItemType.Wood, 2, ItemType.AnimalSkin, 1),
            Recipe(ItemType.Bow, RecipeList.WeaponTable, ItemType.Wood, 2, ItemType.Rope, 1) };

        Host.EndScene();

        // The panels start shown, so their Instances and GameController.Start find them; the
        // host closes them after the first frame.
        Host.RunFrame();
        inventory.SetActive(false);
        boxPanel.SetActive(false);
    }

    // ---- Helpers ----

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        // SetParent keeps local values, and the position is then set as localPosition, so x, y, z
        // are relative to the parent: CreatorTarget (0,-1,3) under the player at y 1 ends at world
        // y 0.
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        if (!active)
            go.SetActive(false);
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        // The collider is returned so callers can adjust it further, as WATER does with center and
        // Arrow with enabled.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Make(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, GameObject parent)
    {
        var image = Make(name, parent).AddComponent<Image>();
        image.sprite = new Sprite();
        return image;
    }

    static StatBar Bar(string name, GameObject parent)
    {
        var go = Make(name, parent);
        var bar = go.AddComponent<StatBar>();
        // BarBack and BarIndicator are child images of the bar object.
        bar.BarBack = Img("BarBack", go).gameObject;
        bar.BarIndicator = Img("BarIndicator", go).gameObject;
        bar.pcur = bar.pmax = 100;
        return bar;
    }

    static ArmoryItemSprite Armour(string name, Slot slot, GameObject parent)
    {
        var a = Img(name, parent).gameObject.AddComponent<ArmoryItemSprite>();
        a.slot = slot;
        return a;
    }

    static void Shop(string name, GameObject parent, GameController gc, ItemType type, string text, int count, int cost)
    {
        // Each shop row is one object holding BuyRes, its Img, Name, Count and Cost children, and
        // a Button.
        var go = Make(name, parent);
        var buy = go.AddComponent<BuyRes>();
        buy.gc = gc;
        buy.imgRes = Img("Img", go);
        buy.txtRes = Label("Name", go);
        buy.txtCount = Label("Count", go);
        buy.txtCost = Label("Cost", go);
        buy.itemt = type;
        buy.count = count;
        buy.cost = cost;
        buy.txt = text;
        buy.sp = new Sprite();
        go.AddComponent<Button>();
    }

    static LootItem Pickup(string name, ItemType type, float x, float z, GameObject parent = null)
    {
        // Top-level pickups stand at y 1, one unit above the ground's top; with a parent the local
        // y is 0, so the pickup sits at the parent's height.
        var go = Make(name, parent, x, parent == null ? 1 : 0, z);
        Box(go, Vector3.one, true);
        var loot = go.AddComponent<LootItem>();
        // Always one ingredient of count 1.
        loot.whatToLoot = new[] { new CraftingIngredient { type = type, count = 1 } };
        return loot;
    }

    static GameObject MapPiece(int part, float x, GameObject map, GameController gc, AudioSource coin)
    {
        var go = Make("MapPiece" + part, null, x, 1, 40);   // on a point of its group; MissionCheck places it
        Box(go, Vector3.one, true);
        var piece = go.AddComponent<PartOfMap>();
        piece.iPart = part;
        piece.coin = coin;
        piece.mapa = map;
        // part must be 1 or 2, and PMapa must already be set; otherwise this line throws.
        piece.partmapa = gc.PMapa[part - 1];
        return go;
    }

    static BotSpawnPoint SpawnPoint(string name, BotType type, float x, float y, float z)
    {
        var go = Make(name, null, x, y, z);
        go.AddComponent<MeshFilter>().mesh = new Mesh();
        go.AddComponent<MeshRenderer>();
        var point = go.AddComponent<BotSpawnPoint>();
        point.Type = type;
        return point;
    }

    static GameObject Bot(string name, BotType type, BotAggressiveness behaviour)
    {
        // Every bot from this helper gets the same stats: Damage 5, AttackTime 1.5, HealthMax 10
        // and a Meat bonus. Only name, type and behaviour differ.
        var bot = Host.Prefab(name);
        bot.tag = "Animal";
        var body = bot.AddComponent<Rigidbody>();
        // A body that is not kinematic and ignores gravity, together with a solid 1 x 1 x 1 box.
        body.isKinematic = false;
        body.useGravity = false;
        Box(bot, Vector3.one, false);
        bot.AddComponent<AudioSource>();
        var animation = Make("Animation", bot);
        animation.AddComponent<Animator>();
        var controller = bot.AddComponent<BotController>();
        controller.Type = type;
        controller.BehaviourType = behaviour;
        controller.AttackingPlace = Make("AttackingPlace", bot, 0, 0, 0.8f);
        controller.AnimationObject = animation;
        controller.NightVision = Make("NightVision", bot);
        controller.WithAnimation = false;
        controller.Damage = 5;
        controller.AttackTime = 1.5f;
        controller.HealthMax = 10;
        controller.BonusItems = new[] { ItemType.Meat };
        return bot;
    }

    static GameObject InventoryItemPrefab()
    {
        var p = Host.Prefab("InventoryItem");
        // The prefab's own Image and CanvasGroup come before its children; InventoryItemNameRes
        // links back with isInventory false, while the ingredient prefab uses true.
        var item = p.AddComponent<InventoryItem>();
        p.AddComponent<Image>();
        p.AddComponent<CanvasGroup>();
        Label("Count", p);                          // the first Text: InventoryItem.countText
        Img("Icon", p);                           // the first child Image: the icon
        var name = Label("Name", p).gameObject.AddComponent<InventoryItemNameRes>();
        name.inv = item;
        name.isInventory = false;
        return p;
    }

    static GameObject RecipeItemPrefab()
    {
        var p = Host.Prefab("RecipeItem");
        var item = p.AddComponent<RecipeItem>();
        p.AddComponent<Image>();
        // The button and text are assigned here on the prefab.
        item.button = p.AddComponent<Button>();
        item.text = Label("Text", p);
        return p;
    }

    static GameObject IngredientItemPrefab()
    {
        var p = Host.Prefab("IngredientItem");
        var item = p.AddComponent<IngredientItem>();
        item.countText = Label("Count", p);
        var name = Label("Name", p).gameObject.AddComponent<InventoryItemNameRes>();
        name.ing = item;
        name.isInventory = true;
        return p;
    }

    static GameObject Buildable(string name)
    {
        var p = Host.Prefab(name);
        // Each buildable gets a mesh, a renderer with a new material, and a ReferenceOnMeshFilter
        // pointing at that filter with offsetScale one.
        var filter = p.AddComponent<MeshFilter>();
        filter.mesh = new Mesh();
        p.AddComponent<MeshRenderer>().material = new Material();
        var reference = p.AddComponent<ReferenceOnMeshFilter>();
        reference.Mesh = filter;
        reference.offsetScale = Vector3.one;
        return p;
    }

    static Weapon NewWeapon(ItemType type)
    {
        return new Weapon { type = type };
    }

    static T Stats<T>(ItemType type, string name, ItemUsingType use) where T : ItemStats, new()
    {
        // Every item starts with showCount true and a new sprite; callers then set the fields of
        // their own kind.
        return new T { type = type, itemName = name, usingType = use, inventoryItemSprite = new Sprite(), showCount = true };
    }

    static FoodStats Food(ItemType type, string name, int health, int fulness, int water)
    {
        var food = Stats<FoodStats>(type, name, ItemUsingType.Eat);
        food.healingAmount = health;
        food.fulnessAmount = fulness;
        food.waterAmount = water;
        return food;
    }

    static ClothesStats Clothes(ItemType type, string name, Slot slot, int health, int energy, int warm)
    {
        var clothes = Stats<ClothesStats>(type, name, ItemUsingType.Wear);
        clothes.slot = slot;
        clothes.AddHealth = health;
        clothes.AddEnergy = energy;
        clothes.AddWarm = warm;
        return clothes;
    }

    static ItemStats Other(ItemType type, string name, GameObject prefab = null)
    {
        var stats = Stats<ItemStats>(type, name, ItemUsingType.NotSet);
        stats.prefab = prefab;
        return stats;
    }

    static ItemStats Use(ItemType type, string name, GameObject prefab)
    {
        var stats = Other(type, name, prefab);
        // Other sets the prefab with NotSet, and this replaces the use with Use.
        stats.usingType = ItemUsingType.Use;
        return stats;
    }

    // Ingredients as pairs: type, count, type, count...
    static CraftingRecipe Recipe(ItemType result, RecipeList list, params object[] pairs)
    {
        // An odd count drops the last element: 4 values give 2 ingredients, 3 give 1. Each pair
        // must be an ItemType then an int, or the casts throw InvalidCastException.
        var ingredients = new CraftingIngredient[pairs.Length / 2];
        for (int i = 0; i < ingredients.Length; i++)
            ingredients[i] = new CraftingIngredient { type = (ItemType)pairs[2 * i], count = (int)pairs[2 * i + 1] };
        return new CraftingRecipe { result = result, ingredients = ingredients, recList = list };
    }
}
