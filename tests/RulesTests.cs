/*
 * Tests of the game rules, called directly: time and score per flower, the high score kept by the
 * end screen, the Utilities helpers, pool respawning, flower hits and rock shapes. Most start a
 * normal round with PlayNormal, then call GameSettings or Utilities methods without Host commands
 * and read the results from the HUD or the objects.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the game rests on.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void TimeAddedShrinksForEachFlowerDownToAFloorAndFlashesGreen()
    {
        PlayNormal();
        // Each flower adds 5 s less than the one before it, but never less than 5 s.
        foreach (float added in new[] { 25f, 20f, 15f, 10f, 5f, 5f })
        {
            float before = GameSettings.GetTime();
            settings.AddTime();
            Assert.Equal(added, GameSettings.GetTime() - before, 3);
        }
        Run("wait 1.2");
        // The 59 s left after PlayNormal plus 25 + 20 + 15 + 10 + 5 + 5 = 80 give 139 s. After 1.2
        // s, 137.8 s remain, shown as 02:17. The text is green just after time is added and white
        // a second later.
        Assert.Equal("02:17", settings.hudTimeUi.text);
        Assert.Equal(Color.green, settings.hudTimeUi.color);
        Run("wait 1");
        Assert.Equal(Color.white, settings.hudTimeUi.color);
        // A new round starts the time bonus at 25 s again.
        Run("click pause", "click menu", "click play");
        float start = GameSettings.GetTime();
        settings.AddTime();
        Assert.Equal(25f, GameSettings.GetTime() - start, 3);
    }

    [Fact]
    public void ScoreIsTimesTheComboAndOnlyInNormal()
    {
        PlayNormal();
        settings.AddScore(true, 500);
        settings.AddScore(true, 500);
        settings.AddScore(true, 500);
        // Each flower multiplies 500 by the rising combo: 500 + 1000 + 1500 = 3000.
        Assert.Equal("3000", settings.hudScoreUi.text);
        Assert.Equal("3x", settings.comboUI.text);
        Run("click pause", "click menu", "click practice");
        settings.AddScore(true, 500);
        Assert.Equal("0", settings.hudScoreUi.text);
    }

    [Fact]
    public void EndScreenSavesOnlyAHigherHighScore()
    {
        PlayerPrefs.SetFloat("highscore", 1000);
        PlayNormal();
        settings.AddScore(true, 500);
        Run("click pause", "click endScreen");
        Assert.Equal("500", settings.endScreenScoreUi.text);
        // 500 is below the saved 1000, so the high score label keeps showing 1000.
        Assert.Equal("1000", settings.endScreenHighScoreUi.text);
        Run("click playAgain");
        // Playing again resets the combo, so two flowers give 500 + 1000 = 1500. This beats 1000
        // and is saved.
        settings.AddScore(true, 500);
        settings.AddScore(true, 500);
        Run("click pause", "click endScreen");
        Assert.Equal("1500", settings.endScreenHighScoreUi.text);
        Assert.Equal(1500f, PlayerPrefs.GetFloat("highscore"));
    }

    [Fact]
    public void SteeringAngleIsSignedByTheNormal()
    {
        // Measured around the forward normal, turning from up to left gives +90, to right gives
        // -90, and to down gives 180.
        Assert.Equal(90f, Utilities.AngleSigned(Vector3.up, -Vector3.right, Vector3.forward), 3);
        Assert.Equal(-90f, Utilities.AngleSigned(Vector3.up, Vector3.right, Vector3.forward), 3);
        Assert.Equal(180f, Utilities.AngleSigned(Vector3.up, -Vector3.up, Vector3.forward), 3);
    }

    [Fact]
    public void OverlapIsPaddedAndMoveToHidesOnlyWhenTheSpotOverlaps()
    {
        var box = new Bounds(Vector3.zero, Vector3.one);
        // Boxes 0.4 apart on x still count as overlapping, and the z offset of 5 is not counted.
        // At 0.6 apart they do not overlap.
        Assert.True(Utilities.CheckInside(box, new[] { new Bounds(new Vector3(1.4f, 0f, 5f), Vector3.one) }, Vector3.zero));
        Assert.False(Utilities.CheckInside(box, new[] { new Bounds(new Vector3(1.6f, 0f, 0f), Vector3.one) }, Vector3.zero));

        GameObject flower = Pool("Flowers")[0];
        var blocker = new GameObject("Blocker");
        blocker.AddComponent<Renderer>().size = new Vector3(100f, 100f, 1f);
        // A 100 by 100 blocker leaves no free spot, so the flower is hidden. With no blockers it
        // is shown again.
        Utilities.MoveTo(flower, new[] { blocker }, Fish.transform, 180f, 6f, 20f);
        Assert.False(flower.activeSelf);
        Utilities.MoveTo(flower, new GameObject[0], Fish.transform, 180f, 6f, 20f);
        Assert.True(flower.activeSelf);
    }

    [Fact]
    public void PoolRespawnsOnlyWhatIsBehindAndBeyondItsDistance()
    {
        Run("click practice", "click practice");
        GameObject[] flowers = Pool("Flowers");
        // Indices 0 and 2 are the small flowers and 1 and 3 the big ones. The small one 40 below
        // is expected to shrink and then be placed 6 to 20 units away above y = 0. The big one 40
        // below and the small one 40 above stay put. The big one 60 below is placed 10 to 30 units
        // away.
        Vector3[] placed = { new Vector3(0f, -40f, 0f), new Vector3(0f, -40f, 0f), new Vector3(0f, 40f, 0f), new Vector3(0f, -60f, 0f) };
        for (int i = 0; i < flowers.Length; i++)
        {
            flowers[i].SetActive(true);
            flowers[i].transform.position = placed[i];
        }
        Run("wait 5.1");
        Assert.True(flowers[0].transform.localScale.x < 1f);
        Run("wait 8");
        Assert.True(flowers[0].transform.position.y > 0f);
        Assert.InRange(flowers[0].transform.position.magnitude, 6f, 20f);
        Assert.Equal(Vector3.one, flowers[0].transform.localScale);
        Assert.Equal(placed[1], flowers[1].transform.position);
        Assert.Equal(placed[2], flowers[2].transform.position);
        Assert.InRange(flowers[3].transform.position.magnitude, 10f, 30f);
        Assert.True(flowers[3].transform.position.y > 0f);
    }

    [Fact]
    public void FlowerIgnoresHitsJustAfterAResetAndAnEnemyGivesNoTimeOrScore()
    {
        PlayNormal();
        FlowerPickup flower = Pool("Flowers")[0].GetComponent<FlowerPickup>();
        Transform boat = Find("Boat");
        flower.gameObject.SetActive(true);
        // Right after Reset, a hit from the boat is ignored. After 0.3 s away the next hit counts
        // as a fail and adds no score.
        flower.SendMessage("Reset");
        flower.transform.position = boat.position;
        Run("wait 0.1");
        Assert.True(flower.normalState.activeSelf);
        flower.transform.position = new Vector3(50f, 50f, 0f);
        Run("wait 0.3");
        float time = GameSettings.GetTime();
        flower.transform.position = boat.position;
        Run("wait 0.05");
        Assert.True(flower.hitFailState.activeSelf && flower.sfxFail.isPlaying);
        Assert.False(flower.normalState.activeSelf);
        Assert.Equal("0", settings.hudScoreUi.text);
        Assert.True(GameSettings.GetTime() < time);
    }

    [Fact]
    public void RandomTerrainMakesRadiusTimesDetailPoints()
    {
        RandomTerrain rock = Pool("Rocks")[0].GetComponent<RandomTerrain>();
        // Radius 2.5 with detail 0 gives five points, each exactly 2.5 from the centre. Radius 0
        // gives none, and the same list object is left empty.
        rock.GenerateShape(2.5f, 0f);
        var path = rock.GetComponent<Ferr2D_Path>().pathVerts;
        Assert.Equal(5, path.Count);
        Assert.All(path, v => Assert.Equal(2.5f, ((Vector3)v).magnitude, 3));
        rock.GenerateShape(0f, 1f);
        Assert.Empty(path);
    }
}
