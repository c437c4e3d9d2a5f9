// Stand-in for the Jotunn modding library: the vanilla-prefabs event and a way for the host to raise
// it, managers that keep what is added, the item and piece entities with their configs, the network
// compatibility attribute and the logger. There are no game prefabs here: an entity keeps the name it
// is cloned from.
using System;
using System.Collections.Generic;
using BepInEx.Logging;
using Jotunn.Configs;
using Jotunn.Entities;

namespace Jotunn
{
    public static class Main
    {
        public const string ModGuid = "com.jotunn.jotunn";
    }

    public static class Logger
    {
        private static readonly ManualLogSource Source = new ManualLogSource("Jotunn");

        public static void LogWarning(object data) => Source.LogWarning(data);
    }
}

namespace Jotunn.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        Minor
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkCompatibilityAttribute : Attribute
    {
        public NetworkCompatibilityAttribute(CompatibilityLevel enforceModOnClients, VersionStrictness enforceSameVersion)
        {
            EnforceModOnClients = enforceModOnClients;
            EnforceSameVersion = enforceSameVersion;
        }

        public CompatibilityLevel EnforceModOnClients { get; }
        public VersionStrictness EnforceSameVersion { get; }
    }
}

namespace Jotunn.Extensions
{
    /// <summary>The namespace that plugins import; nothing in it is called here.</summary>
    public static class Extensions
    {
    }
}

namespace Jotunn.Configs
{
    public class RequirementConfig
    {
        public string Item { get; set; }
        public int Amount { get; set; } = 1;
        public int AmountPerLevel { get; set; }
        public bool Recover { get; set; } = true;
    }

    public class ItemConfig
    {
        public bool Enabled { get; set; } = true;
        public int Amount { get; set; } = 1;
        public string CraftingStation { get; set; }
        public int MinStationLevel { get; set; }
        public RequirementConfig[] Requirements { get; set; } = new RequirementConfig[0];
    }

    public class PieceConfig
    {
        public string PieceTable { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public string CraftingStation { get; set; }
        public RequirementConfig[] Requirements { get; set; } = new RequirementConfig[0];
    }

    /// <summary>Hints for the host's config manager that go with a setting's description.</summary>
    public class ConfigurationManagerAttributes
    {
        public bool? IsAdminOnly;
        public bool? IsAdvanced;
    }
}

namespace Jotunn.Entities
{
    public class CustomItem
    {
        public CustomItem(string name, string basePrefabName, ItemConfig itemConfig)
        {
            Name = name;
            BasePrefabName = basePrefabName;
            ItemConfig = itemConfig;
        }

        public string Name { get; }
        public string BasePrefabName { get; }
        public ItemConfig ItemConfig { get; }
        public ItemDrop ItemDrop { get; } = new ItemDrop();
    }

    public class CustomPiece
    {
        public CustomPiece(string name, string baseName, PieceConfig pieceConfig)
        {
            Name = name;
            BaseName = baseName;
            PieceConfig = pieceConfig;
        }

        public string Name { get; }
        public string BaseName { get; }
        public PieceConfig PieceConfig { get; }
    }
}

namespace Jotunn.Managers
{
    public class PrefabManager
    {
        public static event Action OnVanillaPrefabsAvailable;

        /// <summary>Raised by the host once the game's own prefabs are loaded.</summary>
        public static void RaiseVanillaPrefabsAvailable() => OnVanillaPrefabsAvailable?.Invoke();
    }

    public class ItemManager
    {
        public static ItemManager Instance { get; } = new ItemManager();

        public List<CustomItem> Items { get; } = new List<CustomItem>();

        public bool AddItem(CustomItem customItem)
        {
            Items.Add(customItem);
            return true;
        }
    }

    public class PieceManager
    {
        public static PieceManager Instance { get; } = new PieceManager();

        public List<CustomPiece> Pieces { get; } = new List<CustomPiece>();

        public bool AddPiece(CustomPiece customPiece)
        {
            Pieces.Add(customPiece);
            return true;
        }
    }
}
