/*
 * Checks the game's rules on small cases. Most tests use Small.png and reach private members by
 * reflection where needed. Tile turns a column and a row counted from the image's top into a world
 * position: Tile(10, 1) is (5, y, -85), the ball's start.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules that the game rests on. Small.png: start at column 10 of row 1 with three collectibles below it,
/// the spawner at row 6, walls at columns 4-7 and 13-16 of row 8, teleports of blue 100 and 200 at row 1 whose
/// gates stand crosswise at row 10.</summary>
public class RuleTests {
    /// <summary>World position of the tile at the column and the row from the image's top.</summary>
    static Vector3 Tile (int column, int row, float y) => new Vector3(105 - 10 * column, y, 10 * row - 95);

    [Fact]
    public void BuilderReadsEachTileByItsColours () {
        Play.Load("Main", "Small.png");
        // The array's rows count from the image's bottom, so the row r counted from the top is
        // Array[20 - r] and the image has 21 rows.
        int[] Row (int row) => LabyrintheBuilder.Array[20 - row];
        // Columns 3 to 8 of row 8 read 0, 1, 1, 1, 1, 0: walls at columns 4 to 7.
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 0 }, Row(8)[3..9]);
        Assert.Equal(1, Row(0)[10]);
        // The teleport's tile reads 1 in the array and its gate's tile 0.
        Assert.Equal(new[] { 1, 0 }, new[] { Row(1)[3], Row(10)[3] });
        Assert.Equal(Tile(10, 1, 51.17941f), Play.Ball.position);
        Assert.Equal(Tile(10, 6, 61.47504f), Play.Layer("ZombieSpawner").Single().transform.position);
        Assert.Equal(3, Kata_Game.totalPickable);
        // Every collectible lies within 2.5 of x 5, column 10.
        Assert.All(Play.Layer("Pickable"), p => Assert.Equal(5, p.transform.position.x, 2.5f));
        var gates = UnityEngine.Object.FindObjectsOfType(typeof(Kata_Teleport)).Cast<Kata_Teleport>()
            .ToDictionary(t => t.transform.position.x, t => t.m_Gate.transform.position);
        // Crosswise: the teleport at column 3 leads to the gate at column 17, and the one at 17 to
        // the gate at 3.
        Assert.Equal(Tile(17, 10, 47.23093f), gates[Tile(3, 1, 0).x]);
        Assert.Equal(Tile(3, 10, 47.23093f), gates[Tile(17, 1, 0).x]);
    }

    [Fact]
    public void ZombiePathStepsOverEmptyTilesOnlyAndIsEmptyForItsOwnTile () {
        Play.Load("Main", "Small.png");
        Play.Run("frames 2");
        var zombie = (Kata_Zombie)UnityEngine.Object.FindObjectsOfType(typeof(Kata_Zombie)).Single();
        var find = typeof(Kata_Zombie).GetMethod("FindPath", BindingFlags.NonPublic | BindingFlags.Instance);
        // The list is read once and checked after each call, so the test relies on FindPath
        // refilling this same list.
        var path = (List<Vector3>)typeof(Kata_Zombie).GetField("m_WayPoint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(zombie);
        find.Invoke(zombie, new object[] { new Point(5, 5), new Point(5, 5) });
        Assert.Empty(path);
        find.Invoke(zombie, new object[] { new Point(5, 13), new Point(5, 11) });
        // Each waypoint is turned back into array indices: (105 - x) / 10 for the column and (105
        // - z) / 10 for the row from the bottom. The start (5, 13) is put in front.
        var tiles = path.Select(p => (x: Mathf.RoundToInt((105 - p.x) / 10), y: Mathf.RoundToInt((105 - p.z) / 10))).Prepend((x: 5, y: 13)).ToList();
        Assert.Equal((5, 11), tiles.Last());
        Assert.All(tiles, t => Assert.Equal(0, LabyrintheBuilder.Array[t.y][t.x]));
        // Every step moves exactly one tile, up, down or sideways.
        Assert.All(tiles.Zip(tiles.Skip(1)), s => Assert.Equal(1, Mathf.Abs(s.First.x - s.Second.x) + Mathf.Abs(s.First.y - s.Second.y)));
    }

    [Fact]
    public void PercentageRaisesTheZombieLevelAtThirtyAndSeventyAndNeverLowersIt () {
        Play.Load("Main");
        // With 20 pickables, 14 left is 30% and level 1, 7 left is 65% and still level 1, and 6
        // left is 70% and level 2. 20 left drops the percentage to 0 but keeps level 2.
        foreach (var (left, percent, level) in new[] { (14, 30, 1), (7, 65, 1), (6, 70, 2), (20, 0, 2) }) {
            Kata_Game.PickableToCollect = left;
            Play.Run("frames 1");
            Assert.Equal((percent, level), (Kata_Game.PickablePercentage, Kata_Game.ZombieLevel));
        }
    }

    [Theory]
    [InlineData(Kata_ZombieSpawner.ZombieType.ZOMBIE_SMALL, 1, true)]
    [InlineData(Kata_ZombieSpawner.ZombieType.ZOMBIE_MIDDLE, 1, false)]
    [InlineData(Kata_ZombieSpawner.ZombieType.ZOMBIE_MIDDLE, 2, true)]
    [InlineData(Kata_ZombieSpawner.ZombieType.ZOMBIE_BIG, 2, false)]
    public void ZombieIsAbsorbedOnlyFromItsLevelElseItKills (Kata_ZombieSpawner.ZombieType type, int level, bool absorbed) {
        Play.Load("Main");
        Play.Run("frames 1");
        Kata_Game.ZombieLevel = level;
        var spawner = (Kata_ZombieSpawner)UnityEngine.Object.FindObjectsOfType(typeof(Kata_ZombieSpawner)).Single();
        // Spawned at Tile(12, 1), near the ball's start. Last picks the newest object on that
        // zombie's layer.
        spawner.SpawnZombie(Tile(12, 1, 0), type);
        var zombie = Play.Layer(new[] { "ZombieSmall", "ZombieMiddle", "ZombieBig" }[(int)type]).Last();
        Play.Run("frames 1");
        Play.Move(zombie.transform.position);
        // Absorbed means moved to the SimpleObject layer and parented to the ball; otherwise the
        // game is over.
        Assert.Equal(absorbed, zombie.layer == Kata_Game.SimpleObjectLayerIndex && zombie.transform.parent == Play.Ball);
        Assert.Equal(!absorbed, Kata_Game.GameOver);
    }

    [Fact]
    public void ExitCountsOnlyAtHundredPercentAndOnlyOnce () {
        Play.Load("Main", "Small.png");
        var exit = Play.Layer("ZombieSpawner").Single().transform.position;
        // At less than 100% the exit tile ends nothing.
        var output = Play.Move(exit);
        Assert.False(Kata_Game.GameOver);
        foreach (var pickable in Play.Layer("Pickable")) Play.Move(pickable.transform.position);
        // Reaching the exit, leaving to Tile(10, 15) and coming back must still give a single win.
        output += Play.Move(exit) + Play.Move(Tile(10, 15, 0)) + Play.Move(exit);
        Assert.Single(output.Split('\n'), line => line == "sound: Win");
    }

    [Fact]
    public void SignInTakesIdNameAndTokenAndANonNumericIdLeavesZero () {
        Play.Load("Menu");
        var id = typeof(KAPI).GetField("userId", BindingFlags.NonPublic | BindingFlags.Instance);
        // "12|carol|t" sets the id to 12. "x|bob|t" leaves it 0 and still shows the name. "3|dan"
        // has no token, so the call throws and the name stays "bob".
        Play.Run("send KAPI OnKongregateAPILoaded 12|carol|t");
        Assert.Equal(12, id.GetValue(KAPI.Instance));
        Play.Run("send KAPI OnKongregateAPILoaded x|bob|t");
        Assert.Equal((0, "bob"), ((int)id.GetValue(KAPI.Instance), Play.Find("KAPI").GetComponent<TextMesh>().text));
        Assert.Contains("exception in KAPI.OnKongregateAPILoaded: IndexOutOfRangeException", Play.Run("send KAPI OnKongregateAPILoaded 3|dan"));
        Assert.Equal("bob", Play.Find("KAPI").GetComponent<TextMesh>().text);
    }

    /// <summary>
    /// 370 wraps to 10 and -370 to -10. 100 clamps to 80. 750 wraps to 390, which is still above 80
    /// and clamps to 80.
    /// </summary>
    [Theory]
    [InlineData(370, 10)]
    [InlineData(-370, -10)]
    [InlineData(100, 80)]
    [InlineData(750, 80)]
    public void ClampAngleWrapsOneTurnThenClamps (float angle, float expected) =>
        Assert.Equal(expected, Kata_Camera.ClampAngle(angle, -20, 80));
}
