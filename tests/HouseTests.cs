/*
 * Checks the House scene's interaction and its threats: the light switch, losing with the text of
 * the broken rule, the figure's states, how it moves around obstacles, images that appear and
 * fade, and the camera image effects. Each test restarts the scene with Play.Scene and drives it
 * with commands and waits, reading back what the engine wrote, component fields,
 * Application.loadedLevelName and the materials recorded by Graphics.
 */
using UnityEngine;
using Xunit;

public class HouseTests
{
    [Fact]
    public void LightSwitchTogglesEveryLightWhenAimedAt()
    {
        Play.Scene("House");
        // One frame lets the aim at the switch register, so the prompt is shown before the first
        // click.
        Play.Do("wait 0.1");
        Assert.True(Play.Wrote("shows label \"Press LMB to interact\""));
        Play.Do("press Mouse0");
        // A click on the switch turns every light off, and a second click turns them all on again,
        // each with its own switch sound.
        Assert.All(Scenes.lights, light => Assert.False(light.light.enabled));
        Assert.True(Play.Wrote("sound switchOff at LightSwitch"));
        Play.Do("press Mouse0");
        Assert.All(Scenes.lights, light => Assert.True(light.light.enabled));
        Assert.True(Play.Wrote("sound switchOn at LightSwitch"));

        // After turning the view away the prompt is hidden, and a click no longer changes the
        // lights.
        Play.Do("mouse 3 0", "wait 1", "press Mouse0");
        Assert.True(Play.Wrote("hides label"));
        Assert.All(Scenes.lights, light => Assert.True(light.light.enabled));
    }

    [Theory]
    [InlineData("", "You must not turn the lights on!")]
    [InlineData("goto 0 1 -10", "You must not go outside of the house!")]
    public void BreakingARuleAfterTheRitualLosesWithItsText(string breaking, string text)
    {
        // The condition is a static field, so it is reset before the scene, or a loss from a
        // former test could carry over.
        RulesNotBreak.condition = RulesBreakCondition.None;
        Play.Scene("House");
        Play.Do("wait 1");
        // In the second case the lights are turned off first, so only going outside breaks a rule;
        // in the first case the lights stay on.
        if (breaking != "") Play.Do("press Mouse0", breaking);
        // Before the ritual neither rule loses the game, even after ten seconds.
        Play.Do("wait 10");
        Assert.Equal("House", Application.loadedLevelName);

        Play.Do("ritual", "wait 1.9");
        // The rule about the lights breaks 2.1 seconds after the ritual, and the one about going
        // outside 5.1 seconds after it; each time, 0.2 seconds earlier the House scene is still
        // loaded.
        if (breaking != "") Play.Do("wait 3");
        Assert.Equal("House", Application.loadedLevelName);
        Play.Do("wait 0.2");
        Assert.Equal("Lose", Application.loadedLevelName);
        // The rule text is set on the Lose scene some time after it loads, and 1.1 seconds is
        // enough.
        Play.Do("wait 1.1");
        Assert.Equal(text, Play.Get<TextMesh>("RulesText").text);
    }

    [Fact]
    public void TheFigureChangesStateWithTimeAndChasesInFive()
    {
        Play.Scene("House");
        MidnightManAI ai = Scenes.figure.GetComponent<MidnightManAI>();
        Play.Do("wait 1");
        Assert.Equal(MMState.zero, ai.state);
        Vector3 at = Scenes.figure.transform.position;
        // The figure stands one unit above one of the fixed spawn points and faces the player.
        Assert.Contains(ai.certainSpawnLocations, spawn => Vector3.Distance(spawn.position + new Vector3(0, 1, 0), at) < 0.01f);
        Vector3 facing = Scenes.figure.transform.forward, toPlayer = (Scenes.player.transform.position - at).normalized;
        Assert.True(Vector3.Distance(facing, toPlayer) < 0.01f);

        // Setting the counter to 299.9 makes the next 0.2 seconds carry it past 300, which brings
        // state five, in which the figure closes in by more than 0.3 units in two seconds.
        ai.counter = 299.9f;
        Play.Do("wait 0.2");
        Assert.Equal(MMState.five, ai.state);
        float before = Vector3.Distance(Scenes.figure.transform.position, Scenes.player.transform.position);
        Play.Do("wait 2");
        Assert.True(Vector3.Distance(Scenes.figure.transform.position, Scenes.player.transform.position) < before - 0.3f);

        // In the same way, 599.9 crosses 600 into state ten, and 899.9 crosses 900 into state
        // fifteen.
        ai.counter = 599.9f;
        Play.Do("wait 0.2");
        Assert.Equal(MMState.ten, ai.state);
        ai.counter = 899.9f;
        Play.Do("wait 0.2");
        Assert.Equal(MMState.fifteen, ai.state);
    }

    [Fact]
    public void TheFigureLeavesAnObstacleAheadButNotThePlayer()
    {
        Play.Scene("House");
        Play.Do("wait 1");
        // The figure at z 5 faces the origin, and the player stands at z 3 in its way; it stays at
        // z 5.
        Scenes.figure.transform.position = new Vector3(0, 1, 5);
        Scenes.figure.transform.LookAt(new Vector3(0, 1, 0));
        Play.Do("goto 0 1 3", "wait 0.1");
        Assert.Equal(5f, Scenes.figure.transform.position.z);

        Play.Do("goto 10 1 0");
        // With the player far away, the piano moved to z 3.5 blocks the view ahead, so the figure
        // moves to a spawn point.
        GameObject.Find("Piano_Scare").transform.position = new Vector3(0, 0.75f, 3.5f);
        Play.Do("wait 0.1");
        MidnightManAI ai = Scenes.figure.GetComponent<MidnightManAI>();
        Assert.Contains(ai.certainSpawnLocations, spawn => Vector3.Distance(spawn.position + new Vector3(0, 1, 0), Scenes.figure.transform.position) < 0.01f);
    }

    [Fact]
    public void ImagesAppearNearThePlayerAndFadeAway()
    {
        Play.Scene("House");
        // By 4.1 seconds an image has been made, with its sound, and its child named ImagePrefab
        // carries the fade.
        Play.Do("wait 4.1");
        GameObject image = GameObject.Find("Image(Clone)");
        Assert.True(Play.Wrote("sound imageAppears at ImagePrefab"));
        Transform child = image.transform.Find("ImagePrefab");
        // The fade begins between 2.9 and 3.2 seconds after the image appears, and four seconds
        // later the child is destroyed, so it compares equal to null.
        Play.Do("wait 2.8");
        Assert.False(child.GetComponent<FadeOut>().fadeOut);
        Play.Do("wait 0.3");
        Assert.True(child.GetComponent<FadeOut>().fadeOut);
        Play.Do("wait 4");
        Assert.True(child == null);

        GameObject[] live = Play.Get<ImageAppearingFadingOut>("Player").curImages;
        // The test waits in 0.1 second steps, up to 100 times, until the player's list holds a
        // live image.
        for (int tries = 0; tries < 100 && (image = System.Array.Find(live, i => i != null)) == null; tries++) Play.Do("wait 0.1");
        Vector3 at = image.transform.position;
        // The invariant culture keeps a point as the decimal sign in the command whatever the
        // machine's locale, and the player is placed one unit before the image on z, which makes
        // it start fading.
        Game.Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "goto {0} 1 {1}", at.x, at.z - 1));
        Play.Do("wait 0.2");
        Assert.True(image.transform.Find("ImagePrefab").GetComponent<FadeOut>().fadeOut);
    }

    [Fact]
    public void ImageEffectsFeedTheirMaterialsAndBlit()
    {
        Play.Scene("House");
        // A threshold of 0.5 reaches the edge material as 0.25 under the name _Treshold, while the
        // ramp offset passes as it is.
        Camera.main.GetComponent<EdgeDetectEffect>().threshold = 0.5f;
        Camera.main.GetComponent<GrayscaleEffect>().rampOffset = 0.3f;
        Play.Do("wait 0.1");
        Material grayscale = Graphics.blitted.Find(m => m.shader.name == "GrayscaleShader");
        Assert.Equal("GrayscaleRamp", grayscale.GetTexture("_RampTex").name);
        Assert.Equal(0.3f, grayscale.GetFloat("_RampOffset"));
        Assert.Equal(0.25f, Graphics.blitted.Find(m => m.shader.name == "EdgeDetectShader").GetFloat("_Treshold"));
        Assert.Equal("ColorCorrectionRamp", Graphics.blitted.Find(m => m.shader.name == "ColorCorrectionShader").GetTexture("_RampTex").name);
    }

    [Fact]
    public void ImageEffectsTurnOffWithoutSupport()
    {
        Play.Scene("House");
        // Only the effect whose shader is unsupported turns off; the other two still blit, so two
        // materials are recorded.
        Camera.main.GetComponent<GrayscaleEffect>().shader.isSupported = false;
        Play.Do("wait 0.1");
        Assert.False(Camera.main.GetComponent<GrayscaleEffect>().enabled);
        Assert.True(Camera.main.GetComponent<EdgeDetectEffect>().enabled);
        Assert.Equal(2, Graphics.blitted.Count);

        Play.Scene("House");
        // Without image effect support nothing is blitted and the effects turn off.
        SystemInfo.supportsImageEffects = false;
        Play.Do("wait 0.1");
        Assert.Empty(Graphics.blitted);
        Assert.False(Camera.main.GetComponent<ColorCorrectionEffect>().enabled);
    }
}
