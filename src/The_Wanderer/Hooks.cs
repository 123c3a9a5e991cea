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
}
