// Stand-in for SlugBase: reads the character files from the mods' slugbase/ folders and answers the
// features that the mod declares from the file of the player's, or the game's story, character.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using SlugBase.Features;

namespace SlugBase
{
    public static class SlugBaseCharacter
    {
        static readonly Dictionary<string, JObject> features = new Dictionary<string, JObject>();

        // Reads every character file in the mod folder's slugbase/ folder.
        public static void LoadMod(string modFolder)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(modFolder, "slugbase"), "*.json"))
            {
                JObject character = JObject.Parse(File.ReadAllText(file));
                features[(string)character["id"]] = character["features"] as JObject ?? new JObject();
            }
        }

        public static bool TryGetFeature<T>(SlugcatStats.Name character, string key, out T value)
        {
            value = default;
            if (character == null || !features.TryGetValue(character.value, out JObject found) || found[key] == null)
            {
                return false;
            }
            value = found[key].ToObject<T>();
            return true;
        }
    }
}

namespace SlugBase.Features
{
    public class PlayerFeature<T>
    {
        readonly string key;

        public PlayerFeature(string key) { this.key = key; }

        public bool TryGet(Player player, out T value) => SlugBaseCharacter.TryGetFeature(player.slugcatStats.name, key, out value);
    }

    public class GameFeature<T>
    {
        readonly string key;

        public GameFeature(string key) { this.key = key; }

        public bool TryGet(RainWorldGame game, out T value) => SlugBaseCharacter.TryGetFeature(game.StoryCharacter, key, out value);
    }

    public static class FeatureTypes
    {
        public static PlayerFeature<float> PlayerFloat(string key) => new PlayerFeature<float>(key);
        public static PlayerFeature<bool> PlayerBool(string key) => new PlayerFeature<bool>(key);
        public static GameFeature<float> GameFloat(string key) => new GameFeature<float>(key);
    }
}

namespace SlugBase.SaveData { static class Placeholder { } }
