/*
 * Runs the House scene through typed commands and checks the scare events by counting lines the
 * engine wrote: footsteps, knocks, the screamer, the piano, the phone and falling shelves. Further
 * tests check that nothing scares before the ritual unless each event's debug flag is set, and
 * that missing audio or shelves log an error instead. Each test starts the scene afresh with
 * Play.Scene, which seeds Random with 1, so random picks and timings repeat from run to run.
 */
using UnityEngine;
using Xunit;

public class EventTests
{
    /// <summary>
    /// A line is counted once however often the text appears in it, so each written line stands for
    /// one event.
    /// </summary>
    static int Count(string text) { return Engine.written.FindAll(line => line.Contains(text)).Count; }

    [Fact]
    public void FootstepsFollowReleasingTheKeysThenWaitForTheCooldown()
    {
        Play.Scene("House");
        FootstepsWhenStopMoving steps = Play.Get<FootstepsWhenStopMoving>("Player");
        // The left arrow is still held after W is released, so the player has not fully stopped
        // and no footstep may sound yet.
        Play.Do("press Mouse0", "ritual", "hold W", "hold LeftArrow", "wait 11", "release W", "wait 0.1");
        Assert.Equal(0, Count("sound footstep"));
        // Releasing the last movement key is what lets the footstep sound, and it is written as
        // played at the Player.
        Play.Do("release LeftArrow", "wait 0.1");
        Assert.Equal(1, Count("sound footstep"));
        Assert.True(Play.Wrote(" at Player"));
        // A second stop comes while the cooldown is running: waiting curCooldown minus 1 stays
        // short of its end, and the 1.2 seconds after that go past it, so only then may the second
        // footstep sound.
        Play.Do("hold D", "wait 0.1", "release D", "wait " + (steps.curCooldown - 1));
        Assert.Equal(1, Count("sound footstep"));
        Play.Do("wait 1.2");
        Assert.Equal(2, Count("sound footstep"));
    }

    [Fact]
    public void KnocksSoundAtTheFixedPositionsTimesTriesAtMost()
    {
        Play.Scene("House");
        KnocksOutside knocks = Play.Get<KnocksOutside>("Knocks");
        Play.Do("press Mouse0", "ritual", "wait 80");
        // Eighty seconds after the ritual every try has passed, yet only some of them sound, so
        // the count lies between 1 and times, and each knock is written at a KnockPosition.
        Assert.Equal(knocks.times, knocks.timesPassed);
        Assert.InRange(Count("sound knock"), 1, knocks.times);
        Assert.Equal(Count("sound knock"), Count("at KnockPosition"));
    }

    [Fact]
    public void TheScreamerDrawsTheFaceWithTheScreamForAWhile()
    {
        Play.Scene("House");
        Screamer screamer = Play.Get<Screamer>("Screamer");
        Play.Do("press Mouse0", "ritual", "wait 80");
        Assert.Equal(screamer.times, screamer.timesPassed);
        // Each showing of the face comes with one scream at the Screamer and one hiding of the
        // face, so the three counts match.
        Assert.InRange(Count("shows texture ScreamerFace"), 1, screamer.times);
        Assert.Equal(Count("shows texture ScreamerFace"), Count("sound scream at Screamer"));
        Assert.Equal(Count("shows texture ScreamerFace"), Count("hides texture ScreamerFace"));
    }

    [Fact]
    public void ThePianoSoundsOnceWhenThePlayerComesNear()
    {
        Play.Scene("House");
        Play.Do("press Mouse0", "ritual", "wait 6");
        Assert.Equal(0, Count("sound pianoChord"));
        // Going to this point brings the player near Piano_Scare; leaving and coming back later
        // must not play the chord again.
        Play.Do("goto -5 1 2", "wait 0.1");
        Assert.Equal(1, Count("sound pianoChord at Piano_Scare"));
        Play.Do("goto 0 1 0", "wait 1", "goto -5 1 2", "wait 1");
        Assert.Equal(1, Count("sound pianoChord"));
    }

    [Fact]
    public void ThePhoneRingsAndIsAnsweredOrFallsSilent()
    {
        Play.Scene("House");
        // The player is moved beside the phone before the ritual, so the prompt can appear once it
        // rings; at 1.9 seconds it is still silent, and by 5.1 seconds it rings in a loop.
        Play.Do("press Mouse0", "goto 6 1 0", "ritual", "wait 1.9");
        Assert.Equal(0, Count("sound phoneRing"));
        Play.Do("wait 3.2");
        Assert.True(Play.Wrote("sound phoneRing at Phone, looping"));
        Assert.True(Play.Wrote("shows label \"Press 'E' to interact\""));
        Play.Do("press E");
        Assert.True(Play.Wrote("sound phoneMessage at Phone"));
        Assert.True(Play.Wrote("hides label \"Press 'E' to interact\""));

        // In the second run the phone is never answered: 0.2 seconds before wTime plus
        // ringLoopTime it still rings, and 0.1 seconds after that it has stopped, without the
        // message.
        Play.Scene("House");
        PhoneRinging phone = Play.Get<PhoneRinging>("Phone");
        Play.Do("press Mouse0", "ritual");
        Play.Do("wait " + (phone.wTime + phone.ringLoopTime - 0.2f));
        Assert.True(phone.audio.isPlaying);
        Play.Do("wait 0.3");
        Assert.False(phone.audio.isPlaying);
        Assert.False(Play.Wrote("phoneMessage"));
    }

    [Fact]
    public void AShelfInViewFallsAndCrashesSoundDelayLater()
    {
        Play.Scene("House");
        ShelfDownFall fall = Play.Get<ShelfDownFall>("Player");
        // One frame is needed before the renderers report whether they are visible.
        Play.Do("wait 0.1");
        GameObject shelf = fall.allowedShelves.Find(s => s.renderer.isVisible), behind = GameObject.Find("Shelf3");
        Assert.False(behind.renderer.isVisible);
        // Shelf3 is out of view and is put in the allowed list on purpose, so the test shows that
        // visibility, not the list alone, picks the shelf that falls.
        if (!fall.allowedShelves.Contains(behind)) fall.allowedShelves.Add(behind);
        Play.Do("press Mouse0", "ritual", "wait 0.5");
        Assert.False(shelf.rigidbody.isKinematic);
        Assert.True(shelf.transform.position.y < 1);
        // Half a second after the ritual the shelf already falls, but the crash sound comes only
        // after a delay, and is heard by 1.1 seconds.
        Assert.Equal(0, Count("sound shelfCrash"));
        Play.Do("wait 0.6");
        Assert.True(Play.Wrote("sound shelfCrash at " + shelf.name));
        Play.Do("wait 5");
        Assert.True(behind.rigidbody.isKinematic);
    }

    [Fact]
    public void NothingScaresBeforeTheRitualUnlessDebugIsSet()
    {
        Play.Scene("House");
        // Without the ritual, forty seconds of waiting and visits to the piano and the phone give
        // none of the scare sounds.
        Play.Do("press Mouse0", "wait 40", "goto -5 1 2", "wait 10", "goto 6 1 0", "wait 10");
        Assert.DoesNotContain(Engine.written, line => line.Contains("footstep") || line.Contains("knock") || line.Contains("scream")
            || line.Contains("pianoChord") || line.Contains("phoneRing") || line.Contains("shelfCrash"));

        Play.Scene("House");
        // With the debug flags set, the same visits without a ritual give all five sounds; the
        // phone has no flag here and is not checked.
        Play.Get<FootstepsWhenStopMoving>("Player").debug = true;
        Play.Get<KnocksOutside>("Knocks").debug = true;
        Play.Get<Screamer>("Screamer").debug = true;
        Play.Get<PianoEvent>("Piano_Scare").debug = true;
        Play.Get<ShelfDownFall>("Player").debug = true;
        Play.Do("press Mouse0", "wait 40", "goto -5 1 2", "wait 1");
        foreach (string sound in new[] { "footstep", "knock", "scream", "pianoChord", "shelfCrash" })
            Assert.True(Play.Wrote("sound " + sound), sound);
    }

    [Fact]
    public void MissingAudioOrShelvesLogAnErrorInstead()
    {
        Play.Scene("House");
        // The footstep source is pointed at a light's transform, which yields the audio error, and
        // an empty shelf array yields the shelf error and leaves no allowed shelves.
        Play.Get<FootstepsWhenStopMoving>("Player").source = Scenes.lights[0].transform;
        ShelfDownFall fall = Play.Get<ShelfDownFall>("Player");
        fall.shelves = new GameObject[0];
        Play.Do("press Mouse0", "ritual", "wait 11");
        Assert.True(Play.Wrote("error: Y U NO ATTACH AUDIO TO OBJECT"));
        Assert.True(Play.Wrote("error: YOU HAVEN'T ASSIGNED ANY SHELVES TO FALL!!!"));
        Assert.Empty(fall.allowedShelves);
        Assert.False(Play.Wrote("footstep"));
    }
}
