/*
 * Wraps a loading callback in a RainWorld.OnModsInit hook. The game's own init runs first, then
 * the callback runs at most once, and any exception it throws is logged instead of leaving the
 * hook.
 */
using BepInEx;
using BepInEx.Configuration;
using System;
using System.Security.Permissions;
using UnityEngine;
using RWCustom;
using SlugBase.Features;
using static SlugBase.Features.FeatureTypes;
using SlugBase.SaveData;
using MonoMod.RuntimeDetour;
using System.Runtime.CompilerServices;
using IL;
using On;
using Debug = UnityEngine.Debug;

static class Extras
{
    static bool _initialized;

    public static On.RainWorld.hook_OnModsInit WrapInit(Action<RainWorld> loadResources)
    {
        return new On.RainWorld.hook_OnModsInit(
            (orig, self) =>
            {
                orig(self);

                try
                {
                    // The flag is set before the call, so a callback that throws is not tried
                    // again on a later init.
                    if (!_initialized)
                    {
                        _initialized = true;
                        loadResources(self);
                    }
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                }

            });
    }
}
