/*
 * Runs one test per job of the mod through the hooks the plug-in sets. Each test starts a Wanderer
 * game with Mod.Start, drives frames with key names, and checks values against the game's own ones
 * shown for White in BranchTests. Mod.Printed captures sounds and errors as text, so tests can
 * assert on what was logged.
 */
using System;
using System.Linq;
using RWCustom;
using UnityEngine;
using Xunit;

// One test a job of ../shared/JOBS.md, through the plug-in as its OnEnable hooks it.
public class JobTests
{
    [Fact]
    public void J1_TheHostEnablesThePluginAndModsInitRunsTheLoaderOnce()
    {
        // The plug-in is enabled by its GUID, and "CatSlash" is among the registered object types.
        Assert.Contains(Mod.Enabled, plugin => plugin.GUID == "syvimex.thewanderer");
        Assert.Contains("CatSlash", AbstractPhysicalObject.AbstractObjectType.values);
        string printed = Mod.Printed(() =>
        {
            new RainWorld().OnModsInit();
            new RainWorld().OnModsInit();
        });
        // With two inits, the loader runs only once and only after the game's own init. Its
        // exception is printed rather than thrown, so the second init still runs.
        Assert.Equal(new[] { "game init", "loader", "game init" }, Mod.InitLog);
        Assert.Contains("broken loader", printed);
    }

    [Fact]
    public void J2_SuperJump()
    {
        Scene scene = Mod.Start();
        scene.player.Jump();
        // 8 × 1.5 = 12, where White jumps with 8.
        Assert.Equal(8f * 1.5f, scene.player.jumpBoost);
    }

    [Fact]
    public void J3_TheWandererDiesAndBlowsUpOnce()
    {
        Scene scene = Mod.Start();
        string printed = Mod.Printed(() =>
        {
            scene.player.Die();
            scene.player.Die();
        });
        Assert.True(scene.player.dead);
        Assert.Single(scene.room.updateList.OfType<Explosion>());
        // The second Die adds no explosion and no second sound line, so both blow-up steps happen
        // once.
        Assert.Single(printed.Split('\n'), l => l.Contains("sound Slugcat_Super_Jump"));
    }

    [Fact]
    public void J4_MeanLizards()
    {
        Scene scene = Mod.Start();
        // Spawn evil drops from White's 1 to 0.5.
        Assert.Equal(0.5f, new Lizard(scene.NewCreature(), scene.world).spawnDataEvil);
    }

    [Fact]
    public void J5_SpearThrow()
    {
        Scene scene = Mod.Start();
        Spear spear = scene.Throw(new Spear(null, scene.world));
        scene.player.ThrownSpear(spear);
        // Damage bonus 1.85 against White's 0.75, and speed 10 × 1.4 = 14, compared to 4 decimal
        // places.
        Assert.Equal(1.85f, spear.spearDamageBonus);
        Assert.Equal(14f, spear.firstChunk.vel.x, 4);
    }

    [Fact]
    public void J6_KBlastsOutOfAGrab()
    {
        Scene scene = Mod.Start();
        scene.GrabPlayer();
        string printed = Mod.Printed(() => scene.Frame("k"));
        Assert.Equal(scene.player.mainBodyChunk.pos, Assert.Single(scene.room.updateList.OfType<Explosion>()).pos);
        Assert.Single(scene.room.updateList.OfType<ExplosionSpikes>());
        // The position follows Vector2.ToString's invariant "(x, y)" format.
        Assert.Contains("sound Slugcat_Super_Jump at (200, 100)", printed);
    }

    [Fact]
    public void J7_NoStun()
    {
        Scene scene = Mod.Start();
        scene.player.Stun(40);
        // White keeps the 40 frames of stun; the Wanderer gets 0.
        Assert.Equal(0, scene.player.stun);
    }

    [Fact]
    public void J8_SwimRocketJumpAndFlipGainSpeed()
    {
        Scene scene = Mod.Start();
        BodyChunk chunk = scene.player.firstChunk;
        scene.player.bodyMode = Player.BodyModeIndex.Swimming;
        chunk.vel = new Vector2(10f, 10f);
        // Velocity goes back to (10, 10) before each case so the cases don't add up. Swimming with
        // D and W held gives (10.2, 10.1).
        scene.Frame("d", "w");
        Assert.Equal(10.2f, chunk.vel.x, 4);
        Assert.Equal(10.1f, chunk.vel.y, 4);

        // Returning to Stand leaves the rocket jump as the only case measured: (10.2, 10.8) with D
        // held.
        scene.player.bodyMode = Player.BodyModeIndex.Stand;
        scene.player.animation = Player.AnimationIndex.RocketJump;
        chunk.vel = new Vector2(10f, 10f);
        scene.Frame("d");
        Assert.Equal(10.2f, chunk.vel.x, 4);
        Assert.Equal(10.8f, chunk.vel.y, 4);

        // A flip with no key held gives (11, 10.8).
        scene.player.animation = Player.AnimationIndex.Flip;
        chunk.vel = new Vector2(10f, 10f);
        scene.Frame();
        Assert.Equal(11f, chunk.vel.x, 4);
        Assert.Equal(10.8f, chunk.vel.y, 4);
    }

    [Fact]
    public void J9_MushroomKey()
    {
        Scene scene = Mod.Start();
        scene.Frame("l");
        // The effect lasts only while L is held; the next empty frame sets it back to 0.
        Assert.Equal(1f, scene.player.mushroomEffect);
        scene.Frame();
        Assert.Equal(0f, scene.player.mushroomEffect);
    }

    [Fact]
    public void J10_ThrownRocksAndBombsGainSpeed()
    {
        Scene scene = Mod.Start();
        Rock rock = scene.Throw(new Rock(null, scene.world));
        ScavengerBomb bomb = scene.Throw(new ScavengerBomb(null, scene.world));
        scene.Frame();
        scene.Frame();
        // Two frames give 10 × 1.05 × 1.05 = 11.025.
        Assert.Equal(10f * 1.05f * 1.05f, rock.firstChunk.vel.x, 4);
        Assert.Equal(10f * 1.05f * 1.05f, bomb.firstChunk.vel.x, 4);
    }

    [Fact]
    public void J11_Lungs()
    {
        Scene scene = Mod.Start();
        scene.Frame();
        // Lungs factor 0.1 against White's 1.
        Assert.Equal(0.1f, scene.player.slugcatStats.lungsFac);
    }

    [Fact]
    public void J12_OneHandedSpears()
    {
        Scene scene = Mod.Start();
        Assert.Equal(Player.ObjectGrabability.OneHand, scene.player.Grabability(new Spear(null, scene.world)));
    }

    [Fact]
    public void J13_TheCustomTailFollowsTheBody()
    {
        Scene scene = Mod.Start();
        TailSegment[] tail = scene.graphics.tail;
        // Radii 7, 6, 5, 6 against White's 5, 4, 3, 2.
        Assert.Equal(new[] { 7f, 6f, 5f, 6f }, tail.Select(t => t.rad));
        foreach (BodyChunk chunk in scene.player.bodyChunks)
        {
            chunk.pos += new Vector2(100f, 0f);
        }
        scene.Frame();
        // After the body moves 100 to the right, one frame pulls the tail along. The 0.01 slack
        // allows for float rounding in the distance checks.
        Assert.True(Custom.Dist(tail[0].pos, scene.player.bodyChunks[1].pos) <= 7.01f);
        for (int i = 1; i < tail.Length; i++)
        {
            Assert.True(Custom.Dist(tail[i].pos, tail[i - 1].pos) <= tail[i].connectionRad + 0.01f);
        }
    }

    [Fact]
    public void J14_Whiskers()
    {
        Scene scene = Mod.Start();
        SecondPlayer(scene);
        // The sprites after the game's count are the six whiskers, drawn on the
        // "BackgroundShortcuts" container. Rest angles are ±80, ±100 and ±120.
        FSprite[] whiskers = scene.sLeaser.sprites.Skip(PlayerGraphics.GameSpriteCount).ToArray();
        Assert.Equal(6, whiskers.Length);
        Assert.All(whiskers, w => Assert.Equal("BackgroundShortcuts", w.container.name));
        float[] rest = { 80f, 100f, 120f, -80f, -100f, -120f };

        foreach (BodyChunk chunk in scene.player.bodyChunks)
        {
            chunk.pos += new Vector2(0f, 200f);
        }
        scene.Frame();
        // Drawn at the head; the tips lag behind the jump, so each whisker turns away from its rest.
        for (int i = 0; i < 6; i++)
        {
            // The first three whiskers sit 4 left of the head and the last three sit 4 right.
            Assert.Equal(scene.graphics.head.pos.x + (i < 3 ? -4f : 4f), whiskers[i].x, 3);
            Assert.Equal(scene.graphics.head.pos.y, whiskers[i].y, 3);
            Assert.True(Math.Abs(whiskers[i].rotation - rest[i]) > 40f);
        }
        // Sixty frames with no movement bring every whisker back within 30° of its rest angle.
        for (int frame = 0; frame < 60; frame++)
        {
            scene.Frame();
        }
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Math.Abs(whiskers[i].rotation - rest[i]) < 30f, $"whisker {i}: {whiskers[i].rotation}");
        }
    }

    [Fact]
    public void J15_GSpawnsAnElectricSpearInAFreeHand()
    {
        Scene scene = Mod.Start();
        string printed = Mod.Printed(() => scene.Frame("g"));
        Spear spear = Assert.Single(scene.room.updateList.OfType<Spear>());
        // With both hands free the spear goes to hand 1. In BranchTests it goes to hand 0 while
        // hand 1 holds a lizard.
        Assert.True(((AbstractSpear)spear.abstractPhysicalObject).electric);
        Assert.Same(spear, scene.player.grasps[1].grabbed);
        Assert.Contains("sound Centipede_Electric_Charge_LOOP", printed);
    }

    [Fact]
    public void J16_TheTailSwaysWhileSwimming()
    {
        Scene scene = Mod.Start();
        TailSegment[] tail = scene.graphics.tail;
        scene.player.bodyMode = Player.BodyModeIndex.Swimming;
        SecondPlayer(scene).bodyMode = Player.BodyModeIndex.Swimming;
        float[] pushes = new float[10];
        for (int frame = 0; frame < pushes.Length; frame++)
        {
            float tip = tail[3].vel.x, root = tail[0].vel.x;
            scene.Frame();
            pushes[frame] = tail[3].vel.x - tip;
            // The tip's change each frame is -2·sin(0.5·(frame + 1)), so the first frame gives
            // about -0.96. By frame 6 the angle is past π and the push turns positive, so both
            // signs show up in ten frames. The root changes less than the tip.
            Assert.Equal(-2f * Mathf.Sin(0.5f * (frame + 1)), pushes[frame], 3);
            Assert.True(Math.Abs(pushes[frame]) > Math.Abs(tail[0].vel.x - root));
        }
        Assert.Contains(pushes, push => push > 0f);
        Assert.Contains(pushes, push => push < 0f);

        // One standing frame leaves every segment's velocity exactly as it was.
        scene.player.bodyMode = Player.BodyModeIndex.Stand;
        Vector2[] before = tail.Select(t => t.vel).ToArray();
        scene.Frame();
        Assert.Equal(before, tail.Select(t => t.vel));
    }

    // A second Wanderer in the same room, as in co-op, with its graphics and sprites.
    static Player SecondPlayer(Scene scene)
    {
        // Returned so J16 can make this player swim too.
        var other = new Player(scene.NewCreature(), scene.world);
        scene.room.AddObject(other);
        new RoomCamera.SpriteLeaser(new PlayerGraphics(other), scene.camera);
        return other;
    }
}
