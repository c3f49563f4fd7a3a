/*
 * Plays whole features of the game end to end: each test boots or seeds a game, drives it with
 * scripted input through Run (presses, cell clicks, waits, drags and keys), then checks the text
 * Run returns, on-screen labels, the hero's position and the Save fields. Clicks and Find names
 * use whole cell coordinates while Hero reads the cell centre, so clicking cell 5 1 leaves the
 * hero at 5.5, 1.5. LoadWith sets chosen fields of the starting state through a callback, so a
 * test can begin mid-floor with given stats instead of walking there.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of the game, played through the start's scenes.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void NewGameStartsOnFloorZeroWithHintStatusAndMusic()
    {
        Game.Boot();
        // The wait lets the timed start-up messages print before the output is checked.
        string printed = Run("press StartGame", "wait 1.2");
        Assert.Contains("[music] bg1", printed);
        // Both lines must appear and in this order, so their indexes in the same output are
        // compared rather than only checking that each is present.
        Assert.True(printed.IndexOf("[info] 第0层") < printed.IndexOf("[info] 点击地图行走"));
        Assert.Contains("血量:1000", TextOf("InfoText"));
        Assert.Equal(new Vector2(5.5f, 0.5f), Hero);
    }

    [Fact]
    public void LoadGameFromTheMenuLoadsSlotZeroOrStartsNew()
    {
        Game.Boot();
        // With no save in slot zero, Load falls through to a new game, so the hero can take the
        // yellow key at 5 1 and save.
        Run("press LoadGame", "wait 0.1", "click 5 1", "press Save");
        Game.Boot();
        // After a fresh boot the same button restores slot zero: the key count, the position and
        // the key's removal from the floor all come back.
        Run("press LoadGame", "wait 0.1");
        Assert.Equal(1, Save.key_yellow);
        Assert.Equal(new Vector2(5.5f, 1.5f), Hero);
        Assert.Null(Find("y 5 1"));
    }

    [Fact]
    public void SaveLoadAndMenuInTheGame()
    {
        Game.Boot();
        // Walking on to 9 1 after saving makes the state differ from the save, so the Load below
        // is seen to rewind the position to 5 1.
        Run("press StartGame", "click 5 1", "press Save", "click 9 1");
        Assert.Equal(new Vector2(9.5f, 1.5f), Hero);
        Assert.Contains("载入成功", Run("press Load", "wait 0.1"));
        Assert.Equal(new Vector2(5.5f, 1.5f), Hero);
        Run("press Menu");
        Assert.True(Shown("StartGame"));
    }

    [Fact]
    public void TapWalksThereStopsBeforeAnEventAndNotUnderAPanel()
    {
        Game.Boot();
        Assert.Contains("[info] 黄钥匙+1", Run("press StartGame", "click 5 1"));
        Assert.Equal(new Vector2(5.5f, 1.5f), Hero);
        // Cell 0 0 has no path from here, which RuleTests also asserts.
        Assert.Contains("[info] 无法到达!", Run("click 0 0"));
        // Clicking the monster at 5 3 stops one cell short, at 5 2, and opens the battle panel.
        Run("click 5 3");
        Assert.Equal(new Vector2(5.5f, 2.5f), Hero);
        Assert.True(Shown("BattleUI"));
        // While the battle panel is up the click is ignored, so the hero stays at 5 2.
        Run("click 9 1");
        Assert.Equal(new Vector2(5.5f, 2.5f), Hero);
    }

    [Fact]
    public void ItemsRaiseStatsAndShowTheirIcons()
    {
        LoadWith(s => { s.layer = 1; s.position = new Vector2(5.5f, 7.5f); s.hp = 500; });
        Assert.False(Shown("XingYunShiZi"));
        Run("click 3 8", "click 5 8", "click 7 8");
        Assert.True(Shown("XingYunShiZi") && Shown("XingGuangShenLang"));
        // The three floor 1 pickups together take hp from 500 to 1500 and the level to 2.
        Assert.Equal((2, 1500, 20, 20), (Save.level, Save.hp, Save.atk, Save.def));
        LoadWith(s => { s.layer = 1; s.position = new Vector2(9.5f, 6.5f); s.hp = 500; });
        // Doubling from the seeded 500 gives the 1000 checked next.
        Assert.Contains("[info] 生命值加倍", Run("click 9 5"));
        Assert.Equal(1000, Save.hp);
    }

    [Fact]
    public void DoorsTakeTheirKeyIronOpensFreeSpecialStaysShut()
    {
        LoadWith(s => s.position = new Vector2(5.5f, 5.5f));
        // The iron door at 5 6 opens without a key, and the walk goes on over 5 7, 3 7 and 7 7,
        // whose pickups give the stats checked below.
        Run("click 5 6", "click 5 7", "click 3 7", "click 7 7");
        Assert.Null(Find("I 5 6"));
        Assert.Equal((1200, 13, 13), (Save.hp, Save.atk, Save.def));
        // Without a key the yellow door refuses; after the key at 5 1 is taken it opens and the
        // count drops back to 0.
        Assert.Contains("[info] 钥匙不足!", Run("click 5 9"));
        Assert.Contains("[info] 黄钥匙-1", Run("click 5 1", "click 5 9"));
        Assert.Equal(0, Save.key_yellow);
        Assert.Null(Find("Y 5 9"));
        Assert.Contains("[info] 无法打开", Run("click 3 4"));
    }

    [Fact]
    public void FightPlaysTheStrikesAndRewardsOrRefusesAStrongerMonster()
    {
        Game.Boot();
        Run("press StartGame", "click 5 1");
        // The label shows the expected loss; five question marks mark a monster the hero cannot
        // beat, the one refused by the click on 1 4 below.
        Assert.Equal("24", TextOf("Damage 5 3"));
        Assert.Equal("?????", TextOf("Damage 1 4"));
        Run("click 5 3");
        Assert.Equal("绿色史莱姆", TextOf("EnemyName"));
        // The wait lets the strikes play out; the loss matches the label, 1000 - 24 = 976.
        Assert.Contains("[info] 金币+10 经验+5", Run("wait 4"));
        Assert.Equal((976, 10, 5), (Save.hp, Save.coin, Save.exp));
        Assert.False(Shown("BattleUI"));
        Assert.Null(Find("g 5 3"));
        Assert.Contains("[info] 无法击败", Run("click 1 4"));
    }

    [Fact]
    public void BeatingTheBossAfterItsDialogEndsTheGame()
    {
        // Attack 100 makes the boss beatable from the seeded position.
        LoadWith(s => { s.layer = 2; s.position = new Vector2(5.5f, 9.5f); s.atk = 100; });
        Run("click 5 10", "wait 2", "press Next", "wait 1");
        Assert.Equal("这座塔终于恢复了和平。", TextOf("DialogText"));
        Run("press Next", "wait 0.1");
        // The main menu button shows only after the last dialog closes and a further delay, which
        // the checks on both sides of wait 2 pin down.
        Assert.False(Shown("MainMenu"));
        Run("wait 2");
        Assert.True(Shown("MainMenu"));
        Run("press MainMenu");
        Assert.True(Shown("StartGame"));
    }

    [Fact]
    public void QuickBattleTogglesTheSignAndPaceAndIsKept()
    {
        Game.Boot();
        Run("press StartGame", "press Settings");
        Assert.False(Shown("YesSign"));
        Run("press QuickBattle");
        Assert.True(Shown("YesSign"));
        // Quick battle is kept across a reboot.
        Game.Boot();
        Run("press StartGame", "press Settings");
        Assert.True(Shown("YesSign"));
        // In quick mode 0.9 seconds is enough for the whole fight, which the normal pace needs 4
        // for; the 10 coins show it ended.
        Run("press CloseSettings", "click 5 1", "click 5 3", "wait 0.9");
        Assert.Equal(10, Save.coin);
    }

    [Fact]
    public void StairsAndFlyingChangeFloors()
    {
        LoadWith(s => { s.position = new Vector2(5.5f, 10.5f); s.风之罗盘 = true; });
        string printed = Run("click 5 11");
        Assert.Contains("[music] bg2", printed);
        Assert.Contains("[ad] interstitial", printed);
        // maxLayer records the highest floor reached.
        Assert.Equal((1, 1), (Save.layer, Save.maxLayer));
        Assert.Equal(new Vector2(5.5f, 1.5f), Hero);
        Run("click 9 1");
        Assert.Equal(new Vector2(5.5f, 10.5f), Hero);
        // From floor 0, UpFloor twice stops at floor 1, the highest reached, and DownFloor returns
        // to 0.
        Run("press UpFloor", "press UpFloor");
        Assert.Equal(1, Save.layer);
        Run("press DownFloor");
        Assert.Equal(0, Save.layer);
        LoadWith(s => { s.layer = 1; s.position = new Vector2(5.5f, 10.5f); s.风之罗盘 = true; });
        // The first climb is refused with Stay; the second offers the warning, and GoOn reaches
        // floor 2, which takes the compass and hides the fly button.
        Run("click 5 11", "press Stay", "click 5 11");
        Assert.True(Shown("CantBackMessage"));
        Run("press GoOn");
        Assert.Equal(2, Save.layer);
        Assert.False(Save.风之罗盘 || Shown("UpFloor"));
    }

    [Fact]
    public void NpcTasksGiveInTurnAndAreKept()
    {
        LoadWith(s => { s.position = new Vector2(1.5f, 10.5f); s.disappeared.Add(new ItemNPC(0, new Vector2(5.5f, 7.5f))); });
        // Save then Load proves the first task's reward and the NPC's move to 1 8 survive a
        // reload.
        Run("click 1 9", "press Skip", "wait 0.1", "press Save", "press Load", "wait 0.1");
        Assert.Equal((1, 1), (Save.key_yellow, Save.key_blue));
        Assert.Null(Find("X 3 4"));
        Assert.Equal(new Vector2(1.5f, 8.5f), (Vector2)Find("N 1 9").transform.position);
        Run("click 1 8", "wait 1");
        Assert.Equal("去第1层找到幸运十字架再来找我吧。", TextOf("DialogText"));
        Run("press Skip");
        // Setting the cross directly meets the second task; ten percent of 10, 10 and 1000 gives
        // 11, 11 and 1100, and the cross is used up.
        Save.幸运十字架 = true;
        Assert.Contains("[info] 全属性+10%", Run("click 1 8", "press Skip", "wait 0.1"));
        Assert.Equal((11, 11, 1100, false), (Save.atk, Save.def, Save.hp, Save.幸运十字架));
        // After its last task the NPC is gone and h 5 7 is on the floor.
        Assert.NotNull(Find("h 5 7"));
        Assert.Null(Find("N 1 9"));
        // A first task that moves the NPC: its progress is still found after the floor reloads.
        LoadWith(s => s.position = new Vector2(1.5f, 7.5f));
        // The first task is changed on the live floor so it moves the NPC to 1.5, 8.5; the Load
        // then reloads the floor before the task is done.
        LayersManager.Instance.layers[0].GetComponentInChildren<EventNPC>().tasks[0].position = new Vector2(1.5f, 8.5f);
        Run("press Load", "wait 0.1", "click 1 8", "press Skip", "wait 0.1", "press Save", "press Load", "wait 0.1");
        Assert.Equal(1, Find("N 1 9").GetComponent<EventNPC>().nowIndex);
    }

    [Fact]
    public void StoreSellsForItsPriceAndRefreshesTheDamageLabels()
    {
        LoadWith(s => { s.position = new Vector2(9.5f, 8.5f); s.coin = 20; });
        Run("click 9 9");
        Assert.Equal("想要买点什么?", TextOf("Greet"));
        Assert.Equal("10金币 攻击+2", TextOf("Option2"));
        // Each purchase costs 10 of the 20 coins and adds 2 attack, so two leave 14 attack and 0
        // coins, and the slime's label falls from 24 to 16.
        Assert.Contains("[info] 攻击+2", Run("press Option2", "press Option2"));
        Assert.Equal((14, 0), (Save.atk, Save.coin));
        Assert.Equal("16", TextOf("Damage 5 3"));
        // With no coins left Option1 fails, and Option3 fails on experience instead.
        Assert.Contains("[info] 金币不足", Run("press Option1"));
        Assert.Contains("[info] 经验不足", Run("press Option3"));
        Run("press ExitStore");
        Assert.False(Shown("StoreUI"));
    }

    [Fact]
    public void SecretBookShowsTheMonsterDroppedOn()
    {
        LoadWith(s => { s.position = new Vector2(5.5f, 2.5f); s.圣光微 = true; });
        // Dragging the book onto a monster opens its info; the seeded 圣光微 makes the book usable.
        Run("drag SecretBook 5 3");
        Assert.Equal("绿色史莱姆", TextOf("MonsterName"));
        Assert.Equal("总损失:24", TextOf("MonsterDamage"));
        // The slime has no magic, so that line stays hidden.
        Assert.False(Shown("MonsterMagic"));
        Run("press CloseMonsterInfo", "drag SecretBook 1 4");
        Assert.Equal("总损失:?????", TextOf("MonsterDamage"));
        // Dropping the book on an empty cell only prints how to use it.
        Assert.Contains("[info] 将此物拖到怪物身上使用", Run("press CloseMonsterInfo", "drag SecretBook 0 0"));
    }

    [Fact]
    public void DialogTypesAndItsEndStartsTheEvent()
    {
        LoadWith(s => { s.layer = 1; s.position = new Vector2(5.5f, 10.5f); s.atk = 30; s.def = 30; });
        Run("click 5 9");
        // The dialog types out one character at a time: one shows at once, the whole line after a
        // second.
        Assert.Equal("站", TextOf("DialogText"));
        Run("wait 1");
        Assert.Equal("站住！想过去先打倒我！", TextOf("DialogText"));
        Run("press Next");
        // Next on the last line closes the dialog and starts the fight; another dialog follows the
        // fight, and skipping it pays the reward.
        Assert.True(Shown("BattleUI") && !Shown("Dialog"));
        Run("wait 4");
        Assert.Equal("你", TextOf("DialogText").Substring(0, 1));
        Assert.Contains("[info] 金币+20 经验+10", Run("press Skip"));
        Assert.Null(Find("k 5 9"));
    }

    [Fact]
    public void KeysTakeScreenshotsAndPause()
    {
        Game.Boot();
        Run("key A", "key A");
        // Each A press writes a screenshot numbered by the jietu counter, which ends at 2.
        Assert.True(File.Exists("截图0.png") && File.Exists("截图1.png"));
        Assert.Equal(2, PlayerPrefs.GetInt("jietu", 0));
        // P pauses play, so 5 seconds do not finish the fight; O resumes it and the reward
        // arrives.
        Run("press StartGame", "click 5 1", "click 5 3", "key P", "wait 5");
        Assert.Equal(0, Save.coin);
        Run("key O", "wait 4");
        Assert.Equal(10, Save.coin);
    }

    [Fact]
    public void CameraWidensOnATallScreen()
    {
        Game.Boot("-screen-width", "1080", "-screen-height", "2340");
        Assert.Contains("[info] 黄钥匙+1", Run("press StartGame", "wait 0.1", "click 5 1"));
        // The last argument compares to 4 decimal places.
        Assert.Equal(12.1875f, Camera.main.orthographicSize, 4);
    }

    [Fact]
    public void MonsterTableIsCopiedOnFirstReadAndSavedBack()
    {
        Game.Boot();
        string copy = Path.Combine(Application.persistentDataPath, "Monster.json");
        // Read does not create the persistent copy; ReadPersistent does, and SaveToPersistent
        // writes the edit back.
        Assert.Equal(6, MonsterList.Read().Count);
        Assert.False(File.Exists(copy));
        var monsters = MonsterList.ReadPersistent();
        Assert.True(File.Exists(copy));
        monsters[0].hp = 1;
        MonsterList.SaveToPersistent(monsters);
        Run("press StartGame", "wait 0.1");
        // The floor uses the edited copy: the label at 5 3 falls from 24 to 0.
        Assert.Equal("0", TextOf("Damage 5 3"));
    }

    [Fact]
    public void HexagonalRuleTileNeighboursAreItsOwnType()
    {
        // The neighbour type is the tile's own type argument.
        Assert.Equal(typeof(int), new HexagonalRuleTile<int>().m_NeighborType);
    }
}
