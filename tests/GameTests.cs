/*
 * End-to-end tests of the Main scene. Each test starts from the fresh scene that GameTest sets up,
 * clicks, touches and waits through Host commands, then checks panels, time scale, HUD text, audio
 * and object positions. Many checks rest on the round clock: after PlayNormal one second has run,
 * and each later wait adds to it. Pools are looked up by name and indexed in child order, so an
 * index always picks the same flower or rock.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void MenuIsPausedWithMusicTitleAndTheSavedHighScore()
    {
        Assert.Equal(0f, Time.timeScale);
        Assert.True(settings.musicMenu.isPlaying);
        Assert.True(settings.mainTitle.gameObject.activeSelf && settings.backgroundUI.gameObject.activeSelf);
        Assert.Equal(new[] { "Main Menu" }, Panels());
        Assert.False(settings.highScoreMenu.gameObject.activeSelf);
        // This is set after the scene has started, so only the menu reached from pause can show
        // it.
        PlayerPrefs.SetFloat("highscore", 700);
        PlayNormal();
        Run("click pause", "click menu");
        Assert.Equal(new[] { "Main Menu" }, Panels());
        Assert.Equal("700", settings.highScoreMenu.score.text);
        Assert.True(settings.highScoreMenu.gameObject.activeSelf);
        // Going back to the menu is expected to put the clock back to its start value.
        Assert.Equal(settings.startTime, GameSettings.GetTime());
    }

    [Fact]
    public void FirstPlayShowsHowToPlayThenPlaysNormal()
    {
        Run("click play");
        Assert.Equal(new[] { "How To Play Normal" }, Panels());
        Assert.True(settings.howToPlayNormalPlayButton.activeSelf);
        Assert.False(settings.howToPlayNormalBackButton.activeSelf);
        Run("click play", "wait 1");
        Assert.Equal(new[] { "HUD" }, Panels());
        Assert.True(settings.enemies.activeSelf && settings.hudScoreContainerUI.activeSelf && settings.musicGame.isPlaying);
        Assert.Equal(1f, Time.timeScale);
        // One second after the round starts, the clock shows 59 seconds left.
        Assert.Equal("00:59", settings.hudTimeUi.text);
        // A second play from the menu skips the how-to-play panel.
        Run("click pause", "click menu", "click play");
        Assert.Equal(new[] { "HUD" }, Panels());
    }

    [Fact]
    public void PracticeIsEasyWithoutEnemiesOrScore()
    {
        Run("click practice");
        Assert.Equal(new[] { "How To Play Easy" }, Panels());
        Assert.True(settings.howToPlayEasyPlayButton.activeSelf);
        Run("click practice");
        Assert.Equal(new[] { "HUD" }, Panels());
        Assert.Equal(GameSettings.GameMode.Easy, settings.gameMode);
        Assert.False(settings.enemies.activeSelf || settings.hudScoreContainerUI.activeSelf);
        // Sixty-one seconds outlast the round, and the time-up sound must be printed exactly once,
        // not on every later frame.
        Assert.Single(Regex.Matches(Printed("wait 61"), "Time Up Sound"));
        Assert.Equal(new[] { "End Screen Easy" }, Panels());
    }

    /// <summary>
    /// Clicks one button, then checks that this panel is the only one shown and that the time scale
    /// matches.
    /// </summary>
    void Shows(string button, string panel, float timeScale)
    {
        Run("click " + button);
        Assert.Equal(new[] { panel }, Panels());
        Assert.Equal(timeScale, Time.timeScale);
    }

    [Fact]
    public void EachButtonShowsItsScreen()
    {
        Shows("about", "About", 0f);
        Shows("back", "Main Menu", 0f);
        // The first practice click opens How To Play Easy and the second starts the round.
        Run("click practice", "click practice");
        Shows("pause", "Pause Menu", 0f);
        Shows("options", "Options", 0f);
        Shows("back", "Pause Menu", 0f);
        // Reached from pause, the how-to-play panel offers a back button in place of a play
        // button.
        Shows("howToPlay", "How To Play Easy", 0f);
        Assert.True(settings.howToPlayEasyBackButton.activeSelf);
        Shows("back", "Pause Menu", 0f);
        Shows("continue", "HUD", 1f);
        Run("click pause");
        Shows("endScreen", "End Screen Easy", 0f);
        // Playing again keeps the mode of the round that ended.
        Shows("playAgain", "HUD", 1f);
        Assert.Equal(GameSettings.GameMode.Easy, settings.gameMode);
    }

    [Fact]
    public void TimerTurnsRedThenEndsTheRoundWithScoreAndFact()
    {
        PlayNormal();
        // PlayNormal's 1 s plus 51.5 s make 52.5 s. That leaves 7.5 s, shown as 00:07 and in red.
        Run("wait 51.5");
        Assert.Equal("00:07", settings.hudTimeUi.text);
        Assert.Equal(Color.red, settings.hudTimeUi.color);
        // Ten more seconds pass the end of the round. No flower was taken, so the end score reads
        // 0.
        string printed = Printed("wait 10");
        Assert.Single(Regex.Matches(printed, "Time Up Sound"));
        Assert.Equal(new[] { "End Screen Normal" }, Panels());
        Assert.Equal("0", settings.endScreenScoreUi.text);
        Assert.Contains(settings.facts.factLabel.text, settings.facts.facts);
    }

    [Fact]
    public void FishCollectsAFlowerForTimeScoreAndComboThenItRespawns()
    {
        PlayNormal();
        Run("wait 5");
        FlowerPickup flower = Pool("Flowers")[0].GetComponent<FlowerPickup>();
        float time = GameSettings.GetTime();
        // Placing the flower on the fish makes the pickup happen within the next 0.1 s.
        flower.transform.position = Fish.transform.position;
        Run("wait 0.1");
        Assert.True(flower.hitSuccessState.activeSelf && flower.sfxSuccess.isPlaying);
        Assert.False(flower.normalState.activeSelf);
        // The first flower adds 25 s while 0.1 s runs off, so the clock gains 24.9 s, checked to
        // one decimal place.
        Assert.Equal(25f - 0.1f, GameSettings.GetTime() - time, 1);
        Assert.Equal("500", settings.hudScoreUi.text);
        Assert.Equal("1x", settings.comboUI.text);
        Assert.True(Fish.comboAnimation.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(GameSettings.IsPlaying);
        Run("wait 0.5");
        // Half a second later the combo label is still fully shown. By two seconds it has faded to
        // 0, and the flower is back in its normal state 5 to 21 units from the fish.
        Assert.Equal(1f, settings.comboUI.alpha);
        Run("wait 1.5");
        Assert.True(flower.normalState.activeSelf);
        Assert.False(flower.hitSuccessState.activeSelf);
        Assert.InRange(Vector3.Distance(flower.transform.position, Fish.transform.position), 5f, 21f);
        Assert.Equal(0f, settings.comboUI.alpha);
    }

    [Fact]
    public void TouchSteersTheFishTheCameraFollowsAndADoubleTapBoosts()
    {
        PlayNormal();
        // A touch at x 700 of the 720-wide screen, at mid height, turns the fish to face +x and
        // moves both it and the camera to the right.
        Run("touch 700 640 1");
        Transform fish = Fish.transform;
        Assert.True(fish.position.x > 0.5f && fish.up.x > 0.9f);
        Assert.True(Find("Main Camera").position.x > 0.2f);
        // This tap follows the touch and counts as a double tap. The boost runs the animator at
        // three times speed and ends within 3 s.
        Run("tap 700 640");
        Assert.True(Fish.boostAnimation.activeSelf && Fish.sfxBoost.isPlaying);
        Assert.Equal(3f, Fish.GetComponent<Animator>().speed);
        Run("wait 3");
        Assert.False(Fish.boostAnimation.activeSelf);
        Assert.Equal(1f, Fish.GetComponent<Animator>().speed);
        // Putting the boat on the fish gives a shock that clears within 2 s.
        Find("Boat").position = fish.position;
        Run("wait 0.1");
        Assert.True(Fish.shockAnimation.activeSelf);
        Run("wait 2");
        Assert.False(Fish.shockAnimation.activeSelf);
        Run("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SoundButtonsToggleMusicAndSfx()
    {
        // Each music click switches the menu music and the button's on and off states.
        Run("click options", "click music");
        SoundButton music = Find("music").GetComponent<SoundButton>();
        Assert.False(settings.musicMenu.isPlaying);
        Assert.True(music.offState.activeSelf);
        Assert.False(music.onState.activeSelf);
        Run("click music");
        Assert.True(settings.musicMenu.isPlaying && music.onState.activeSelf);
        Run("click sfx");
        // The sfx click turns sound effects off. Stopping the button sound here lets the last
        // check show that the back click plays none.
        settings.sfxButton.Stop();
        Run("click back");
        Assert.False(settings.sfxButton.isPlaying);
    }

    [Fact]
    public void ShareLogsInThenPostsTheHighScore()
    {
        PlayerPrefs.SetFloat("highscore", 1234);
        // The first share is posted only after a short wait, and the second within its own click.
        // Each prints the post with the saved score exactly once.
        Assert.Single(Regex.Matches(Printed("click twitter", "wait 0.1"), @"\[twitter\] I just scored 1234 "));
        Assert.Single(Regex.Matches(Printed("click twitter"), @"\[twitter\] I just scored 1234 "));
    }

    [Fact]
    public void PoolIsBuiltFromItsChildrenAndPlacedAgainOnMenu()
    {
        GameObject[] flowers = Pool("Flowers");
        Assert.Equal(new[] { "Flower 1", "Big Flower 1", "Flower 1 2", "Big Flower 1 2" }, flowers.Select(f => f.name));
        GameObject[] shown = flowers.Where(f => f.activeSelf).ToArray();
        Assert.NotEmpty(shown);
        // Every shown flower sits above y = 0, and its bounds meet no shown flower's but its own.
        Assert.All(shown, f => Assert.True(f.transform.position.y > 0f));
        Assert.All(shown, f => Assert.Single(shown, g => g.renderer.bounds.Intersects(f.renderer.bounds)));
        PlayNormal();
        // A flower moved far away is placed again, 5 to 21 units from the origin, when play
        // returns to the menu.
        flowers[0].transform.position = new Vector3(100f, 100f, 0f);
        Run("click pause", "click menu");
        Assert.InRange(flowers[0].transform.position.magnitude, 5f, 21f);
    }

    [Fact]
    public void EachRockGetsARandomShapeBeforeItIsPlaced()
    {
        GameObject[] rocks = Pool("Rocks");
        foreach (GameObject rock in rocks)
        {
            var path = rock.GetComponent<Ferr2D_Path>().pathVerts;
            Assert.InRange(path.Count, 3, 6);
            // Each rock path has 3 to 6 points and is as wide as its rendered bounds. Its radii
            // lie within 1 unit of each other.
            Assert.Equal(path.Max(v => v.x) - path.Min(v => v.x), rock.renderer.bounds.size.x, 3);
            float[] radii = path.Select(v => ((Vector3)v).magnitude).ToArray();
            Assert.True(radii.Max() - radii.Min() <= 1f);
        }
        GameObject[] shown = rocks.Where(r => r.activeSelf).ToArray();
        Assert.All(shown, r => Assert.Single(shown, g => g.renderer.bounds.Intersects(r.renderer.bounds)));
    }

    [Fact]
    public void BackgroundTilesFillTheViewFollowThePlayerAndAreMadeAgain()
    {
        Transform background = settings.background.transform;
        // The background has the same child count before play and after the menu. Its top tile
        // also returns to the same height, so the tiles are made again and not left where the
        // player took them.
        Assert.Equal(1 + 5 * 6, background.childCount);
        PlayNormal();
        // Moving the fish 40 units up makes tiles appear above the old top within 2 s.
        Fish.transform.position = new Vector3(0f, 40f, 0f);
        float top = background.Cast<Transform>().Max(t => t.position.y);
        Run("wait 2");
        Assert.True(background.Cast<Transform>().Max(t => t.position.y) > top);
        Run("click pause", "click menu");
        Assert.Equal(1 + 5 * 6, background.childCount);
        Assert.Equal(top, background.Cast<Transform>().Max(t => t.position.y));
    }

    [Fact]
    public void BoatCrossesTheTouchBackgroundAndLogsAHit()
    {
        PlayNormal();
        Transform boat = Find("Boat");
        Bounds area = Find("Touch Background").renderer.bounds;
        float y = boat.position.y;
        Run("wait 1");
        // The boat falls 5 units in the first second. Three seconds later it is above the touch
        // area and within its width, so it has come back in from the top.
        Assert.Equal(y - 5f, boat.position.y, 1);
        Run("wait 3");
        Assert.True(boat.position.y > area.max.y);
        Assert.InRange(boat.position.x, area.min.x, area.max.x);
        boat.position = Fish.transform.position;
        Assert.Contains("hit by boat", Printed("wait 0.1"));
    }

    [Fact]
    public void JellyfishBuildsItsHingedTentacle()
    {
        Transform jelly = Pool("Jellyfish")[0].transform;
        // The jellyfish has five children: a hidden first one and a tentacle. The tentacle's first
        // link is hinged to the body, and the next hangs below it and is hinged to it.
        Assert.Equal(1 + 4, jelly.childCount);
        Assert.False(jelly.GetChild(0).gameObject.activeSelf);
        Assert.Same(jelly.GetComponent<Rigidbody>(), jelly.GetChild(1).GetComponent<HingeJoint>().connectedBody);
        Assert.Same(jelly.GetChild(1).GetComponent<Rigidbody>(), jelly.GetChild(2).GetComponent<HingeJoint>().connectedBody);
        Assert.True(jelly.GetChild(2).localPosition.y < jelly.GetChild(1).localPosition.y);
    }

    [Fact]
    public void ShadowIsADarkBareCopyThatFollows()
    {
        Transform boat = Find("Boat");
        GameObject shadow = boat.GetChild(0).gameObject;
        Assert.Equal("Shadow", shadow.name);
        // The shadow keeps no colliders, scripts or rigid bodies and is tinted black at 0.2 alpha.
        Assert.Empty(shadow.GetComponentsInChildren<Collider>());
        Assert.Empty(shadow.GetComponentsInChildren<MonoBehaviour>());
        Assert.Empty(shadow.GetComponentsInChildren<Rigidbody>());
        Assert.Equal(new Color(0f, 0f, 0f, 0.2f), shadow.GetComponent<Uni2DSprite>().VertexColor);
        PlayNormal();
        // It follows the boat at 0.5 to the right, 0.5 down and +1 on z.
        Near(boat.position + new Vector3(0.5f, -0.5f, 1f), shadow.transform.position);
    }

    [Fact]
    public void FloatingObjectSwaysAroundItsStart()
    {
        Transform lily = Find("Lily Pad");
        Vector3 start = lily.position;
        PlayNormal();
        Assert.NotEqual(start, lily.position);
        // After a second of play the pad has left its start point but stays within 2.9 units of
        // it.
        Assert.InRange((lily.position - start).magnitude, 0f, 2.9f);
    }

    [Fact]
    public void TouchBackgroundCoversTheViewAndTheEdgeSnapsToIt()
    {
        Transform touch = Find("Touch Background");
        // The width is 21 × 720 / 1280 = 11.8125, so the 21-high background keeps the shape of the
        // 720 × 1280 screen.
        Near(new Vector3(21f * 720 / 1280, 21f, 1f), touch.localScale);
        Transform edge = Find("Edge");
        // The edge sits 10.5 below the background's centre, half its height, and is just as wide.
        Near(touch.position - new Vector3(0f, 10.5f, 0f), edge.position);
        Assert.Equal(touch.renderer.bounds.size.x, edge.localScale.x, 3);
    }

    [Fact]
    public void RockPlaysItsSoundWhenThePlayerEntersWhileSfxIsOn()
    {
        PlayNormal();
        // The first rock with a TriggerSFX is used and made active, since a pooled rock may be
        // hidden.
        GameObject rock = Pool("Rocks").First(r => r.GetComponent<TriggerSFX>());
        rock.SetActive(true);
        rock.transform.position = Fish.transform.position;
        Run("wait 0.1");
        Assert.True(rock.GetComponent<AudioSource>().isPlaying);
        // With sfx off, leaving the rock and entering it again must not play its sound.
        GameSettings.sfxOn = false;
        rock.GetComponent<AudioSource>().Stop();
        rock.transform.position = new Vector3(50f, 50f, 0f);
        Run("wait 0.1");
        rock.transform.position = Fish.transform.position;
        Run("wait 0.1");
        Assert.False(rock.GetComponent<AudioSource>().isPlaying);
    }
}
