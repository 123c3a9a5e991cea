/*
 * Checks that the mod's changes reach only a Wanderer and only in the states that call for them.
 * Each test starts a game with Mod.Start, runs frames with held key names and asserts on the
 * player, thrown objects, the tail, sprites and the room's update list. A key counts as pressed
 * only when it was not held in the frame before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class BranchTests
{
    [Fact]
    public void AnotherCharacterIsLeftToTheGame()
    {
        // "White" is another character, so each value here is the game's own: jump boost 8, stun
        // 40, spawn evil 1, BigOneHand, spear damage 0.75 and speed 10, tail radii 5 to 2, and no
        // extra sprites.
        Scene scene = Mod.Start("White");
        Player player = scene.player;
        player.Jump();
        Assert.Equal(8f, player.jumpBoost);
        player.Stun(40);
        Assert.Equal(40, player.stun);
        Assert.Equal(1f, new Lizard(scene.NewCreature(), scene.world).spawnDataEvil);
        Assert.Equal(Player.ObjectGrabability.BigOneHand, player.Grabability(new Spear(null, scene.world)));
        Spear spear = scene.Throw(new Spear(null, scene.world));
        player.ThrownSpear(spear);
        Assert.Equal(0.75f, spear.spearDamageBonus);
        Assert.Equal(10f, spear.firstChunk.vel.x);
        Rock rock = scene.Throw(new Rock(null, scene.world));
        Assert.Equal(new[] { 5f, 4f, 3f, 2f }, scene.graphics.tail.Select(t => t.rad));
        Assert.Equal(PlayerGraphics.GameSpriteCount, scene.sLeaser.sprites.Length);

        // Even when swimming, grabbed, with D held and L, K and then G pressed, White gains no
        // speed, mushroom effect, lungs, tail sway, blast or spawned spear.
        player.bodyMode = Player.BodyModeIndex.Swimming;
        player.firstChunk.vel = new Vector2(10f, 0f);
        scene.GrabPlayer();
        scene.Frame("d", "l", "k");
        scene.Frame("g");
        Assert.Equal(10f, player.firstChunk.vel.x);
        Assert.Equal(10f, rock.firstChunk.vel.x);
        Assert.Equal(0f, player.mushroomEffect);
        Assert.Equal(1f, player.slugcatStats.lungsFac);
        Assert.All(scene.graphics.tail, t => Assert.Equal(Vector2.zero, t.vel));
        Assert.Empty(scene.room.updateList.OfType<Explosion>());
        Assert.Single(scene.room.updateList.OfType<Spear>());

        player.Die();
        Assert.True(player.dead);
        Assert.Empty(scene.room.updateList.OfType<Explosion>());
    }

    [Fact]
    public void DidntDieKeepsAPlayerAlive()
    {
        // Die leaves a "Keeper" alive, while J3's Wanderer dies.
        Scene scene = Mod.Start("Keeper");
        scene.player.Die();
        Assert.False(scene.player.dead);
    }

    [Fact]
    public void KBlastsOnlyWhileHeldAndGSpawnsOnlyWhileFree()
    {
        Scene scene = Mod.Start();
        scene.Frame("k");
        Assert.Empty(scene.room.updateList.OfType<Explosion>());

        Lizard lizard = scene.GrabPlayer();
        scene.Frame("g");
        Assert.Empty(scene.room.updateList.OfType<Spear>());

        scene.player.grabbedBy.Clear();
        scene.player.SlugcatGrab(lizard, 1);
        // G was held in the frame at the grab, so an empty frame comes first; without it the next
        // G is not a new press and spawns nothing.
        scene.Frame();
        scene.Frame("g");
        Assert.Same(Assert.Single(scene.room.updateList.OfType<Spear>()), scene.player.grasps[0].grabbed);
    }

    [Fact]
    public void RocksThrownByOthersKeepTheirSpeed()
    {
        Scene scene = Mod.Start();
        Lizard lizard = new Lizard(scene.NewCreature(), scene.world);
        Rock rock = scene.Throw(new Rock(null, scene.world));
        // A rock thrown by a lizard keeps speed 10, while J10's rocks gain 5% a frame.
        rock.thrownBy = lizard;
        scene.Frame();
        Assert.Equal(10f, rock.firstChunk.vel.x);
    }
}
