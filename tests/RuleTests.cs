using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the damage a monster's label promises, and the path finding.</summary>
public class RuleTests : GameTest
{
    // Hero atk 20, def 20, hp 1000 on floor 1, next to the monster.
    [Theory]
    [InlineData(5.5f, 5.5f, 6, 120, "魔法:减少100血")]     // mage: 4 strikes of 5, then 100 flat magic
    [InlineData(5.5f, 3.5f, 4, 250, "魔法:减少四分之一血")]  // bat: its strikes do nothing, a quarter of 1000 as magic
    public void LabelDamageIsWhatTheBattleDeals(float heroX, float heroY, int monsterY, int damage, string magic)
    {
        LoadWith(s => { s.layer = 1; s.position = new Vector2(heroX, heroY); s.atk = 20; s.def = 20; s.圣光微 = true; });
        Assert.Equal(damage.ToString(), TextOf("Damage 5 " + monsterY));
        Run("drag SecretBook 5 " + monsterY);
        Assert.Equal(magic, TextOf("MonsterMagic"));
        Run("press CloseMonsterInfo", "click 5 " + monsterY, "wait 5");
        Assert.Equal(1000 - damage, Save.hp);
        Assert.Null(Find("Damage 5 " + monsterY));
    }

    XZFAStar FloorZeroPaths()
    {
        Game.Boot();
        Run("press StartGame", "wait 0.1");
        return new XZFAStar(11, 12, LayersManager.Instance.nowLayer);
    }

    static string Cells(List<XZFAStarNode> way)
    {
        return string.Join(" ", way.Select(n => n.x + "," + n.y));
    }

    [Fact]
    public void ItemsAreWalkedOverAndMonstersReachedOnlyAsTheTarget()
    {
        XZFAStar paths = FloorZeroPaths();
        Assert.Equal("5,2 5,1 5,0", Cells(paths.FindWay(new Vector2(5, 0), new Vector2(5, 2))));
        List<XZFAStarNode> toMonster = paths.FindWay(new Vector2(5, 0), new Vector2(5, 3));
        Assert.Equal("5,3 5,2 5,1 5,0", Cells(toMonster));
        Assert.Equal(3, toMonster[0].g);
        List<XZFAStarNode> around = paths.FindWay(new Vector2(1, 3), new Vector2(1, 5));
        Assert.Equal("1,5", Cells(around.Take(1).ToList()));
        Assert.DoesNotContain(around, n => n.x == 1 && n.y == 4);
    }

    [Fact]
    public void WallsAndDoorsBlockAndNoPathGivesNull()
    {
        XZFAStar paths = FloorZeroPaths();
        Assert.NotNull(paths.FindWay(new Vector2(3, 5), new Vector2(3, 4)));
        Assert.Null(paths.FindWay(new Vector2(3, 5), new Vector2(3, 3)));
        Assert.Null(paths.FindWay(new Vector2(5, 0), new Vector2(0, 0)));
    }
}
