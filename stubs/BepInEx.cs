// Stand-in for BepInEx (the plug-in attribute and base class) and for the namespaces of MonoMod and
// its generated IL hooks that the mod names in `using` lines only.
using System;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID, Name;
        public Version Version;

        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
            this.Version = new Version(Version);
        }
    }

    public abstract class BaseUnityPlugin { }
}

namespace BepInEx.Configuration { static class Placeholder { } }

namespace MonoMod.RuntimeDetour { static class Placeholder { } }

namespace IL { static class Placeholder { } }
