/*
 * Checks the scenes outside the house and the house's helpers: the dead end text, the return from
 * the ending movie to the menu, the random choice of collider events, the figure hiding and
 * reappearing, the figure ignoring collisions with what enters its trigger, and mouse look. Static
 * settings are assigned before Play.Scene so that the scripts read them on start.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheDeadEndTextShowsTheStageThenFadesIn()
    {
        // Stage 1 gives the text for stage 2, so the text shows the stage number plus one.
        DeadEndSceneText.DeadEndRitualStage = 1;
        Play.Scene("DeadEnd");
        TextMesh text = Play.Get<TextMesh>("DeadEndText");
        // No text is shown at 0.9 seconds, and by 1.1 seconds it is set.
        Play.Do("wait 0.9");
        Assert.Null(text.text);
        Play.Do("wait 0.2");
        Assert.Equal("Ritual stage 2 text", text.text);
        float alpha = text.renderer.material.color.a;
        Play.Do("wait 0.05");
        // The alpha rises in steps of 0.008, and the next 0.05 seconds add three of them, 0.024,
        // checked to four decimals.
        Assert.Equal(alpha + 3 * 0.008f, text.renderer.material.color.a, 4);
    }

    [Theory]
    [InlineData(false, "press Escape", 0)]
    [InlineData(false, "wait 29.1", 0)]
    [InlineData(true, "wait 29.1", 10)]
    [InlineData(true, "press Space", 0)]
    public void TheEndingMovieReturnsToTheMenu(bool extend, string command, float later)
    {
        Play.Scene("Ending");
        Play.Get<ReturnToMenu>("EndingScreen").Extend = extend;
        // The cursor is locked and hidden first, so the test can check that going back to the menu
        // unlocks and shows it.
        Screen.lockCursor = true;
        Screen.showCursor = false;
        Play.Do("wait 1");
        Assert.True(Play.Wrote("movie EndingMovie plays"));
        Assert.True(Play.Wrote("sound EndingMovieSound at EndingScreen"));
        // Escape, and the movie's end at 29.1 seconds, give the menu at once; when extended, the
        // end of the movie leaves ten seconds more (still Ending after 9.8), while Space still
        // goes back at once.
        Play.Do(command, "wait " + (later - 0.2f));
        Assert.Equal(later > 0 ? "Ending" : "Menu", Application.loadedLevelName);
        Play.Do("wait 0.3");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.False(Screen.lockCursor);
        Assert.True(Screen.showCursor);
    }

    [Fact]
    public void ColliderEventsActivateExactlyTimesOfTheInactiveOnes()
    {
        // With this seed one pick falls on an event already made active, and is picked again.
        Play.Scene("House", 10);
        ColliderEventController events = Play.Get<ColliderEventController>("ColliderEvents");
        Play.Do("wait 0.1");
        // Each pick writes a line ending in "] " and the count of events; having more such lines
        // than times shows that a pick was made again.
        Assert.True(Engine.written.FindAll(line => line.EndsWith("] " + events.times)).Count > events.times);
        Assert.Equal(events.times, events.colliderEvent.FindAll(e => e.active).Count);
        // Exactly times events end up active, and times stays between minTimes and maxTimes minus
        // one.
        Assert.InRange(events.times, events.minTimes, events.maxTimes - 1);

        // With three of the four already active, only the one left can be picked.
        Play.Scene("House");
        events = Play.Get<ColliderEventController>("ColliderEvents");
        events.minTimes = events.maxTimes = 3;
        for (int i = 1; i < 4; i++) events.colliderEvent[i].active = true;
        // Five seconds are allowed for the frame, so a pick that could loop without end fails the
        // test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Play.Do("wait 0.1")).Wait(5000));
        Assert.Equal(1, events.times);
        Assert.True(events.colliderEvent[0].active);
    }

    [Fact]
    public void TheFigureIsHiddenForDisableTimeThenCountingStartsOver()
    {
        Play.Scene("House");
        MidnightManOnOff onOff = Play.Get<MidnightManOnOff>("MidnightManOnOff");
        Play.Do("wait 0.1");
        float hiding = onOff.disableTime;
        // The figure is still shown 0.2 seconds before timeTillDisable and hidden 0.2 seconds
        // after; then it stays hidden for the disableTime read after the first frame.
        Play.Do("wait " + (onOff.timeTillDisable - 0.2f));
        Assert.True(Scenes.figure.active);
        Play.Do("wait 0.2");
        Assert.False(Scenes.figure.active);
        Assert.True(Play.Wrote("MidnightMan vanishes"));
        Play.Do("wait " + (hiding - 0.2f));
        Assert.False(Scenes.figure.active);
        Play.Do("wait 0.2");
        Assert.True(Scenes.figure.active);
        // When the figure comes back, counting starts again from zero, so the counter is at most
        // 0.2.
        Assert.False(onOff.stopCounting);
        Assert.InRange(onOff.counter, 0, 0.2f);
    }

    [Fact]
    public void TheFigureStopsCollidingWithWhatEntersItsTriggerButTheFloor()
    {
        Play.Scene("House");
        Play.Do("wait 0.1");
        Vector3 at = Scenes.figure.transform.position;
        // A floor tile tagged Floor is placed at the figure, and the player one unit beside it;
        // after a frame the player's collisions with the figure are ignored, while the floor's are
        // not.
        GameObject floor = new GameObject("FloorTile");
        floor.tag = "Floor";
        floor.AddComponent<BoxCollider>();
        floor.transform.position = at;
        Scenes.player.transform.position = at + new Vector3(1, 0, 0);
        Play.Do("wait 0.1");
        Assert.True(Physics.GetIgnoreCollision(Scenes.figure.collider, Scenes.player.collider));
        Assert.False(Physics.GetIgnoreCollision(Scenes.figure.collider, floor.collider));
    }

    [Fact]
    public void MouseLookTurnsAndPitchesWithinLimitsAndKeysChangeSensitivity()
    {
        MouseLook.canLookAround = true;
        Play.Scene("House");
        Transform camera = Camera.main.transform;
        // At the starting sensitivity, mouse 2 0 turns the player by 30 degrees and mouse 0 1 tips
        // the camera to 345, that is minus 15: 15 degrees for each unit.
        Play.Do("mouse 2 0", "mouse 0 1", "wait 2");
        Assert.Equal(30, Scenes.player.transform.localEulerAngles.y, 1);
        Assert.Equal(345, camera.localEulerAngles.x, 1);
        // Ten units up would give minus 150 degrees, but the pitch stops at 300, minus 60; twenty
        // units down stop at plus 60.
        Play.Do("mouse 0 10", "wait 2");
        Assert.Equal(300, camera.localEulerAngles.x, 1);
        Play.Do("mouse 0 -20", "wait 2");
        Assert.Equal(60, camera.localEulerAngles.x, 1);

        // Each key changes both sensitivities by one: 15 plus 1 plus 1 minus 1 gives 16, so a
        // further unit turns the player from 30 to 46 degrees.
        Play.Do("press KeypadPlus", "press KeypadPlus", "press KeypadMinus");
        Assert.Equal(16, Scenes.player.GetComponent<MouseLook>().sensitivityX);
        Assert.Equal(16, camera.GetComponent<MouseLook>().sensitivityY);
        Play.Do("mouse 1 0", "wait 2");
        Assert.Equal(46, Scenes.player.transform.localEulerAngles.y, 1);
    }
}
