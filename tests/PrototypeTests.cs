/*
 * Tests of the Prototype and Splash scenes. GameTest's constructor starts each test fresh with the
 * scene name. The Prototype tests click with the mouse and check the marker, the fish and the
 * camera. The Splash test checks the fade colour over time and that Main loads once.
 */
using UnityEngine;
using Xunit;

public class PrototypeTests : GameTest
{
    /// <summary>
    /// The point on z = 0 where a click at screen (720, 1280) is expected to land: 5 × 720 / 1280 =
    /// 2.8125 across and 5 up.
    /// </summary>
    static readonly Vector3 topRight = new Vector3(5f * 720 / 1280, 5f, 0f);

    public PrototypeTests() : base("Prototype") { }

    [Fact]
    public void ClickMovesTheMarkerToThePointOnZ0()
    {
        Run("mouse 720 1280");
        Near(topRight, Find("Marker").position);
        // A click in a frame shorter than the physics step still counts.
        Input.mousePosition = Vector3.zero;
        Input.buttonsDown.Add("Fire1");
        Engine.Frame(Time.fixedDeltaTime / 4);
        Near(-topRight, Find("Marker").position);
    }

    [Fact]
    public void FishEasesTowardTheMarkerFacesItAndFeedsItsAnimator()
    {
        Run("mouse 720 1280", "wait 0.5");
        Transform fish = Find("Fish");
        // After half a second the fish is still 1 to 5 units short of the marker but already
        // points at it.
        Assert.InRange(Vector3.Distance(fish.position, topRight), 1f, 5f);
        Assert.True(Vector3.Dot(fish.up, (topRight - fish.position).normalized) > 0.99f);
        Vector3 before = fish.position;
        Run("wait 0.02");
        // The animator's speed value is the distance moved in the last 0.02 s times 15.
        Assert.Equal((fish.position - before).magnitude * 15, fish.GetComponent<Animator>().GetFloat("speed"), 3);
    }

    [Fact]
    public void CameraEasesTowardTheFishAtZMinus10()
    {
        Run("mouse 720 1280", "wait 1");
        Vector3 camera = Find("Main Camera").position;
        Assert.True(camera.x > 0.1f && camera.y > 0.1f && camera.y < Find("Fish").position.y);
        Assert.Equal(-10f, camera.z);
    }
}

public class SplashTests : GameTest
{
    public SplashTests() : base("Splash") { }

    [Fact]
    public void FadesInHoldsFadesOutAndLoadsMainOnce()
    {
        UITexture splash = Find("Splash").GetComponent<UITexture>();
        Run("wait 0.3");
        // The splash is black at 0.3 s and white from 1.3 s to 4.3 s, and Main has loaded by 6.3
        // s. Six seconds later the same GameSettings is still there, so Main was not loaded twice.
        Assert.Equal(Color.black, splash.color);
        Run("wait 1");
        Assert.Equal(Color.white, splash.color);
        Run("wait 3");
        Assert.Equal(Color.white, splash.color);
        Run("wait 2");
        Assert.Equal("Main", Engine.scene);
        GameSettings main = Object.FindObjectOfType<GameSettings>();
        Run("wait 6");
        Assert.Same(main, Object.FindObjectOfType<GameSettings>());
        // Without the fade in, it still holds, fades out and loads Main.
        Engine.Load("Splash");
        Object.FindObjectOfType<FadeInOut>().fadeIn = false;
        Run("wait 5");
        Assert.Equal("Main", Engine.scene);
    }
}
