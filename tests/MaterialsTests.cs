/*
 * Runs the whole module against a fresh temporary config folder for each load and checks what gets
 * registered and what gets written. Load clears both manager lists, writes the given text as the
 * main and Parts files, and calls Program.Start, so each test sees only its own registrations.
 * Lines and Names read the managers afterwards, and Section cuts one [section] out of a written
 * file. Core.ModuleCount is never reset, so the first test compares it with its own value from
 * before loading.
 */
using Jotunn.Managers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ValEx;
using Xunit;

// The event, the managers and the config files are shared: one load at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MaterialsTests
{
    /// <summary>
    /// These must match the names New.ConfigBind builds for file "" and for file "Parts".
    /// </summary>
    private const string Main = "TorraVex.ValEx.cfg";
    private const string Parts = "TorraVex.ValEx.Parts.cfg";

    /// <summary>Starts the module as the example does, in a fresh config folder holding the given files.</summary>
    private static string Load(string main = "", string parts = "")
    {
        // A new folder per load means the paths differ, so the ConfigFile objects cached in New by
        // full path are never reused across tests.
        string dir = Directory.CreateTempSubdirectory("valex").FullName;
        // The files are written before Start so each ConfigFile reads them when it is created;
        // empty text leaves every bind at its default.
        File.WriteAllText(Path.Combine(dir, Main), main);
        File.WriteAllText(Path.Combine(dir, Parts), parts);
        // The managers are static singletons, so without clearing them, items from earlier tests
        // would stay in the lists.
        ItemManager.Instance.Items.Clear();
        PieceManager.Instance.Pieces.Clear();
        Program.Start(dir);
        return dir;
    }

    /// <summary>
    /// Items come before pieces, each in registration order; the tests check only membership, not
    /// position.
    /// </summary>
    private static List<string> Lines =>
        ItemManager.Instance.Items.Select(Program.Describe).Concat(PieceManager.Instance.Pieces.Select(Program.Describe)).ToList();

    private static List<string> Names =>
        ItemManager.Instance.Items.Select(i => i.Name).Concat(PieceManager.Instance.Pieces.Select(p => p.Name)).ToList();

    /// <summary>
    /// Takes the text from the header up to the next "\n[" or to the end of the file, so a key in
    /// the following section is not counted. This works with both \n and \r\n line ends, since
    /// AppendLine's newline ends in \n either way.
    /// </summary>
    private static string Section(string dir, string file, string section)
    {
        string text = File.ReadAllText(Path.Combine(dir, file));
        int start = text.IndexOf("[" + section + "]");
        Assert.True(start >= 0, section + " is missing from " + file);
        int end = text.IndexOf("\n[", start);
        return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
    }

    [Fact]
    public void Load_WritesSwitchesWithDefaults_CountsTheModuleOnce_AndASecondEventAddsNothing()
    {
        int modules = Core.ModuleCount;
        string dir = Load();
        int registered = Names.Count;
        // A second raise must add nothing; the count taken after the first load is compared with
        // the count after this raise.
        PrefabManager.RaiseVanillaPrefabsAvailable();

        Assert.Equal(modules + 1, Core.ModuleCount);
        Assert.Equal(registered, Names.Count);
        string switches = Section(dir, Main, "00_Materials");
        // The main file started empty, so each switch is present only because binding wrote it
        // with its default, true.
        Assert.All(new[] { "Essences", "Glass", "Metals", "Scales", "Coins" }, key => Assert.Contains(key + " = true", switches));
        Assert.Contains("Enable GearParts = true", Section(dir, Parts, "00_PreGen"));
    }

    [Theory]
    [InlineData("item EssenceFlamyr_VE from AncientSeed, 1 per craft at piece_artisanstation level 1, teleportable, value 0: TrophyGoblinKing 5, EssenceFromyr_VE 5",
        "EssenceFromyr_VE", "EssenceFlamyr_VE")]
    [InlineData("item Steel_VE from Iron, 1 per craft at forge level 5, teleportable, value 0: Titanium_VE 1, IronScrap 2, Resin 2",
        "HeatedIron_VE", "Titanium_VE", "Steel_VE", "Fromyr_VE", "Flamyr_VE")]
    [InlineData("item ScaleFromyr_VE from SerpentScale, 1 per craft at forge level 5, teleportable, value 0: EssenceFromyr_VE 1, SerpentScale 2",
        "ScaleBone_VE", "ScaleBronze_VE", "ScaleAbyssal_VE", "ScaleIron_VE", "ScaleAncient_VE", "ScaleSilver_VE", "ScaleBlackmetal_VE",
        "ScaleTitanium_VE", "ScaleSteel_VE", "ScaleFromyr_VE", "ScaleFlamyr_VE")]
    [InlineData("item CoinsFlamyr_VE from Coins, 1 per craft at piece_artisanstation level 1, teleportable, value 0: CoinsSteel_VE 5, EssenceFlamyr_VE 1",
        "CoinsBone_VE", "CoinsBronze_VE", "CoinsIron_VE", "CoinsSilver_VE", "CoinsBlackmetal_VE", "CoinsTitanium_VE", "CoinsSteel_VE",
        "CoinsFromyr_VE", "CoinsFlamyr_VE")]
    public void MaterialGroups_RegisterTheirItemsWithTheirRecipes(string recipe, params string[] names)
    {
        Load();

        Assert.Contains(recipe, Lines);
        Assert.All(names, name => Assert.Contains(name, Names));
    }

    [Fact]
    public void Glass_RegistersSlagGlassAnd43HammerPiecesCosting2Glass()
    {
        Load();

        Assert.Contains("item SlagGlass_VE from Flint, 1 per craft at piece_stonecutter level 3, teleportable, value 0: Stone 2, Resin 2", Lines);
        Assert.Contains("item Glass_VE from Iron, 1 per craft at piece_stonecutter level 1, teleportable, value 0: SlagGlass_VE 2", Lines);
        var glass = PieceManager.Instance.Pieces.Where(p => p.PieceConfig.Category == "Glass").Select(Program.Describe).ToList();
        Assert.Equal(43, glass.Count);
        Assert.All(glass, piece => Assert.EndsWith(" on Hammer/Glass at piece_workbench: Glass_VE 2", piece));
        Assert.Contains("piece Glass_Door from wood_door on Hammer/Glass at piece_workbench: Glass_VE 2", glass);
        Assert.Contains("piece Glass_MayPole from piece_maypole on Hammer/Glass at piece_workbench: Glass_VE 2", glass);
    }

    [Fact]
    public void GearParts_RegisterTheStationAndEveryPartWithItsAmounts()
    {
        Load();

        Assert.Contains("piece piece_tinkerstation from piece_workbench on Hammer/Wood at piece_workbench: Wood 10", Lines);
        var parts = ItemManager.Instance.Items.Where(i => i.ItemConfig.CraftingStation == "piece_tinkerstation").ToList();
        Assert.Equal(19 * 11 + 5 * 4, parts.Count);
        Assert.Equal(6 * 11, parts.Count(p => !p.ItemDrop.m_itemData.m_shared.m_teleportable));
        // The two "Wood 0" entries are slots 3 and 4, which WithoutConfigs always passes even when
        // their amount is 0.
        Assert.Contains("item NailsWood_VE from BronzeNails, 10 per craft at piece_tinkerstation level 1, teleportable, value 0: Wood 1, Resin 1, Wood 0, Wood 0", Lines);
        Assert.Contains("item LongBladeSteel_VE from Needle, 1 per craft at piece_tinkerstation level 1, not teleportable, value 0: Steel_VE 3, Titanium_VE 2, Wood 0, Wood 0", Lines);
        Assert.Contains("item SquareLinen_VE from TrollHide, 1 per craft at piece_tinkerstation level 1, teleportable, value 0: LinenThread 4, Resin 3, Wood 0, Wood 0", Lines);
    }

    /// <summary>
    /// In the last case, "maybe" cannot be read as a bool, so the setting falls back to its
    /// default, true. Scales then stay in, and absent is null to skip the negative check.
    /// </summary>
    [Theory]
    [InlineData("[00_Materials]\nScales = false", "", "ScaleBone_VE", "CoinsBone_VE")]
    [InlineData("", "[17_Steel]\nGenerate Part Set = false", "NailsSteel_VE", "NailsTitanium_VE")]
    [InlineData("", "[01_Wood.Nails]\nGenerate Part = false", "NailsWood_VE", "ScrewsWood_VE")]
    [InlineData("", "[00_PreGen]\nEnable GearParts = false", "piece_tinkerstation", "Glass_Door")]
    [InlineData("[00_Materials]\nScales = maybe", "", null, "ScaleBone_VE")]
    public void Switches_InTheConfigFiles_LeaveTheirContentOut(string main, string parts, string absent, string present)
    {
        Load(main, parts);

        if (absent != null)
            Assert.DoesNotContain(absent, Names);
        Assert.Contains(present, Names);
    }

    [Fact]
    public void GenerateConfigs_WritesThePartsSettings_AndAChangedValueChangesItsRecipe()
    {
        // Only the keys given here change: Slot 1 Amount 7 and Amount 3 override the defaults,
        // while slot 2 keeps its default Stone 1, as the expected line shows.
        string dir = Load(parts: "[05_Flint.Rod]\nGenerate Configs = true\nSlot 1 Amount = 7\nAmount = 3\n");

        Assert.Contains("item RodFlint_VE from FineWood, 3 per craft at piece_tinkerstation level 1, teleportable, value 0: Flint 7, Stone 1, Wood 0, Wood 0", Lines);
        Assert.Contains("Slot 2 Item = Stone", Section(dir, Parts, "05_Flint.Rod"));
        // The Screws section directly follows Rod in the sorted file and had no Generate Configs
        // line, so it must hold no slot settings.
        Assert.DoesNotContain("Slot 2 Item", Section(dir, Parts, "05_Flint.Screws"));
    }

    [Fact]
    public void ItemAndPieceSettings_Changed_ChangeTheirRecipes()
    {
        // One main file carries two sections, and only the keys given change: CoinsSteel_VE keeps
        // its station, while Glass_Door moves to forge and costs Wood instead of glass.
        Load("[CoinsSteel_VE]\nRequirement 1 Amount = 9\n[Glass_Door]\nRequirement 1 Item = Wood\nCrafting Station = forge\n");

        Assert.Contains("item CoinsSteel_VE from Coins, 1 per craft at forge level 1, teleportable, value 0: Steel_VE 9", Lines);
        Assert.Contains("piece Glass_Door from wood_door on Hammer/Glass at forge: Wood 2", Lines);
    }
}
