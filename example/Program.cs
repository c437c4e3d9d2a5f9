// The host's part, as the game with the mod loader plays it: sets the config folder, creates the
// plugin and calls its Awake, raises the vanilla-prefabs event, then prints what was registered.
using BepInEx;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Managers;
using System;
using System.Linq;
using System.Reflection;
using ValEx;

/// <summary>
/// Runs one load with a config folder from the command line and prints every registered item and
/// piece in the same text form that the tests compare against.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- CONFIGDIR");
            // Exit code 2 means wrong usage: the config folder is the only argument.
            return 2;
        }
        Start(args[0]);
        Console.WriteLine("Modules loaded: " + Core.ModuleCount);
        foreach (CustomItem item in ItemManager.Instance.Items)
            Console.WriteLine(Describe(item));
        foreach (CustomPiece piece in PieceManager.Instance.Pieces)
            Console.WriteLine(Describe(piece));
        return 0;
    }

    public static void Start(string configDir)
    {
        // This must come before Awake, because New.ConfigBind builds every config file path from
        // ConfigPath when it first opens that file.
        Paths.ConfigPath = configDir;
        var plugin = new Materials();
        // Awake is non-public, so it is looked up with the NonPublic and Instance binding flags
        // and invoked with no arguments, as the mod loader would.
        typeof(Materials).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        // The event is raised only after Awake, so any handler attached during Awake receives it.
        PrefabManager.RaiseVanillaPrefabsAvailable();
    }

    public static string Describe(CustomItem item)
    {
        ItemConfig config = item.ItemConfig;
        ItemDrop.ItemData.SharedData shared = item.ItemDrop.m_itemData.m_shared;
        // Gives for example "item Steel_VE from Iron, 1 per craft at forge level 5, teleportable,
        // value 0: Titanium_VE 1, IronScrap 2, Resin 2"; the tests match these strings exactly, so
        // rewording breaks them.
        return "item " + item.Name + " from " + item.BasePrefabName + ", " + config.Amount + " per craft at " +
            config.CraftingStation + " level " + config.MinStationLevel + (shared.m_teleportable ? ", teleportable" : ", not teleportable") +
            ", value " + shared.m_value + (config.Enabled ? "" : ", recipe off") + ": " + Describe(config.Requirements);
    }

    public static string Describe(CustomPiece piece)
    {
        PieceConfig config = piece.PieceConfig;
        return "piece " + piece.Name + " from " + piece.BaseName + " on " + config.PieceTable + "/" + config.Category +
            " at " + config.CraftingStation + ": " + Describe(config.Requirements);
    }

    /// <summary>
    /// Each requirement is printed in array order as "Item Amount"; AmountPerLevel and Recover are
    /// left out.
    /// </summary>
    private static string Describe(RequirementConfig[] requirements) =>
        string.Join(", ", requirements.Select(r => r.Item + " " + r.Amount));
}
