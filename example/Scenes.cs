// What the Unity scene and prefab files would hold, built in code: the prefab assets (floors,
// player, info bar) and the menu, game and over scenes. Sprites and sounds are blank
// placeholders named after their field.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the prefab assets once and the scenes each time one loads. A shared slot counter lays out
/// the small UI elements.
/// </summary>
public static class Scenes
{
    // Rows from y = 11 at the top down to y = 0; '+' is fromDown, '-' is fromUp.
    static readonly string[][] floors =
    {
        new[] { "#####U#####", "#....-....#", "#N###Y###S#", "#.#.....#.#", "#.#a.h.d#.#", "#.###I###.#",
                "#.........#", "#Z#X###c#.#", "#.#r#g#g#.#", "#.###.###.#", "#....y....#", "#####+#####" },
        new[] { "#####C#####", "#....-....#", "#.###k###.#", "#.#x.L.s#.#", "#.#.....#.#", "#.###m###.#",
                "#wB.....R2#", "#####v#####", "#.........#", "#.#######.#", "#....+...D#", "###########" },
        new[] { "###########", "#####E#####", "#....-....#", "#.........#", "#.........#", "#.........#",
                "#.........#", "#.........#", "#.........#", "#.........#", "#....+....#", "###########" },
    };

    /// <summary>
    /// Set by MakeAssets. The game scene hands the floors and the player to LayersManager and the
    /// info bar to UIManager.
    /// </summary>
    static GameObject[] floorPrefabs;
    static GameObject playerPrefab;
    static GameObject infoBarPrefab;
    // Where the next small UI element goes: a strip below the map, so it never covers a tile.
    static int slot;

    /// <summary>
    /// Each call makes a new sprite object, even for the same name.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Gives count separate sprites that share one name.
    /// </summary>
    static Sprite[] Blanks(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = Blank(name);
        return sprites;
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    /// <summary>
    /// Must run before any scene builder, because Game reads these prefabs. Boot calls it before
    /// adding the scenes.
    /// </summary>
    public static void MakeAssets()
    {
        floorPrefabs = new GameObject[floors.Length];
        // Builds floor i from rows floors[i], giving three floors.
        for (int i = 0; i < floors.Length; i++) floorPrefabs[i] = Floor(i, floors[i]);

        playerPrefab = new GameObject("Player", typeof(PlayerController), typeof(FrameAnimation), typeof(SpriteRenderer));
        // Game.Walking finds the player by this tag.
        playerPrefab.tag = "Player";
        FrameAnimation animation = playerPrefab.GetComponent<FrameAnimation>();
        animation.leftSprites = Blanks("leftSprites", 2);
        animation.rightSprites = Blanks("rightSprites", 2);
        animation.upSprites = Blanks("upSprites", 2);
        animation.downSprites = Blanks("downSprites", 2);
        animation.FramePerSecond = 4;

        // Centred across the screen, 60 px below the top, 600 by 60. Game.Frame prints the text of
        // its child Text.
        infoBarPrefab = Ui("InfoBar", null, Screen.width / 2f, Screen.height - 60, 600, 60);
        infoBarPrefab.AddComponent<InfoBar>();
        Ui("Text", infoBarPrefab.transform, Screen.width / 2f, Screen.height - 60, 600, 60).AddComponent<Text>();
    }

    /// <summary>
    /// The grid is 11 wide and 12 high. Row 11 - y is read, so the last string is y = 0. On floor 0
    /// the '+' in the last row sits at x 5, y 0, at position (5.5, 0.5).
    /// </summary>
    static GameObject Floor(int index, string[] rows)
    {
        GameObject root = new GameObject("floor " + index);
        Layer layer = root.AddComponent<Layer>();
        for (int y = 0; y < 12; y++)
            for (int x = 0; x < 11; x++)
            {
                char c = rows[11 - y][x];
                // Empty floor gets no object, so a raycast there hits nothing.
                if (c == '.') continue;
                // Markers are named fromDown or fromUp. Any other tile is named by its character
                // and coordinates, e.g. "# 0 0".
                GameObject tile = new GameObject(c == '+' ? "fromDown" : c == '-' ? "fromUp" : c + " " + x + " " + y);
                tile.transform.SetParent(root.transform);
                tile.transform.position = new Vector3(x + 0.5f, y + 0.5f, 0);
                if (c == '+') layer.fromDown = tile.transform;
                if (c == '-') layer.fromUp = tile.transform;
                // Markers only set the Layer's points. They get no collider, so raycasts never hit
                // them.
                if (c == '+' || c == '-') continue;
                // The collider lets PlayerController's raycast find the tile. A wall gets only
                // this.
                tile.AddComponent<BoxCollider2D>();
                if (c == '#') continue;
                tile.AddComponent<SpriteRenderer>().sprite = Blank(c.ToString());
                // Every non-wall tile gets a sprite named after its character and a PELBERIAItem
                // before Fill adds its event.
                tile.AddComponent<PELBERIAItem>();
                Fill(tile, c, x, y);
            }
        return root;
    }

    /// <summary>
    /// A character with no case keeps only the sprite, collider and PELBERIAItem. 'b' has a case
    /// but appears in none of the rows.
    /// </summary>
    static void Fill(GameObject tile, char c, int x, int y)
    {
        switch (c)
        {
            // The text becomes the item's showInfo. The field set is what the item gives.
            case 'y': Item(tile, "黄钥匙+1").key_yellow = 1; break;
            case 'b': Item(tile, "蓝钥匙+1").key_blue = 1; break;
            case 'r': Item(tile, "红钥匙+1").key_red = 1; break;
            case 'h': Item(tile, "生命值+200").hp = 200; break;
            case 'a': Item(tile, "攻击+3").atk = 3; break;
            case 'd': Item(tile, "防御+3").def = 3; break;
            case 'c': Item(tile, "获得圣光微").圣光微 = true; break;
            case 'w': Item(tile, "获得风之罗盘").风之罗盘 = true; break;
            case 'x': Item(tile, "获得幸运十字架").幸运十字架 = true; break;
            case 's': Item(tile, "获得星光神锒").星光神锒 = true; break;
            case '2': Item(tile, "生命值加倍").生命值加倍 = true; break;
            case 'L': Item(tile, "等级+1").level = 1; break;
            // Each door character maps to the KeyType the door needs.
            case 'Y': tile.AddComponent<EventDoor>().keyType = KeyType.yellow; break;
            case 'B': tile.AddComponent<EventDoor>().keyType = KeyType.blue; break;
            case 'R': tile.AddComponent<EventDoor>().keyType = KeyType.red; break;
            case 'I': tile.AddComponent<EventDoor>().keyType = KeyType.iron; break;
            case 'X': tile.AddComponent<EventDoor>().keyType = KeyType.special; break;
            // Monster adds the enemy parts and returns the tile's EventEnemy for extra settings.
            case 'g': Monster(tile, "1", x, y); break;
            case 'Z': Monster(tile, "5", x, y); break;
            case 'v': Monster(tile, "4", x, y); break;
            case 'm': Monster(tile, "3", x, y); break;
            case 'k':
                // This monster gets both a start and an over dialog. The boss below gets only an
                // over dialog and ends the game.
                EventEnemy skeleton = Monster(tile, "2", x, y);
                skeleton.startDialogName = "skeletonStart";
                skeleton.overDialogName = "skeletonOver";
                break;
            case 'E':
                EventEnemy boss = Monster(tile, "6", x, y);
                boss.overDialogName = "bossOver";
                boss.gameOver = true;
                break;
            case 'U': tile.AddComponent<EventStair>().goUp = true; break;
            case 'D': tile.AddComponent<EventStair>().goUp = false; break;
            // An up stair that also sets cantBack.
            case 'C':
                EventStair stair = tile.AddComponent<EventStair>();
                stair.goUp = true;
                stair.cantBack = true;
                break;
            case 'S':
                // The store has three options: two cost coin and one costs exp.
                EventStore store = tile.AddComponent<EventStore>();
                store.icon = Blank("icon");
                store.storeData = new StoreData
                {
                    greet = "想要买点什么?",
                    options = new[]
                    {
                        new StoreData.StoreOption { needCoin = 10, sellHp = 100, description = "10金币 生命+100" },
                        new StoreData.StoreOption { needCoin = 10, sellAtk = 2, description = "10金币 攻击+2" },
                        new StoreData.StoreOption { needExp = 5, sellLevel = 1, description = "5经验 等级+1" },
                    },
                };
                break;
            case 'N':
                // Two tasks in order. (3.5, 4.5) is the centre of tile x 3, y 4, which on floor 0
                // holds the 'X' door.
                tile.AddComponent<EventNPC>().tasks = new[]
                {
                    new NPCTask
                    {
                        yesDialog = "npc0", key_yellow = 1, key_blue = 1, showInfo = "黄钥匙+1 蓝钥匙+1",
                        disappearItemNPCs = new List<ItemNPC> { new ItemNPC(0, new Vector2(3.5f, 4.5f)) },
                    },
                    new NPCTask
                    {
                        position = new Vector2(1.5f, 8.5f), need幸运十字架 = true, yesDialog = "npc1", noDialog = "npc1no",
                        increasePercent = 0.1f, showInfo = "全属性+10%",
                        showItemNPCs = new List<ItemNPC> { new ItemNPC(0, new Vector2(5.5f, 7.5f)) },
                    },
                };
                break;
        }
    }

    /// <summary>
    /// Adds an EventItem to the tile with the given info text and returns it, so the caller can set
    /// the gain.
    /// </summary>
    static EventItem Item(GameObject tile, string info)
    {
        EventItem item = tile.AddComponent<EventItem>();
        item.showInfo = info;
        return item;
    }

    /// <summary>
    /// The sprite and label are children at local zero, so they share the tile's place. A label
    /// named "Damage 5 3" can be read with "show Damage 5 3". The EventEnemy is added after the
    /// PELBERIAEnemy.
    /// </summary>
    static EventEnemy Monster(GameObject tile, string id, int x, int y)
    {
        PELBERIAEnemy enemy = tile.AddComponent<PELBERIAEnemy>();
        enemy.id = id;
        GameObject sprite = new GameObject("Sprite", typeof(SpriteRenderer), typeof(EnemyAnimation));
        sprite.transform.SetParent(tile.transform, false);
        sprite.GetComponent<SpriteRenderer>().sprite = Blank("monster " + id);
        GameObject label = new GameObject("Damage " + x + " " + y, typeof(Text));
        label.transform.SetParent(tile.transform, false);
        enemy.damageText = label.GetComponent<Text>();
        return tile.AddComponent<EventEnemy>();
    }

    // ---- UI helpers: a RectTransform's position is its centre in screen pixels.

    static GameObject Ui(string name, Transform parent, float x, float y, float width, float height)
    {
        // The parent is set first, so the position is a screen point in pixels whatever the
        // parent.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>A small element in the strip below the map.</summary>
    static GameObject Small(string name, Transform parent)
    {
        // Ten per row, 108 px apart from x 54; rows 60 px apart from y 40; 100 by 50. Slot 12
        // lands at (270, 100).
        int i = slot++;
        return Ui(name, parent, 54 + i % 10 * 108, 40 + i / 10 * 60, 100, 50);
    }

    static Text Label(string name, Transform parent)
    {
        return Small(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// With a null onClick the Button has no listener. A child Text with the button's name sits at
    /// its centre, so "show" prints the name.
    /// </summary>
    static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Small(name, parent);
        go.AddComponent<Image>();
        if (onClick != null) go.AddComponent<Button>().onClick.AddListener(onClick);
        else go.AddComponent<Button>();
        Ui("Text", go.transform, go.transform.position.x, go.transform.position.y, 100, 50).AddComponent<Text>().text = name;
        return go;
    }

    /// <summary>A full-screen panel, hidden: while shown it takes every tap.</summary>
    static GameObject Panel(string name, Transform parent)
    {
        // Starts inactive, so Game's press on anything inside reports "is not shown" until the
        // panel is opened.
        GameObject go = Ui(name, parent, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        go.AddComponent<Image>();
        go.SetActive(false);
        return go;
    }

    static GameObject Close(string name, GameObject panel)
    {
        // A button inside the panel whose click hides that panel.
        return Button(name, panel.transform, () => panel.SetActive(false));
    }

    static GameObject MainCamera()
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        // Centred on the 11 by 12 map. An orthographic size of 10 shows 20 units of height.
        go.transform.position = new Vector3(5.5f, 6, -10);
        go.GetComponent<Camera>().orthographicSize = 10;
        return go;
    }

    // ---- Scenes

    public static void Menu()
    {
        // Each scene resets slot, so its strip starts again at the left.
        slot = 0;
        new GameObject("SaveManager", typeof(SaveManager));
        new GameObject("DataManager", typeof(DataManager));
        new GameObject("CaptureScreen", typeof(PELBERIACaptureScreen));
        MainCamera();
        MenuManager menu = new GameObject("MenuManager", typeof(RectTransform), typeof(MenuManager)).GetComponent<MenuManager>();
        Button("StartGame", menu.transform, menu.StartGame);
        Button("LoadGame", menu.transform, menu.LoadGame);
    }

    public static void Over()
    {
        slot = 0;
        MainCamera();
        OverGame over = new GameObject("OverGame", typeof(RectTransform), typeof(OverGame)).GetComponent<OverGame>();
        // The over scene's only button, kept as OverGame's mainMenuButton.
        over.mainMenuButton = Button("MainMenu", over.transform, over.ReturnToMain);
    }

    public static void Game()
    {
        slot = 0;
        // Only the game camera gets CameraResizeByWidth.
        MainCamera().AddComponent<CameraResizeByWidth>();
        // Game's press and drag build their event data from EventSystem.current.
        new GameObject("EventSystem", typeof(EventSystem));
        AudioManager audio = new GameObject("AudioManager", typeof(AudioManager)).GetComponent<AudioManager>();
        audio.attackMonster = Clip("attackMonster");
        audio.pickUp = Clip("pickUp");
        audio.openDoor = Clip("openDoor");
        audio.button = Clip("button");
        LayerMusic music = new GameObject("LayerMusic", typeof(LayerMusic), typeof(AudioSource)).GetComponent<LayerMusic>();
        music.bg1 = Clip("bg1");
        music.bg2 = Clip("bg2");
        music.bg3 = Clip("bg3");
        music.bg4 = Clip("bg4");
        music.bg5 = Clip("bg5");
        new GameObject("PELBERIAShowInterstitial", typeof(PELBERIAShowInterstitial));
        LayersManager layers = new GameObject("LayersManager", typeof(LayersManager)).GetComponent<LayersManager>();
        // LayersManager gets the floor prefabs and the player prefab made by MakeAssets.
        layers.layers = floorPrefabs;
        layers.player = playerPrefab;

        UIManager ui = new GameObject("UIManager", typeof(RectTransform), typeof(UIManager)).GetComponent<UIManager>();
        Transform t = ui.transform;
        ui.infoBar = infoBarPrefab;
        // This label is laid out but not stored on UIManager.
        Label("InfoText", t);
        ui.levelText = Label("Level", t);
        ui.layerText = Label("Layer", t);
        ui.coinText = Label("Coin", t);
        ui.expText = Label("Exp", t);
        ui.hpText = Label("Hp", t);
        ui.attackText = Label("Attack", t);
        ui.defenseText = Label("Defense", t);
        ui.keyyellowText = Label("KeyYellow", t);
        ui.keyblueText = Label("KeyBlue", t);
        ui.keyredText = Label("KeyRed", t);
        // Save and Load both use archive slot 0.
        Button("Save", t, () => ui.SaveArchive(0));
        Button("Load", t, () => ui.LoadArchive(0));
        Button("Menu", t, ui.ReturnToMenu);
        ui.UpFloor = Button("UpFloor", t, layers.FlyUpLayer);
        ui.DownFloor = Button("DownFloor", t, layers.DownLayer);
        ui.SecrectBook = Small("SecretBook", t);
        ui.SecrectBook.AddComponent<Image>();
        ui.SecrectBook.AddComponent<SecretBook>();
        ui.xingyunshizi = Small("XingYunShiZi", t);
        ui.xingyunshizi.AddComponent<Image>();
        ui.xingguangshenlang = Small("XingGuangShenLang", t);
        ui.xingguangshenlang.AddComponent<Image>();
        ui.cantBackMessageUI = Panel("CantBackMessage", t);
        // GoOn changes floor, then hides the panel. Stay only hides it.
        Button("GoOn", ui.cantBackMessageUI.transform, () =>
        {
            layers.UplayerAndCantBack();
            ui.cantBackMessageUI.SetActive(false);
        });
        Close("Stay", ui.cantBackMessageUI);

        GameObject settings = Panel("SettingsPanel", t);
        // The settings panel holds QuickBattle and its yes sign. The Settings button below is the
        // only way to open it.
        QuickBattle quick = settings.AddComponent<QuickBattle>();
        quick.yesSign = Small("YesSign", settings.transform);
        quick.yesSign.AddComponent<Image>();
        Button("QuickBattle", settings.transform, quick.OnClick);
        Close("CloseSettings", settings);
        Button("Settings", t, () => settings.SetActive(true));

        BattleManager battle = new GameObject("BattleManager", typeof(RectTransform), typeof(BattleManager)).GetComponent<BattleManager>();
        // Every battle element goes under this hidden panel, so none can be pressed until a battle
        // shows it.
        battle.battleUI = Panel("BattleUI", battle.transform);
        Transform b = battle.battleUI.transform;
        battle.heroImage = Small("HeroImage", b).AddComponent<Image>();
        battle.enemyImage = Small("EnemyImage", b).AddComponent<Image>();
        battle.heroHpText = Label("HeroHp", b);
        battle.heroAtkText = Label("HeroAtk", b);
        battle.heroDefText = Label("HeroDef", b);
        battle.enemyNameText = Label("EnemyName", b);
        battle.enemyHpText = Label("EnemyHp", b);
        battle.enemyAtkText = Label("EnemyAtk", b);
        battle.enemyDefText = Label("EnemyDef", b);
        battle.battleInformationText = Label("BattleInformation", b);
        battle.heroHpBar = Small("HeroHpBar", b).AddComponent<Image>();
        battle.enemyHpBar = Small("EnemyHpBar", b).AddComponent<Image>();
        battle.heroAttackedEffect = Effect("HeroAttackedEffect", b);
        battle.enemyAttackedEffect = Effect("EnemyAttackedEffect", b);
        battle.heroFloatText = Label("HeroFloatText", b);
        battle.enemyFloatText = Label("EnemyFloatText", b);

        StoreManager store = new GameObject("StoreManager", typeof(RectTransform), typeof(StoreManager)).GetComponent<StoreManager>();
        store.storeUI = Panel("StoreUI", store.transform);
        store.icon = Small("Icon", store.storeUI.transform).AddComponent<Image>();
        store.greet = Label("Greet", store.storeUI.transform);
        // The option buttons get no listener here.
        store.option1 = Button("Option1", store.storeUI.transform, null).GetComponent<Button>();
        store.option2 = Button("Option2", store.storeUI.transform, null).GetComponent<Button>();
        store.option3 = Button("Option3", store.storeUI.transform, null).GetComponent<Button>();
        Button("ExitStore", store.storeUI.transform, store.ExitStore);

        PELBERIADialog dialog = new GameObject("PELBERIADialog", typeof(RectTransform), typeof(PELBERIADialog)).GetComponent<PELBERIADialog>();
        dialog.dialog = Panel("Dialog", dialog.transform);
        dialog.textDisplay = Label("DialogText", dialog.dialog.transform);
        Button("Next", dialog.dialog.transform, dialog.NextSentence);
        Button("Skip", dialog.dialog.transform, dialog.SkipDialog);

        MonsterInfoManager info = new GameObject("MonsterInfoManager", typeof(RectTransform), typeof(MonsterInfoManager)).GetComponent<MonsterInfoManager>();
        info.monsterInfo = Panel("MonsterInfo", info.transform);
        Transform m = info.monsterInfo.transform;
        info.monsterImage = Small("MonsterImage", m).AddComponent<Image>();
        info.monsterNameText = Label("MonsterName", m);
        info.hpText = Label("MonsterHp", m);
        info.atkText = Label("MonsterAtk", m);
        info.defText = Label("MonsterDef", m);
        info.magicText = Label("MonsterMagic", m);
        info.damageText = Label("MonsterDamage", m);
        info.coinText = Label("MonsterCoin", m);
        info.expText = Label("MonsterExp", m);
        Close("CloseMonsterInfo", info.monsterInfo);
    }

    /// <summary>
    /// An image with an AttackEffect, given five magic frames and five normal attack frames.
    /// </summary>
    static AttackEffect Effect(string name, Transform parent)
    {
        GameObject go = Small(name, parent);
        go.AddComponent<Image>();
        AttackEffect effect = go.AddComponent<AttackEffect>();
        effect.magicEffect = Blanks("magicEffect", 5);
        effect.normalAttackEffect = Blanks("normalAttackEffect", 5);
        return effect;
    }
}
