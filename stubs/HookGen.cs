// Stand-in for MonoMod's generated `On.` hooks, in HookGen's shape: for each hooked method an
// orig_X and a hook_X delegate and the event X. The game's class runs the chain: the newest hook
// outermost, each hook's orig the next one in, the game's own body innermost. Hooks are process-wide.
using System;
using UnityEngine;

namespace On
{
    static class HookChain
    {
        internal static TOrig Build<THook, TOrig>(THook hooks, TOrig body, Func<THook, TOrig, TOrig> wrap) where THook : Delegate
        {
            if (hooks != null)
            {
                foreach (THook hook in hooks.GetInvocationList())
                {
                    body = wrap(hook, body);
                }
            }
            return body;
        }
    }

    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;
        internal static orig_OnModsInit OnModsInitChain(orig_OnModsInit body) => HookChain.Build(OnModsInit, body, (h, o) => s => h(o, s));
    }

    public static class Lizard
    {
        public delegate void orig_ctor(global::Lizard self, AbstractCreature abstractCreature, World world);
        public delegate void hook_ctor(orig_ctor orig, global::Lizard self, AbstractCreature abstractCreature, World world);
        public static event hook_ctor ctor;
        internal static orig_ctor CtorChain(orig_ctor body) => HookChain.Build(ctor, body, (h, o) => (s, a, w) => h(o, s, a, w));
    }

    public static class Player
    {
        public delegate void orig_Jump(global::Player self);
        public delegate void hook_Jump(orig_Jump orig, global::Player self);
        public static event hook_Jump Jump;
        internal static orig_Jump JumpChain(orig_Jump body) => HookChain.Build(Jump, body, (h, o) => s => h(o, s));

        public delegate void orig_Die(global::Player self);
        public delegate void hook_Die(orig_Die orig, global::Player self);
        public static event hook_Die Die;
        internal static orig_Die DieChain(orig_Die body) => HookChain.Build(Die, body, (h, o) => s => h(o, s));

        public delegate void orig_LungUpdate(global::Player self);
        public delegate void hook_LungUpdate(orig_LungUpdate orig, global::Player self);
        public static event hook_LungUpdate LungUpdate;
        internal static orig_LungUpdate LungUpdateChain(orig_LungUpdate body) => HookChain.Build(LungUpdate, body, (h, o) => s => h(o, s));

        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static event hook_Update Update;
        internal static orig_Update UpdateChain(orig_Update body) => HookChain.Build(Update, body, (h, o) => (s, eu) => h(o, s, eu));

        public delegate void orig_Stun(global::Player self, int st);
        public delegate void hook_Stun(orig_Stun orig, global::Player self, int st);
        public static event hook_Stun Stun;
        internal static orig_Stun StunChain(orig_Stun body) => HookChain.Build(Stun, body, (h, o) => (s, st) => h(o, s, st));

        public delegate void orig_ThrownSpear(global::Player self, Spear spear);
        public delegate void hook_ThrownSpear(orig_ThrownSpear orig, global::Player self, Spear spear);
        public static event hook_ThrownSpear ThrownSpear;
        internal static orig_ThrownSpear ThrownSpearChain(orig_ThrownSpear body) => HookChain.Build(ThrownSpear, body, (h, o) => (s, spear) => h(o, s, spear));

        public delegate global::Player.ObjectGrabability orig_Grabability(global::Player self, PhysicalObject obj);
        public delegate global::Player.ObjectGrabability hook_Grabability(orig_Grabability orig, global::Player self, PhysicalObject obj);
        public static event hook_Grabability Grabability;
        internal static orig_Grabability GrababilityChain(orig_Grabability body) => HookChain.Build(Grabability, body, (h, o) => (s, obj) => h(o, s, obj));
    }

    public static class PlayerGraphics
    {
        public delegate void orig_Update(global::PlayerGraphics self);
        public delegate void hook_Update(orig_Update orig, global::PlayerGraphics self);
        public static event hook_Update Update;
        internal static orig_Update UpdateChain(orig_Update body) => HookChain.Build(Update, body, (h, o) => s => h(o, s));

        public delegate void orig_InitiateSprites(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public static event hook_InitiateSprites InitiateSprites;
        internal static orig_InitiateSprites InitiateSpritesChain(orig_InitiateSprites body) => HookChain.Build(InitiateSprites, body, (h, o) => (s, l, c) => h(o, s, l, c));

        public delegate void orig_AddToContainer(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
        public delegate void hook_AddToContainer(orig_AddToContainer orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
        public static event hook_AddToContainer AddToContainer;
        internal static orig_AddToContainer AddToContainerChain(orig_AddToContainer body) => HookChain.Build(AddToContainer, body, (h, o) => (s, l, c, n) => h(o, s, l, c, n));

        public delegate void orig_DrawSprites(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static event hook_DrawSprites DrawSprites;
        internal static orig_DrawSprites DrawSpritesChain(orig_DrawSprites body) => HookChain.Build(DrawSprites, body, (h, o) => (s, l, c, t, p) => h(o, s, l, c, t, p));
    }
}
