// Does the loader's part that BepInEx and the game play: enables the plug-ins in mod/plugins, has
// SlugBase read mod/slugbase, fires the game's mods-init, starts a game with a character and plays
// one frame for each line of standard input (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using SlugBase;
using UnityEngine;

// A game with its story character: a world, a room, the player with its graphics, and a camera.
public class Scene
{
    public readonly RainWorldGame game;
    public readonly World world;
    public readonly Room room;
    public readonly Player player;
    public readonly PlayerGraphics graphics;
    public readonly RoomCamera camera = new RoomCamera();
    public readonly RoomCamera.SpriteLeaser sLeaser;

    /// <summary>
    /// Order matters: the player's stats read the game's story character through world, AddObject
    /// puts the player on the update list that Frame runs, the graphics need the player's chunks
    /// and become its graphicsModule, and the sprite leaser comes last because it registers with
    /// camera and has the graphics make their sprites, running any InitiateSprites hooks.
    /// </summary>
    public Scene(string character)
    {
        // The name is made without registering, so any string works; a name with no character file
        // only leaves the SlugBase features unset.
        game = new RainWorldGame(new SlugcatStats.Name(character, false));
        world = new World(game);
        room = new Room(world);
        player = new Player(NewCreature(), world);
        room.AddObject(player);
        graphics = new PlayerGraphics(player);
        sLeaser = new RoomCamera.SpriteLeaser(graphics, camera);
    }

    /// <summary>
    /// Each call takes the next ID from the game's counter (1, 2, ...) and places the creature in
    /// room 0, the scene's only room, at tile (10, 5), so a player's two chunks start at (200, 100)
    /// and (200, 90).
    /// </summary>
    public AbstractCreature NewCreature() => new AbstractCreature(world, new WorldCoordinate(0, 10, 5), game.GetNewID());

    // A lizard grabs the player.
    public Lizard GrabPlayer()
    {
        // The lizard is not added to the room, so it is never updated; it lives only as the
        // grabber in the player's grabbedBy list, which release empties.
        var lizard = new Lizard(NewCreature(), world);
        player.grabbedBy.Add(new Creature.Grasp(lizard, player));
        return lizard;
    }

    // The player throws the weapon forward from its body at speed 10.
    public T Throw<T>(T weapon) where T : Weapon
    {
        // HardSetPosition sets pos and lastPos alike, so the weapon starts at the player's main
        // chunk with no motion behind it; with flipDirection 1 the velocity is (10, 0).
        weapon.firstChunk.HardSetPosition(player.mainBodyChunk.pos);
        weapon.firstChunk.vel = new Vector2(10f * player.flipDirection, 0f);
        weapon.thrownBy = player;
        weapon.ChangeMode(Weapon.Mode.Thrown);
        // Added last, so it is on the update list by the next Frame and moves 10 units in that
        // frame.
        room.AddObject(weapon);
        return weapon;
    }

    // One frame with these keys held: the room's update, then the camera's draw.
    public void Frame(params string[] keys)
    {
        // Keys are set before the update so that anything reading input during this frame's
        // updates sees them; the draw pass follows, on the moved positions.
        Input.SetKeys(keys);
        room.Update();
        camera.DrawUpdate(1f);
    }
}

public static class Host
{
    // As BepInEx does: creates and enables each BaseUnityPlugin that carries [BepInPlugin].
    public static List<BepInPlugin> Enable(Assembly assembly)
    {
        var enabled = new List<BepInPlugin>();
        // Only types that derive from BaseUnityPlugin and carry the attribute are created, one
        // instance each, and their public OnEnable is called by reflection; the attribute is
        // returned for the log line.
        foreach (Type type in assembly.GetTypes().Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t)))
        {
            BepInPlugin info = type.GetCustomAttribute<BepInPlugin>();
            if (info != null)
            {
                type.GetMethod("OnEnable").Invoke(Activator.CreateInstance(type), null);
                enabled.Add(info);
            }
        }
        return enabled;
    }

    static void Main(string[] args)
    {
        // Resolved against the current directory, so the program must run from the folder holding
        // mod/.
        string mod = Path.GetFullPath("mod");
        foreach (string dll in Directory.GetFiles(Path.Combine(mod, "plugins"), "*.dll"))
        {
            foreach (BepInPlugin plugin in Enable(Assembly.LoadFrom(dll)))
            {
                Console.WriteLine($"enabled {plugin.GUID} \"{plugin.Name}\" {plugin.Version}");
            }
        }
        // After the plug-ins are enabled, so hooks they subscribe in OnEnable are in place for
        // mods-init; the character files load before the scene, whose player reads the throw_skill
        // feature into its stats.
        SlugBaseCharacter.LoadMod(mod);
        new RainWorld().OnModsInit();
        // The first argument names the character, Wanderer when none is given.
        var scene = new Scene(args.Length > 0 ? args[0] : "Wanderer");
        Console.WriteLine($"playing {scene.game.StoryCharacter}");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Example: for "stun 5 a", Happen plays stun with 5 and answers 1, so i skips to 2,
            // and a, a one-letter word, answers 0.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                string next = i + 1 < words.Length ? words[i + 1] : "";
                i += Happen(scene, words[i], next);
            }
            // Every one-letter word is a held key for the frame, a one-digit argument such as the
            // 5 above included; the longer words were played before the frame.
            scene.Frame(words.Where(w => w.Length == 1).ToArray());
            Print(scene);
        }
    }

    // Plays one word of the line before the frame; answers how many words after it it took.
    static int Happen(Scene scene, string word, string next)
    {
        Player player = scene.player;
        switch (word)
        {
            case "jump": player.Jump(); return 0;
            case "die": player.Die(); return 0;
            // If the argument is not a number, or stun is the last word, no case matches and the
            // word falls through to the unknown report, taking no argument.
            case "stun" when int.TryParse(next, out int stun): player.Stun(stun); return 1;
            case "grab": scene.GrabPlayer(); return 0;
            case "release": player.grabbedBy.Clear(); return 0;
            case "swim": player.bodyMode = Player.BodyModeIndex.Swimming; return 0;
            // Resets the animation as well, undoing rocketjump or flip.
            case "stand": player.bodyMode = Player.BodyModeIndex.Stand; player.animation = Player.AnimationIndex.None; return 0;
            case "rocketjump": player.animation = Player.AnimationIndex.RocketJump; return 0;
            case "flip": player.animation = Player.AnimationIndex.Flip; return 0;
            case "lizard":
                var lizard = new Lizard(scene.NewCreature(), scene.world);
                // Unlike the grabbing lizard, this one joins the room's update list; its
                // spawnDataEvil is printed after the Lizard constructor hooks have run.
                scene.room.AddObject(lizard);
                Console.WriteLine($"lizard: spawnDataEvil {lizard.spawnDataEvil}");
                return 0;
            // NewWeapon runs in the guard, so an unknown kind falls through like a failed stun;
            // the picked weapon is never added to the room, only its grabability is asked.
            case "pick" when NewWeapon(scene, next) is Weapon held:
                Console.WriteLine($"pick {next}: {player.Grabability(held)}");
                return 1;
            case "throw" when NewWeapon(scene, next) is Weapon thrown:
                Throw(scene, thrown);
                return 1;
        }
        // One-letter words are keys for the frame, so only longer unmatched words are reported.
        if (word.Length > 1)
        {
            Console.WriteLine($"unknown: {word}");
        }
        return 0;
    }

    // A weapon of the kind named, null for another word.
    static Weapon NewWeapon(Scene scene, string kind) => kind == "spear" ? new Spear(null, scene.world) : kind == "rock" ? new Rock(null, scene.world) : kind == "bomb" ? new ScavengerBomb(null, scene.world) : null;

    /// <summary>
    /// The weapon is in flight and on the room's list before ThrownSpear runs, so hooks see it
    /// thrown; the printed velocity is read after those hooks.
    /// </summary>
    static void Throw(Scene scene, Weapon weapon)
    {
        scene.Throw(weapon);
        string bonus = "";
        if (weapon is Spear spear)
        {
            scene.player.ThrownSpear(spear);
            bonus = $"damage bonus {spear.spearDamageBonus}, ";
        }
        Console.WriteLine($"throw {weapon.GetType().Name}: {bonus}vel {weapon.firstChunk.vel}");
    }

    static void Print(Scene scene)
    {
        Player p = scene.player;
        // Two grasp slots; an empty one prints -, so an empty-handed player shows [-, -].
        string hands = string.Join(", ", p.grasps.Select(g => g?.grabbed.GetType().Name ?? "-"));
        Console.WriteLine($"player pos {p.mainBodyChunk.pos} vel {p.firstChunk.vel} stun {p.stun} dead {p.dead} mushroomEffect {p.mushroomEffect} jumpBoost {p.jumpBoost} lungsFac {p.slugcatStats.lungsFac} hands [{hands}]");
        // Lists every weapon still on the room's list, so thrown weapons keep appearing in later
        // frames.
        foreach (Weapon weapon in scene.room.updateList.OfType<Weapon>())
        {
            Console.WriteLine($"  {weapon.GetType().Name} vel {weapon.firstChunk.vel}");
        }
        Console.WriteLine("  tail" + string.Concat(scene.graphics.tail.Select(t => $" {t.rad} {t.pos}")));
        // Sprites past the game's own count are those added by InitiateSprites hooks; their
        // container is taken from the first one and rotations are rounded to whole degrees.
        FSprite[] whiskers = scene.sLeaser.sprites.Skip(PlayerGraphics.GameSpriteCount).ToArray();
        Console.WriteLine(whiskers.Length == 0 ? "  whiskers none" : $"  whiskers in {whiskers[0].container.name}, rotations" + string.Concat(whiskers.Select(w => $" {w.rotation:0}")));
    }
}
