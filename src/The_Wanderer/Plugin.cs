/*
 * Adds a custom slugcat through hooks attached when the plugin is enabled. Most hooks act only
 * when the player's slugcat name matches YourSlugID, while the jump, death and lizard hooks read
 * SlugBase features instead. Gameplay hooks scale velocities frame by frame, cancel stuns,
 * strengthen spear throws and set off a blast on a key press or on death, and a G key press puts a
 * new electric spear in hand. The graphics classes rebuild the tail as four segments and add six
 * whisker sprites per graphics module. Whiskers are made in InitiateSprites, kept per module,
 * stepped in Update and placed in DrawSprites, so Update and Draw do nothing for a module until
 * its sprites exist.
 */
using BepInEx;
using System;
using System.Linq;
using UnityEngine;
using System.Security.Permissions;
using System.Runtime.ConstrainedExecution;
using RWCustom;
using Debug = UnityEngine.Debug;
using Object = System.Object;
using BepInEx.Configuration;
using Random = UnityEngine.Random;
using static System.Net.Mime.MediaTypeNames;
using SlugBase.Features;
using static SlugBase.Features.FeatureTypes;
using SlugBase.SaveData;
using UnityEngine.SocialPlatforms;
using MonoMod.RuntimeDetour;
using System.Runtime.CompilerServices;


namespace The_Wanderer
{
    [BepInPlugin(MOD_ID, "The Wanderer", "0.1.0")]
    class Plugin : BaseUnityPlugin
    {
        private const string MOD_ID = "syvimex.thewanderer";
        /// <summary>
        /// Each feature is read from the SlugBase character under its quoted key. TryGet fails when
        /// the character does not set that key.
        /// </summary>
        public static readonly PlayerFeature<float> SuperJump = PlayerFloat("thewanderer/super_jump");
        public static readonly PlayerFeature<bool> ExplodeOnDeath = PlayerBool("thewanderer/explode_on_death");
        public static readonly GameFeature<float> MeanLizards = GameFloat("thewanderer/mean_lizards");
        public static readonly PlayerFeature<bool> Didntdie = PlayerBool("thewanderer/didnt_die");
        public static readonly PlayerFeature<bool> RezSpiderSuperCrawl = PlayerBool("thewanderer/super_crawl");
        public static readonly AbstractPhysicalObject.AbstractObjectType CatSlash = new AbstractPhysicalObject.AbstractObjectType("CatSlash", true);
        /// <summary>
        /// Most hooks compare the player's slugcat name against this value so that they act only
        /// for this character.
        /// </summary>
        public static readonly SlugcatStats.Name YourSlugID = new SlugcatStats.Name("Wanderer", false);
        public static readonly PlayerFeature<bool> brek = PlayerBool("thewanderer/brek");
        public tail tail = new tail();
        public skin skin = new skin();

        /// <summary>
        /// Each Player.Update handler calls orig before its own work, so their bodies run after the
        /// game's update in the order they are added. Stun, ThrownSpear and Die instead decide
        /// whether the game's version runs at all.
        /// </summary>
        public void OnEnable()
        {
            // WrapInit calls LoadResources at most once, after the game's own mod init, and here
            // it has nothing to load.
            On.RainWorld.OnModsInit += Extras.WrapInit(LoadResources);
            On.Player.Jump += Player_Jump;
            On.Player.Die += Player_Die;
            On.Lizard.ctor += Lizard_ctor;
            On.Player.ThrownSpear += ThrownSpear;
            On.Player.Update += PlayerSkill;

            On.Player.Stun += Player_Stun;
            On.Player.Update += Yundong;
            On.Player.Update += zidan;
            On.Player.Update += shortrock;

            On.Player.LungUpdate += Player_LungUpdate;

            On.Player.Grabability += Player_Grabability;


            //costume

            tail.Hook();
            skin.Hook();

            //tools
            electricSpearSpawner.Hook();
            swimTail.Hook();
        }


        public void LoadResources(RainWorld world) { }
        public ElectricSpearSpawner electricSpearSpawner = new ElectricSpearSpawner();

        SimpleSwimTail swimTail = new SimpleSwimTail();



        /// <summary>
        /// For this character any Spear is held in one hand. Every other object, and every other
        /// character, gets the game's answer.
        /// </summary>
        private Player.ObjectGrabability Player_Grabability(On.Player.orig_Grabability orig, Player self, PhysicalObject obj)
        {
            orig(self, obj);

            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)
            {
                if (obj is Spear)
                {
                    return Player.ObjectGrabability.OneHand;
                }
            }

            return orig(self, obj);
        }

        /// <summary>
        /// lungsFac is written back after every lung update, so for this character it stays at 0.1
        /// from one frame to the next.
        /// </summary>
        private void Player_LungUpdate(On.Player.orig_LungUpdate orig, Player self)
        {
            orig(self);
            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)
            {
                self.slugcatStats.lungsFac = 0.1f;
            }
        }


        /// <summary>
        /// Speeds up rocks and scavenger bombs that this player threw by 5% on each of its update
        /// frames, for as long as their thrownBy still refers to the player. The gain compounds, so
        /// ten frames give 1.05^10, about 1.63 times the speed.
        /// </summary>
        private void shortrock(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)
            {



                foreach (var updatable in self.room.updateList)
                {


                    Rock rock = updatable as Rock;
                    ScavengerBomb bomb = updatable as ScavengerBomb;

                    if (rock != null && rock.thrownBy == self && self.slugcatStats.name == YourSlugID)
                    {
                        rock.firstChunk.vel *= 1.05f;
                    }

                    if (bomb != null && self.slugcatStats.name == YourSlugID)
                    {



                        if (bomb.thrownBy == self && self.slugcatStats.name == YourSlugID)
                        {
                            bomb.firstChunk.vel *= 1.05f;
                        }

                    }



                }
            }






        }
        /// <summary>
        /// Holding L sets mushroomEffect to full, and releasing it sets zero. Because the value is
        /// rewritten every frame after the game's update, any other mushroom effect on this
        /// character is overridden.
        /// </summary>
        private void zidan(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)
            {
                if (UnityEngine.Input.GetKey("l"))
                {
                    self.mushroomEffect = 1f;
                }
                else
                {
                    self.mushroomEffect = 0.0f;
                }
            }
        }

        /// <summary>
        /// Boosts existing momentum. Swimming with a movement key held, a rocket jump or a flip
        /// each multiply the body's velocity on every frame the condition lasts, and the effect
        /// compounds: ten flip frames raise vertical speed by 1.08^10, about 2.16 times.
        /// </summary>
        private void Yundong(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);
            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)
            {
                bool InSwim = self.bodyMode == Player.BodyModeIndex.Swimming;//In swim
                bool InRocketJump = self.animation == Player.AnimationIndex.RocketJump;
                bool InFlip = self.animation == Player.AnimationIndex.Flip;
                bool InZeroGSwim = self.animation == Player.AnimationIndex.ZeroGSwim;

                // Multiplying scales speed in whatever direction it already points. D and A
                // therefore both amplify horizontal motion either way rather than push toward a
                // side, and S and W do the same vertically.
                if (InSwim && UnityEngine.Input.GetKey("d")) {
                    self.firstChunk.vel.x *= 1.02f;
                }
                else
                {
                    self.firstChunk.vel.x *= 1f;
                }

                if (InSwim && UnityEngine.Input.GetKey("a")) {
                    self.firstChunk.vel.x *= 1.02f;
                }
                else
                {
                    self.firstChunk.vel.x *= 1f;
                }

                if (InSwim && UnityEngine.Input.GetKey("s")) {
                    self.firstChunk.vel.y *= 1.02f;
                }
                else
                {
                    self.firstChunk.vel.y *= 1f;
                }

                if (InSwim && UnityEngine.Input.GetKey("w")) {
                    self.firstChunk.vel.y *= 1.01f;
                }
                else
                {
                    self.firstChunk.vel.y *= 1f;
                }


                if (InRocketJump) { 
                    self.firstChunk.vel.y *= 1.08f;
                    self.firstChunk.vel.x *= 1.02f;

                }

                if (InFlip)
                {
                    self.firstChunk.vel.y *= 1.08f;
                    self.firstChunk.vel.x *= 1.1f;

                }
                if (InZeroGSwim)
                {
                    self.mainBodyChunk.vel *= 1f;

                }

            }





        }

        /// <summary>
        /// For this character orig is never called, so an incoming stun of any length is ignored
        /// and any stun already running is cleared to zero. Other characters are stunned normally.
        /// </summary>
        private void Player_Stun(On.Player.orig_Stun orig, Player self, int st)
        {



            bool playerFlag = self.slugcatStats.name == YourSlugID;

            if (playerFlag)

            {

                if (self.stun > 0)
                {

                    self.stun = 0;
                }
                else
                {
                    self.stun = 0;
                }
            }
            else

            {
                orig(self, st);
            }








        }

        /// <summary>
        /// Only a player whose throwingSkill is 3 and who is this character skips the game's throw
        /// handling. That spear gets a damage bonus of 1.85 and 1.4 times its horizontal speed, and
        /// every other case runs orig.
        /// </summary>
        private void ThrownSpear(On.Player.orig_ThrownSpear orig, Player self, Spear spear)

        {



            if (self.slugcatStats.throwingSkill == 3)
            {
                bool playerFlag = self.slugcatStats.name == YourSlugID;
                if (playerFlag)
                {
                    spear.spearDamageBonus = 1.85f;
                    spear.firstChunk.vel.x *= 1.4f;
                }
                else
                {
                    orig(self, spear);
                }

            }
            else
            {
                orig(self, spear);
            }







        }

        /// <summary>
        /// Mathf.Min only lowers spawnDataEvil. With 0.8 rolled and a mean_lizards value of 0.3 the
        /// lizard gets 0.3, while one rolled at 0.2 keeps 0.2.
        /// </summary>
        private void Lizard_ctor(On.Lizard.orig_ctor orig, Lizard self, AbstractCreature abstractCreature, World world)
        {
            orig(self, abstractCreature, world);
            if (MeanLizards.TryGet(world.game, out var v))
            {
                self.spawnDataEvil = Mathf.Min(self.spawnDataEvil, v);
            }
        }

        private void Player_Jump(On.Player.orig_Jump orig, Player self)
        {
            orig(self);
            if (SuperJump.TryGet(self, out var v))
            {
                // jumpBoost grows by the feature's fraction: a super_jump value of 0.5 turns a
                // boost of 8 into 12.
                self.jumpBoost *= 1 + v;
            }
        }

        /// <summary>
        /// When didnt_die is true the method returns before orig, so the player never dies through
        /// this call.
        /// </summary>
        private void Player_Die(On.Player.orig_Die orig, Player self)
        {
            bool keepAlive = Didntdie.TryGet(self, out var didntDie) && didntDie;
            if (keepAlive)
            {
                return;
            }
            // Reading dead before orig means the blast fires only on the change from alive to
            // dead, so calling Die on a body that is already dead does not explode again.
            bool wasAlive = !self.dead;
            orig(self);

            if (self.dead)
            {
                bool explodeFlag = wasAlive && ExplodeOnDeath.TryGet(self, out var explode) && explode;
                if (explodeFlag)
                {
                    Blast(self);
                }
            }
        }

        /// <summary>
        /// K triggers the blast only while the player is alive and held by at least one grasp.
        /// GetKeyDown is true only on the frame the key goes down, so holding K gives one blast.
        /// </summary>
        void PlayerSkill(On.Player.orig_Update orig, Player self, bool eu)
        {
            orig(self, eu);

            if (self.slugcatStats.name == YourSlugID)
            {
                if (Input.GetKeyDown(KeyCode.K) && self.grabbedBy.Count > 0 && !self.dead)
                {
                    Blast(self);





                }




            }

        }

        // The blast of the K key and of explode_on_death, at the player's body.
        static void Blast(Player self)
        {
            // Needs the player to be in a room. The explosion, its spike effect and the sound all
            // use the main body chunk's position.
            Room room = self.room;
            Vector2 vector = self.mainBodyChunk.pos;
            room.AddObject(new Explosion(room, self, vector, 2
                , 50f, 2f, 0.1f, 150f, 0f
                , self, 0.7f, 100f, 0.0f));
            room.AddObject(new ExplosionSpikes(room, vector, 3, 35f, 5f, 5f, 15f, Color.white));
            room.PlaySound(SoundID.Slugcat_Super_Jump, vector);
        }


    }



    public partial class tail
    {
        public static FAtlas tailAtlas;
        public TriangleMesh tailmesh;
        public FAtlas atlas;

        /// <summary>
        /// Attaches two PlayerGraphics hooks: InitiateSprites replaces the tail array, and Update
        /// steps the new segments.
        /// </summary>
        public void Hook()
        {

            On.PlayerGraphics.InitiateSprites += PlayerGraphics_InitiateSprites;
            On.PlayerGraphics.Update += PlayerGraphics_Update;


        }

        private void PlayerGraphics_InitiateSprites(On.PlayerGraphics.orig_InitiateSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {

            orig(self, sLeaser, rCam);
            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID;
            if (playerFlag)
            {

                // Replaces the tail the game built with four segments, each linked to the one
                // before it. Segment 0 has no parent and is pinned to the body in the Update hook,
                // and the array is rebuilt on every InitiateSprites call for this character.
                self.tail = new TailSegment[4];
                self.tail[0] = new TailSegment(self, 7f, 7f, null, 0.85f, 1f, 0.5f, true); 
                self.tail[1] = new TailSegment(self, 6f, 6f, self.tail[0], 0.85f, 1f, 0.5f, true);
                self.tail[2] = new TailSegment(self, 5f, 5f, self.tail[1], 0.85f, 1f, 0.5f, true); 
                self.tail[3] = new TailSegment(self, 6f, 7f, self.tail[2], 0.85f, 1f, 0.5f, true); 
            }
        }

    }



    //皮肤
    public class Whiskers
    {
        public PlayerGraphics PlayerGraphics;
        public int startSprite;
        /// <summary>
        /// For each whisker, [i,0] is the tip's current position, [i,1] its position one update
        /// earlier, used for interpolation, and [i,2] its velocity.
        /// </summary>
        public Vector2[,] tipPoints;
        public Whiskers(PlayerGraphics pGraphics, int startSprite)
        {
            this.PlayerGraphics = pGraphics;
            this.startSprite = startSprite;
            this.tipPoints = new Vector2[6, 3];

            // Whiskers 0 to 2 sit on one side of the head and 3 to 5 on the other, at 80, 100 and
            // 120 degrees mirrored as negatives. Each tip starts at its rest point with zero
            // velocity, and [i,1] stays zero until the first Update copies the tip into it.
            for (int i = 0; i < 6; i++)
            {
                int rotation;
                if (i == 0)
                {

                    rotation = 80;
                }
                else if (i == 1)
                {

                    rotation = 100;
                }
                else if (i == 2)
                {

                    rotation = 120;
                }
                else if (i == 3)
                {
                    rotation = -80;
                }
                else if (i == 4)
                {
                    rotation = -100;
                }
                else
                {
                    rotation = -120;
                }

                int sideMulti;
                if (i < 3)
                {
                    sideMulti = -1;
                }
                else
                {
                    sideMulti = 1;
                }
                Vector2 rootOffset = 4f * Vector2.right;
                this.tipPoints[i, 0] = this.PlayerGraphics.head.pos + sideMulti * rootOffset + 15f * RWCustom.Custom.DegToVec(rotation);
                this.tipPoints[i, 2] = Vector2.zero;
            }
        }


        /// <summary>
        /// Gives the rest point of a whisker tip: the head position moved 4 units toward the
        /// whisker's side, plus 15 units along its angle. Update pulls each tip toward this point.
        /// </summary>
        public Vector2 IdealWhiskerpos(int index, Vector2 headpos)
        {
            int sideMulti;
            if (index < 3)
            {
                sideMulti = -1;
            }
            else
            {
                sideMulti = 1;
            }
            Vector2 rootOffset = 4f * Vector2.right;
            int rotation;
            if (index == 0)
            {

                rotation = 80;
            }
            else if (index == 1)
            {

                rotation = 100;
            }
            else if (index == 2)
            {

                rotation = 120;
            }
            else if (index == 3)
            {
                rotation = -80;
            }
            else if (index == 4)
            {
                rotation = -100;
            }
            else
            {
                rotation = -120;
            }
            return headpos + sideMulti * rootOffset + 15f * RWCustom.Custom.DegToVec(rotation);
        }

        /// <summary>
        /// Steps each tip as a damped point under gravity, then pulls it back whenever it is more
        /// than 3 units from its rest point.
        /// </summary>
        public void Update()
        {
            if (this.PlayerGraphics.owner != null)
            {
                Vector2 pos = this.PlayerGraphics.head.pos;
                for (int i = 0; i < 6; i++)
                {
                    this.tipPoints[i, 1] = this.tipPoints[i, 0];
                    tipPoints[i, 0] += tipPoints[i, 2];

                    tipPoints[i, 2] *= 0.999f;




                    //重力
                    tipPoints[i, 2].y -= 0.3f * this.PlayerGraphics.owner.gravity;
                    // 计算一系列方向向量和距离
                    Vector2 dirToTarget = RWCustom.Custom.DirVec(tipPoints[i, 0], IdealWhiskerpos(i, pos));
                    float distToTarget = RWCustom.Custom.Dist(tipPoints[i, 0], IdealWhiskerpos(i, pos));

                    // Half the excess distance goes into both position and velocity. A tip 13
                    // units away moves 5 units closer and gains 5 units of speed toward its rest
                    // point.
                    if (!RWCustom.Custom.DistLess(tipPoints[i, 0], IdealWhiskerpos(i, pos), 3f))
                    {
                        tipPoints[i, 0] += 0.5f * dirToTarget * (distToTarget - 3f);
                        tipPoints[i, 2] += 0.5f * dirToTarget * (distToTarget - 3f);
                    }
                }
            }
        }

        /// <summary>
        /// Places each whisker sprite at its root beside the head and turns it to face the tip.
        /// Both points are interpolated by timeStacker between the last two updates and shifted by
        /// camPos into screen space.
        /// </summary>
        public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {

            for (int i = 0; i < 6; i++)
            {
                int sideMulti;
                if (i < 3)
                {
                    sideMulti = -1;
                }
                else
                {
                    sideMulti = 1;
                }
                Vector2 rootOffset = 4f * Vector2.right;



                Vector2 rootPos = Vector2.Lerp(this.PlayerGraphics.head.lastPos, this.PlayerGraphics.head.pos, timeStacker) - camPos
                    + sideMulti * rootOffset;
                sLeaser.sprites[this.startSprite + i].SetPosition(rootPos);

                // rootPos already has camPos removed, so subtracting camPos from the tip as well
                // leaves the direction from root to tip.
                Vector2 toTip = Vector2.Lerp(this.tipPoints[i, 1], this.tipPoints[i, 0], timeStacker) - camPos - rootPos;
                sLeaser.sprites[this.startSprite + i].rotation = RWCustom.Custom.VecToDeg(toTip);
            }
        }




    }












    public class skin
    {
        /// <summary>
        /// Index of the first whisker sprite. It is one field shared by every graphics module this
        /// object hooks, and each InitiateSprites call for this character overwrites it.
        /// </summary>
        public int whiskersprite;
        /// <summary>
        /// Keyed by graphics module, so each player's whiskers last only as long as that module.
        /// </summary>
        public ConditionalWeakTable<PlayerGraphics, Whiskers> whiskers = new ConditionalWeakTable<PlayerGraphics, Whiskers>();

        public void Hook()
        {

            On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
            On.PlayerGraphics.Update += PlayerGraphics_Update;
            On.RainWorld.OnModsInit += RainWorld_OnModsInit;
            On.PlayerGraphics.InitiateSprites += PlayerGraphics_InitiateSprites;
            On.PlayerGraphics.AddToContainer += PlayerGraphics_AddToContainer;


        }



        private void PlayerGraphics_Update(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
        {

            orig(self);
            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID;
            // Each graphics module has its whiskers from its first InitiateSprites call for this
            // character, so Update and Draw skip until the sprites exist.
            if (this.whiskers.TryGetValue(self, out Whiskers whisker) && playerFlag)
            {
                whisker.Update();
            }


        }

        /// <summary>
        /// Moves the six whisker sprites into the BackgroundShortcuts container. The bounds check
        /// skips the move while whiskersprite is still 0 or lies past the sprite array.
        /// </summary>
        private void PlayerGraphics_AddToContainer(On.PlayerGraphics.orig_AddToContainer orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContainer)
        {
            orig(self, sLeaser, rCam, newContainer);
            FContainer background = rCam.ReturnFContainer("BackgroundShortcuts");
            bool flag = this.whiskersprite > 0 && this.whiskersprite < sLeaser.sprites.Length && self.player.slugcatStats.name == Plugin.YourSlugID;
            if (flag)
            {

                // 添加到self里
                for (int i = 0; i < 6; i++)
                {
                    background.AddChild(sLeaser.sprites[this.whiskersprite + i]);
                }
            }
        }

        /// <summary>
        /// Appends six sprites after the game's own, so whiskersprite is the old array length. For
        /// example, an array of 12 grows to 18, with the whiskers at 12 to 17.
        /// </summary>
        private void PlayerGraphics_InitiateSprites(On.PlayerGraphics.orig_InitiateSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            orig(self, sLeaser, rCam);
            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID;
            if (playerFlag)
            {
                this.whiskersprite = sLeaser.sprites.Length;
                Array.Resize<FSprite>(ref sLeaser.sprites, this.whiskersprite + 6);

                for (int i = 0; i < 6; i++)
                {
                    int sideMulti;
                    if (i < 3)
                    {
                        sideMulti = -1;
                    }
                    else
                    {
                        sideMulti = 1;
                    }
                    sLeaser.sprites[this.whiskersprite + i] = new FSprite("LizardScaleA0", true);
                    sLeaser.sprites[this.whiskersprite + i].scaleY = 1f;
                    // A negative X scale mirrors the first three sprites to match their side.
                    // anchorY 0.1 puts the pivot near the sprite's base, so rotation swings the
                    // far end.
                    sLeaser.sprites[this.whiskersprite + i].scaleX = 0.4f * sideMulti;
                    sLeaser.sprites[this.whiskersprite + i].anchorY = 0.1f;

                }

                // ConditionalWeakTable.Add throws on a key that is already present, so this
                // module's earlier whiskers are removed first when its sprites are rebuilt.
                this.whiskers.Remove(self);
                this.whiskers.Add(self, new Whiskers(self, this.whiskersprite));

                // Called after the whisker sprites exist, so the AddToContainer hook can place
                // them.
                self.AddToContainer(sLeaser, rCam, null);
            }

        }

        private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            orig(self);
        }



        private void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {

            orig(self, sLeaser, rCam, timeStacker, camPos);

            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID;
            if (this.whiskers.TryGetValue(self, out Whiskers whisker) && playerFlag)
            {










                whisker.DrawSprites(sLeaser, rCam, timeStacker, camPos);


            }





        }
    }


    public class ElectricSpearSpawner
    {
        public void Hook()
        {



            On.Player.Update += (orig, self, eu) =>
            {
                orig(self, eu); // 执行原始方法

                // The key is ignored unless the player is this character, is in a room, is alive
                // and is not held by anything.
                if (self.slugcatStats.name != Plugin.YourSlugID) return;
                if (self.room == null || self.dead || self.grabbedBy.Count > 0) return;

                // 按 G 生成携带电击的矛
                if (Input.GetKeyDown(KeyCode.G))
                {
                    SpawnDownpourElectricSpear(self); // 调用生成长矛的方法
                }
            };
        }

        /// <summary>
        /// 生成携带落雨电击效果的长矛
        /// </summary>
        /// <param name="player">玩家对象</param>
        private void SpawnDownpourElectricSpear(Player player)
        {
            // 创建一个长矛的抽象对象
            AbstractSpear spear = new AbstractSpear(
                player.room.world, // 所在的世界
                null, // 尚无实体对象
                player.abstractCreature.pos, // 玩家的位置
                player.room.world.game.GetNewID(), // 获取新的唯一 ID
                false, true // 不是爆炸矛，是电矛
            );

            // 登记到房间的抽象实体中
            player.room.abstractRoom.AddEntity(spear);

            // 将长矛实体化到玩家所在房间中
            spear.RealizeInRoom();

            // 获取实际的长矛对象
            Spear realizedSpear = spear.realizedObject as Spear;

            // The abstract spear is added to the room before it is realized. realizedObject is
            // checked because the cast gives null when no Spear was made.
            if (realizedSpear != null)
            {
                // 切换到投掷模式
                realizedSpear.ChangeMode(Weapon.Mode.Thrown);

                // 设置长矛初始位置为玩家当前位置，并稍微偏移
                realizedSpear.firstChunk.HardSetPosition(
                    player.mainBodyChunk.pos +
                    new Vector2(player.flipDirection * 10f, 5f) // 按玩家面向偏移，并稍微抬高
                );

                // 将长矛交给玩家抓举
                if (player.grasps[1] == null)
                    player.SlugcatGrab(realizedSpear, 1); // 右手
                else
                    player.SlugcatGrab(realizedSpear, 0); // 左手

               

                // 播放电击音效
                player.room.PlaySound(SoundID.Centipede_Electric_Charge_LOOP, realizedSpear.firstChunk.pos);
            }
        }
    }





    public partial class SimpleSwimTail
    {
        public void Hook()
        {
            On.PlayerGraphics.Update += UpdateTailInWater; // 每帧更新时调用
        }
    }



}
