using System;
using System.Collections.Generic;
using System.IO;
using BepInEx;
using SlugBase;
using UnityEngine;
using Xunit;

// Hooks and Input are process-wide, as in the game: one plug-in for the whole run, one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Mod
{
    public static readonly List<string> InitLog = new List<string>();
    public static readonly List<BepInPlugin> Enabled;

    // Extras runs one loader a process: J1's throwing loader goes on mods-init before the plug-in's,
    // behind a hook that marks where the game's own init ends.
    static Mod()
    {
        On.RainWorld.OnModsInit += (orig, self) => { orig(self); InitLog.Add("game init"); };
        On.RainWorld.OnModsInit += Extras.WrapInit(rainWorld => { InitLog.Add("loader"); throw new InvalidOperationException("broken loader"); });
        SlugBaseCharacter.LoadMod(Path.Combine(AppContext.BaseDirectory, "mod"));
        SlugBaseCharacter.LoadMod(Path.Combine(AppContext.BaseDirectory, "data"));
        Enabled = Host.Enable(typeof(Extras).Assembly);
    }

    // A game of this character, with no key held in the frame before.
    public static Scene Start(string character = "Wanderer")
    {
        Input.SetKeys(new string[0]);
        return new Scene(character);
    }

    // What the action prints, to standard output and error.
    public static string Printed(Action action)
    {
        TextWriter output = Console.Out, error = Console.Error;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Console.SetError(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return printed.ToString();
    }
}
