using BepInEx;
using System;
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
using The_Wanderer;

namespace The_Wanderer
{
    public partial class tail
    {
        private void PlayerGraphics_Update(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
        {
            orig(self);
            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID;
            if (playerFlag)
            {
                // The game's update moves only the segments it built itself; the custom tail hangs
                // from the hips and each segment follows the one before it.
                self.tail[0].connectedPoint = self.player.bodyChunks[1].pos;
                for (int i = 0; i < self.tail.Length; i++)
                {
                    self.tail[i].Update();
                }
            }
        }
    }

    public partial class SimpleSwimTail
    {
        private readonly ConditionalWeakTable<PlayerGraphics, StrongBox<int>> swimFrames = new ConditionalWeakTable<PlayerGraphics, StrongBox<int>>();

        private void UpdateTailInWater(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
        {
            orig(self);
            bool playerFlag = self.player.slugcatStats.name == Plugin.YourSlugID && self.player.bodyMode == Player.BodyModeIndex.Swimming;
            if (playerFlag)
            {
                // A push across the body that swings back and forth over the frames and grows
                // toward the tip, like a fin; each graphics module counts its own frames.
                int swimFrame = ++swimFrames.GetOrCreateValue(self).Value;
                Vector2 along = RWCustom.Custom.DirVec(self.player.bodyChunks[1].pos, self.player.bodyChunks[0].pos);
                Vector2 side = new Vector2(-along.y, along.x) * Mathf.Sin(swimFrame * 0.5f);
                for (int i = 0; i < self.tail.Length; i++)
                {
                    self.tail[i].vel += side * (0.5f * (i + 1));
                }
            }
        }
    }
}
