// Stand-in for the game's classes that the mod uses, with plain rules (../shared/STANDIN.md): no
// physics engine, no renderer. The methods that the mod hooks run their `On.` chain.
using System;
using System.Collections.Generic;
using System.Linq;
using SlugBase;
using UnityEngine;

// The game's extensible enums: values compare by name; register adds the name to the type's values.
public class ExtEnum<T> where T : ExtEnum<T>
{
    public static readonly List<string> values = new List<string>();
    public readonly string value;

    public ExtEnum(string value, bool register)
    {
        this.value = value;
        if (register && !values.Contains(value))
        {
            values.Add(value);
        }
    }

    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a?.value == b?.value;
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
    public override bool Equals(object obj) => obj is ExtEnum<T> other && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string ToString() => value;
}

public enum SoundID { Slugcat_Super_Jump, Centipede_Electric_Charge_LOOP }

public class RainWorld
{
    public void OnModsInit() => On.RainWorld.OnModsInitChain(self => { })(this);
}

public class RainWorldGame
{
    public SlugcatStats.Name StoryCharacter;
    int lastID;

    public RainWorldGame(SlugcatStats.Name storyCharacter) { StoryCharacter = storyCharacter; }

    public EntityID GetNewID() => new EntityID(++lastID);
}

public class World
{
    public RainWorldGame game;
    public List<Room> rooms = new List<Room>();

    public World(RainWorldGame game) { this.game = game; }
}

public struct EntityID
{
    public int number;

    public EntityID(int number) { this.number = number; }
}

// A room's index in its world and a tile in it (20 units a tile).
public struct WorldCoordinate
{
    public int room, x, y;

    public WorldCoordinate(int room, int x, int y) { this.room = room; this.x = x; this.y = y; }
}

public class Room
{
    public World world;
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
    public AbstractRoom abstractRoom = new AbstractRoom();

    public Room(World world)
    {
        this.world = world;
        world.rooms.Add(this);
    }

    public void AddObject(UpdatableAndDeletable obj)
    {
        updateList.Add(obj);
        obj.room = this;
        Vector2? at = obj is PhysicalObject p ? p.firstChunk.pos : obj is Explosion e ? e.pos : obj is ExplosionSpikes s ? s.pos : (Vector2?)null;
        // Prints each added object and its position; the game's own AddObject writes nothing to
        // the console.
        Console.WriteLine($"room: {obj.GetType().Name} added at {at}");
    }

    /// <summary>
    /// Only prints the sound's ID and position; nothing is played, unlike the game's PlaySound.
    /// </summary>
    public void PlaySound(SoundID soundId, Vector2 pos) => Console.WriteLine($"room: sound {soundId} at {pos}");

    // Each entry by index, so entries added during the frame are safe; then the graphics.
    public void Update()
    {
        for (int i = 0; i < updateList.Count; i++)
        {
            updateList[i].Update(false);
        }
        foreach (PhysicalObject obj in updateList.OfType<PhysicalObject>().ToList())
        {
            obj.graphicsModule?.Update();
        }
    }
}

// The entities that the world keeps for a room.
public class AbstractRoom
{
    public List<AbstractPhysicalObject> entities = new List<AbstractPhysicalObject>();

    public void AddEntity(AbstractPhysicalObject ent) => entities.Add(ent);
}

public class UpdatableAndDeletable
{
    public Room room;

    public virtual void Update(bool eu) { }
}

public class Explosion : UpdatableAndDeletable
{
    public PhysicalObject sourceObject;
    public Vector2 pos;
    public float rad, damage;

    /// <summary>
    /// Keeps only the source, position, radius and damage and has no Update, so it never pushes,
    /// hurts or stuns anything, unlike the game's explosion.
    /// </summary>
    public Explosion(Room room, PhysicalObject sourceObject, Vector2 pos, int lifeTime, float rad, float force, float damage, float stun, float deafen, Creature killTagHolder, float killTagHolderDmgFactor, float minStun, float backgroundNoise)
    {
        this.sourceObject = sourceObject; this.pos = pos; this.rad = rad; this.damage = damage;
    }
}

public class ExplosionSpikes : UpdatableAndDeletable
{
    public Vector2 pos;
    public Color color;

    /// <summary>
    /// Keeps only the position and colour; nothing is drawn and no lifetime is kept, unlike the
    /// game's spikes effect.
    /// </summary>
    public ExplosionSpikes(Room room, Vector2 pos, int spikes, float innerRad, float lifeTime, float width, float length, Color color)
    {
        this.pos = pos; this.color = color;
    }
}

public class AbstractPhysicalObject
{
    public class AbstractObjectType : ExtEnum<AbstractObjectType>
    {
        public AbstractObjectType(string value, bool register) : base(value, register) { }
    }

    public World world;
    public PhysicalObject realizedObject;
    public WorldCoordinate pos;
    public EntityID ID;

    public AbstractPhysicalObject(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
    {
        this.world = world; this.realizedObject = realizedObject; this.pos = pos; this.ID = ID;
    }
}

public class AbstractCreature : AbstractPhysicalObject
{
    public AbstractCreature(World world, WorldCoordinate pos, EntityID ID) : base(world, null, pos, ID) { }
}

public class AbstractSpear : AbstractPhysicalObject
{
    public bool explosive, electric;

    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive, bool electric) : base(world, realizedObject, pos, ID)
    {
        this.explosive = explosive;
        this.electric = electric;
    }

    public void RealizeInRoom()
    {
        realizedObject = new Spear(this, world);
        world.rooms[pos.room].AddObject(realizedObject);
    }
}

public class BodyChunk
{
    public Vector2 pos, lastPos, vel;

    public BodyChunk(Vector2 pos) { this.pos = lastPos = pos; }

    public void HardSetPosition(Vector2 newPos) { pos = lastPos = newPos; }
}

public class PhysicalObject : UpdatableAndDeletable
{
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public PlayerGraphics graphicsModule;
    public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
    public float gravity = 0.9f;

    public BodyChunk firstChunk => bodyChunks[0];

    // The chunks start at the abstract object's tile, one under the other.
    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject, int chunks)
    {
        this.abstractPhysicalObject = abstractPhysicalObject;
        WorldCoordinate at = abstractPhysicalObject?.pos ?? default;
        bodyChunks = Enumerable.Range(0, chunks).Select(i => new BodyChunk(new Vector2(at.x * 20f, at.y * 20f - 10f * i))).ToArray();
    }

    /// <summary>
    /// Chunks move only by their velocity, with no gravity, air friction or terrain collision as in
    /// the game, so a weapon thrown at (10, 0) keeps moving 10 units a frame.
    /// </summary>
    public override void Update(bool eu)
    {
        foreach (BodyChunk chunk in bodyChunks)
        {
            chunk.lastPos = chunk.pos;
            chunk.pos += chunk.vel;
        }
    }
}

public class Weapon : PhysicalObject
{
    public enum Mode { Free, Thrown, Carried }

    public Mode mode;
    public Creature thrownBy;

    public Weapon(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, 1) { }

    /// <summary>
    /// Only stores the mode; the game's ChangeMode also changes collision and other state for the
    /// new mode.
    /// </summary>
    public void ChangeMode(Mode newMode) { mode = newMode; }
}

public class Spear : Weapon
{
    public float spearDamageBonus = 1f;

    public Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world) { }
}

public class Rock : Weapon
{
    public Rock(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world) { }
}

public class ScavengerBomb : Weapon
{
    public ScavengerBomb(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject, world) { }
}

public class Creature : PhysicalObject
{
    public class Grasp
    {
        public Creature grabber;
        public PhysicalObject grabbed;

        public Grasp(Creature grabber, PhysicalObject grabbed) { this.grabber = grabber; this.grabbed = grabbed; }
    }

    public AbstractCreature abstractCreature;
    public bool dead;
    public int stun;
    public Grasp[] grasps = new Grasp[2];

    public Creature(AbstractCreature abstractCreature, int chunks) : base(abstractCreature, chunks) { this.abstractCreature = abstractCreature; }
}

public class Lizard : Creature
{
    public float spawnDataEvil = 1f;

    public Lizard(AbstractCreature abstractCreature, World world) : base(abstractCreature, 1)
    {
        On.Lizard.CtorChain((self, a, w) => { })(this, abstractCreature, world);
    }
}

public class SlugcatStats
{
    public class Name : ExtEnum<Name>
    {
        public Name(string value, bool register) : base(value, register) { }
    }

    public Name name;
    public float lungsFac = 1f;
    public int throwingSkill;

    // The character file's feature throw_skill gives the throwing skill, 1 where unset.
    public SlugcatStats(Name name)
    {
        this.name = name;
        throwingSkill = SlugBaseCharacter.TryGetFeature(name, "throw_skill", out int skill) ? skill : 1;
    }
}

public class Player : Creature
{
    public enum BodyModeIndex { Default, Stand, Swimming }
    public enum AnimationIndex { None, RocketJump, Flip, ZeroGSwim }
    public enum ObjectGrabability { CantGrab, OneHand, BigOneHand, TwoHands, Drag }

    public SlugcatStats slugcatStats;
    public BodyModeIndex bodyMode;
    public AnimationIndex animation;
    public float jumpBoost, mushroomEffect;
    public int flipDirection = 1;

    public BodyChunk mainBodyChunk => bodyChunks[0];

    // The player is of the game's story character.
    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature, 2)
    {
        slugcatStats = new SlugcatStats(world.game.StoryCharacter);
    }

    public override void Update(bool eu) => On.Player.UpdateChain((self, e) => { base.Update(e); self.LungUpdate(); })(this, eu);

    /// <summary>
    /// The game's own lung update is an empty body here, so nothing but hooks runs in it.
    /// </summary>
    public void LungUpdate() => On.Player.LungUpdateChain(self => { })(this);

    /// <summary>
    /// The body only sets jumpBoost to 8; the game's jump also sets the body chunks' velocities
    /// from the player's state.
    /// </summary>
    public void Jump() => On.Player.JumpChain(self => self.jumpBoost = 8f)(this);

    public void Die() => On.Player.DieChain(self => self.dead = true)(this);

    public void Stun(int st) => On.Player.StunChain((self, s) => self.stun = Math.Max(self.stun, s))(this, st);

    public void ThrownSpear(Spear spear) => On.Player.ThrownSpearChain((self, s) => s.spearDamageBonus = 0.5f + 0.25f * self.slugcatStats.throwingSkill)(this, spear);

    /// <summary>
    /// Every object other than a spear counts as OneHand here, creatures included; the game's
    /// answer depends on the kind and state of the object.
    /// </summary>
    public ObjectGrabability Grabability(PhysicalObject obj) => On.Player.GrababilityChain((self, o) => o is Spear ? ObjectGrabability.BigOneHand : ObjectGrabability.OneHand)(this, obj);

    public void SlugcatGrab(PhysicalObject obj, int graspUsed) { grasps[graspUsed] = new Grasp(this, obj); }
}

public class BodyPart
{
    public Vector2 pos, lastPos, vel;
}

// Hangs from a segment, or from a point; its Update moves it by its velocity and pulls it back within its connection radius.
public class TailSegment : BodyPart
{
    public float rad, connectionRad;
    public TailSegment connectedSegment;
    public Vector2? connectedPoint;

    /// <summary>
    /// The friction, affectPrevious and pullInPreviousPosition arguments are ignored here; the
    /// segment keeps only its radius and connection.
    /// </summary>
    public TailSegment(PlayerGraphics ow, float rad, float conRad, TailSegment connectedSegment, float sfFric, float aFric, float affectPrevious, bool pullInPreviousPosition)
    {
        this.rad = rad;
        connectionRad = conRad;
        this.connectedSegment = connectedSegment;
        pos = lastPos = ow.owner.firstChunk.pos;
    }

    public void Update()
    {
        lastPos = pos;
        pos += vel;
        Vector2? anchor = connectedSegment != null ? connectedSegment.pos : connectedPoint;
        if (anchor.HasValue && !RWCustom.Custom.DistLess(pos, anchor.Value, connectionRad))
        {
            pos = anchor.Value - RWCustom.Custom.DirVec(pos, anchor.Value) * connectionRad;
        }
    }
}

public class PlayerGraphics
{
    // How many sprites the game's own InitiateSprites makes.
    public const int GameSpriteCount = 9;

    public Player player, owner;
    public BodyPart head = new BodyPart();
    public TailSegment[] tail;
    readonly TailSegment[] ownTail;

    // Builds its own four tail segments; its Update moves these, not segments put into tail later.
    public PlayerGraphics(Player player)
    {
        this.player = owner = player;
        player.graphicsModule = this;
        head.pos = head.lastPos = player.mainBodyChunk.pos;
        tail = new TailSegment[4];
        for (int i = 0; i < tail.Length; i++)
        {
            tail[i] = new TailSegment(this, 5f - i, 6f, i > 0 ? tail[i - 1] : null, 0.85f, 1f, 0.5f, true);
        }
        ownTail = tail;
    }

    public void Update() => On.PlayerGraphics.UpdateChain(self => self.MoveBody())(this);

    void MoveBody()
    {
        head.lastPos = head.pos;
        head.pos = player.mainBodyChunk.pos;
        ownTail[0].connectedPoint = player.bodyChunks[1].pos;
        foreach (TailSegment segment in ownTail)
        {
            segment.Update();
        }
    }

    public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => On.PlayerGraphics.InitiateSpritesChain((self, l, c) =>
    {
        l.sprites = Enumerable.Range(0, GameSpriteCount).Select(i => new FSprite("Futile_White", true)).ToArray();
        self.AddToContainer(l, c, null);
    })(this, sLeaser, rCam);

    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner) => On.PlayerGraphics.AddToContainerChain((self, l, c, container) =>
    {
        foreach (FSprite sprite in l.sprites)
        {
            (container ?? c.ReturnFContainer("Midground")).AddChild(sprite);
        }
    })(this, sLeaser, rCam, newContatiner);

    /// <summary>
    /// The game's own drawing is an empty body here, so sprites keep only what hooks set on them.
    /// </summary>
    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.PlayerGraphics.DrawSpritesChain((self, l, c, t, p) => { })(this, sLeaser, rCam, timeStacker, camPos);
}

public class RoomCamera
{
    // Made for a graphics module, it has the module make its sprites.
    public class SpriteLeaser
    {
        public PlayerGraphics drawableObject;
        public FSprite[] sprites;

        public SpriteLeaser(PlayerGraphics drawableObject, RoomCamera rCam)
        {
            this.drawableObject = drawableObject;
            rCam.spriteLeasers.Add(this);
            drawableObject.InitiateSprites(this, rCam);
        }
    }

    public Vector2 pos;
    public List<SpriteLeaser> spriteLeasers = new List<SpriteLeaser>();
    readonly Dictionary<string, FContainer> containers = new Dictionary<string, FContainer>();

    public FContainer ReturnFContainer(string name)
    {
        if (!containers.TryGetValue(name, out FContainer container))
        {
            containers[name] = container = new FContainer(name);
        }
        return container;
    }

    // A draw pass: each leaser's module draws its sprites.
    public void DrawUpdate(float timeStacker)
    {
        foreach (SpriteLeaser sLeaser in spriteLeasers)
        {
            sLeaser.drawableObject.DrawSprites(sLeaser, this, timeStacker, pos);
        }
    }
}

namespace RWCustom
{
    // Angles in degrees: 0 points up and they grow clockwise.
    public static class Custom
    {
        public static Vector2 DegToVec(float deg) => new Vector2((float)Math.Sin(deg * Math.PI / 180.0), (float)Math.Cos(deg * Math.PI / 180.0));
        public static float VecToDeg(Vector2 v) => (float)(Math.Atan2(v.x, v.y) * 180.0 / Math.PI);
        public static float Dist(Vector2 a, Vector2 b) => (b - a).magnitude;
        public static bool DistLess(Vector2 a, Vector2 b, float dist) => Dist(a, b) < dist;

        public static Vector2 DirVec(Vector2 from, Vector2 to)
        {
            float dist = Dist(from, to);
            return dist > 0f ? (to - from) * (1f / dist) : Vector2.zero;
        }
    }
}
