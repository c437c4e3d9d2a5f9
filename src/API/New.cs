/*
 * Turns module calls into BepInEx config entries and Jotunn registrations. Each public WithConfigs
 * binds a recipe's values as settings, reads back what is in force (a value saved in the file, or
 * else the default passed in), and hands the results to AddItem or PieceManager. ConfigBind keeps
 * one ConfigFile per path in a static cache, so every module binding to the same file goes through
 * the same object. GearPart.WithoutConfigs registers an item straight from the part's properties
 * and touches no file. Paths.ConfigPath must be set before the first bind, because it becomes part
 * of each cached path.
 */
using BepInEx;
using BepInEx.Configuration;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Managers;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValEx.API
{
    /// <summary>
    /// The core's API for content modules: binds their settings and registers their items and pieces.
    /// </summary>
    public static class New
    {
        /// <summary>
        /// Prefix of every file name: file "" gives TorraVex.ValEx.cfg and file "Parts" gives
        /// TorraVex.ValEx.Parts.cfg.
        /// </summary>
        private const string CoreGUID = "TorraVex.ValEx";
        /// <summary>
        /// Keyed by the combined path, so all binds to one file go through one ConfigFile, which
        /// keeps the entries already bound to it.
        /// </summary>
        private static readonly Dictionary<string, ConfigFile> ConfigFiles = new Dictionary<string, ConfigFile>();

        /// <summary>
        /// Binds a setting in the config file named by file ("" is the core's main file) and returns its
        /// entry. synced: the server's value is sent to clients and only admins may change it.
        /// </summary>
        public static ConfigEntry<T> ConfigBind<T>(string section, string key, T value, string description, bool synced, bool advanced, string file)
        {
            // For example, with ConfigPath "/cfg" and file "Parts" the path is
            // /cfg/TorraVex.ValEx.Parts.cfg.
            string path = Path.Combine(Paths.ConfigPath, file == "" ? CoreGUID + ".cfg" : CoreGUID + "." + file + ".cfg");
            if (!ConfigFiles.TryGetValue(path, out ConfigFile config))
            {
                // saveOnInit is true, so the file is written as soon as it is first opened, even
                // before any setting is bound.
                ConfigFiles[path] = config = new ConfigFile(path, true);
            }
            // In this method synced only becomes the IsAdminOnly hint and advanced the IsAdvanced
            // hint on the description; the value returned does not depend on either.
            return config.Bind(section, key, value, new ConfigDescription(description, null,
                new ConfigurationManagerAttributes { IsAdminOnly = synced, IsAdvanced = advanced }));
        }

        /// <summary>
        /// Always binds as synced and not advanced, with an empty description. It returns the value
        /// in force right away: the saved one where the file holds a readable value, otherwise the
        /// value passed in.
        /// </summary>
        private static T Setting<T>(string section, string key, T value, string file)
        {
            return ConfigBind(section, key, value, "", true, false, file).Value;
        }

        /// <summary>
        /// Binds three settings named after the slot. For example, slot "Requirement 1" gives the
        /// keys "Requirement 1 Item", "Requirement 1 Amount" and "Requirement 1 Amount Per Level".
        /// recover is passed through without being bound.
        /// </summary>
        private static RequirementConfig Requirement(string section, string slot, string item, int amount, int amountPerLevel, bool recover, string file)
        {
            return new RequirementConfig
            {
                Item = Setting(section, slot + " Item", item, file),
                Amount = Setting(section, slot + " Amount", amount, file),
                AmountPerLevel = Setting(section, slot + " Amount Per Level", amountPerLevel, file),
                Recover = recover
            };
        }

        /// <summary>
        /// The config-driven values go into the ItemConfig, while teleportable and value are set on
        /// the new item's ItemDrop shared data after it is built.
        /// </summary>
        private static void AddItem(string name, string cloneFrom, int amount, string station, int minStationLevel,
            bool teleportable, int value, bool enabled, RequirementConfig[] requirements)
        {
            CustomItem item = new CustomItem(name, cloneFrom, new ItemConfig
            {
                Enabled = enabled,
                Amount = amount,
                CraftingStation = station,
                MinStationLevel = minStationLevel,
                Requirements = requirements
            });
            item.ItemDrop.m_itemData.m_shared.m_teleportable = teleportable;
            item.ItemDrop.m_itemData.m_shared.m_value = value;
            ItemManager.Instance.AddItem(item);
        }

        /// <summary>
        /// A crafting material whose recipe is kept in the main config file, in a section named after it.
        /// </summary>
        public class BasicItem
        {
            public void WithConfigs(string type, string material, string cloneFrom, int amount, string station, int minStationLevel,
                string prefix, bool teleportable, int value, bool enabled, params RequirementConfig[] requirements)
            {
                // The name is a plain concatenation and is also the config section: type "Coins",
                // material "Steel" and prefix "_VE" give CoinsSteel_VE.
                string name = type + material + prefix;
                // Every setting is bound before AddItem runs. Requirements are keyed by position
                // starting at 1, so the first one passed becomes "Requirement 1". Only Item,
                // Amount and AmountPerLevel become settings; each Recover keeps the value passed
                // in.
                AddItem(name, cloneFrom,
                    Setting(name, "Amount", amount, ""),
                    Setting(name, "Crafting Station", station, ""),
                    Setting(name, "Min Station Level", minStationLevel, ""),
                    Setting(name, "Teleportable", teleportable, ""),
                    Setting(name, "Value", value, ""),
                    Setting(name, "Enabled", enabled, ""),
                    requirements.Select((r, i) => Requirement(name, "Requirement " + (i + 1), r.Item, r.Amount, r.AmountPerLevel, r.Recover, "")).ToArray());
            }
        }

        /// <summary>
        /// A building piece with one requirement, kept in the main config file in a section named after it.
        /// </summary>
        public class BuildPiece
        {
            public void WithConfigs(string name, string basePiece, string category, string pieceTable, string description,
                string station, string item, int amount, int amountPerLevel, bool recover)
            {
                // Unlike BasicItem, the single requirement's Recover is itself a setting
                // ("Requirement 1 Recover"), while the description and base piece are not
                // configurable. For example, [Glass_Door] with Crafting Station = forge and
                // Requirement 1 Item = Wood gives Glass_Door at forge costing Wood 2.
                PieceManager.Instance.AddPiece(new CustomPiece(name, basePiece, new PieceConfig
                {
                    PieceTable = Setting(name, "Piece Table", pieceTable, ""),
                    Category = Setting(name, "Category", category, ""),
                    Description = description,
                    CraftingStation = Setting(name, "Crafting Station", station, ""),
                    Requirements = new[] { Requirement(name, "Requirement 1", item, amount, amountPerLevel, Setting(name, "Requirement 1 Recover", recover, ""), "") }
                }));
            }
        }

        /// <summary>
        /// A gear part made of up to four items; its settings go in the Parts file when asked for.
        /// </summary>
        public class GearPart
        {
            /// <summary>
            /// These hold the defaults before WithConfigs and the values read back after it;
            /// WithoutConfigs uses them as they stand.
            /// </summary>
            public string Station { get; set; }
            public int MinStationLevel { get; set; }
            public int Value { get; set; }
            public bool Teleportable { get; set; }
            public int Amount { get; set; }
            public string Slot1Item { get; set; }
            public int Slot1Amount { get; set; }
            public int Slot1AmountPerLevel { get; set; }
            public string Slot2Item { get; set; }
            public int Slot2Amount { get; set; }
            public int Slot2AmountPerLevel { get; set; }
            public string Slot3Item { get; set; }
            public int Slot3Amount { get; set; }
            public int Slot3AmountPerLevel { get; set; }
            public string Slot4Item { get; set; }
            public int Slot4Amount { get; set; }
            public int Slot4AmountPerLevel { get; set; }

            /// <summary>
            /// Registers the part + material + prefix item with the values set on this part.
            /// </summary>
            public void WithoutConfigs(string material, string part, string cloneFrom, string prefix, string numberSort, bool enabled)
            {
                // All four slot requirements are always passed, whatever their amounts, so slots
                // left at amount 0 still appear in the item's recipe.
                AddItem(part + material + prefix, cloneFrom, Amount, Station, MinStationLevel, Teleportable, Value, enabled, new[]
                {
                    new RequirementConfig { Item = Slot1Item, Amount = Slot1Amount, AmountPerLevel = Slot1AmountPerLevel },
                    new RequirementConfig { Item = Slot2Item, Amount = Slot2Amount, AmountPerLevel = Slot2AmountPerLevel },
                    new RequirementConfig { Item = Slot3Item, Amount = Slot3Amount, AmountPerLevel = Slot3AmountPerLevel },
                    new RequirementConfig { Item = Slot4Item, Amount = Slot4Amount, AmountPerLevel = Slot4AmountPerLevel }
                });
            }

            /// <summary>
            /// Binds this part's values in the Parts file, in its own section (numberSort_material.part),
            /// and registers it with the values read back.
            /// </summary>
            public void WithConfigs(string material, string part, string cloneFrom, string prefix, string numberSort, bool enabled)
            {
                // For example, numberSort "05", material "Flint" and part "Rod" give the section
                // 05_Flint.Rod.
                string section = numberSort + "_" + material + "." + part;
                // Each property is overwritten with the value read back, so after this call the
                // object holds the file's values rather than the defaults it was given.
                Station = Setting(section, "Crafting Station", Station, "Parts");
                MinStationLevel = Setting(section, "Min Station Level", MinStationLevel, "Parts");
                Amount = Setting(section, "Amount", Amount, "Parts");
                Teleportable = Setting(section, "Teleportable", Teleportable, "Parts");
                Value = Setting(section, "Value", Value, "Parts");
                Slot1Item = Setting(section, "Slot 1 Item", Slot1Item, "Parts");
                Slot1Amount = Setting(section, "Slot 1 Amount", Slot1Amount, "Parts");
                Slot1AmountPerLevel = Setting(section, "Slot 1 Amount Per Level", Slot1AmountPerLevel, "Parts");
                Slot2Item = Setting(section, "Slot 2 Item", Slot2Item, "Parts");
                Slot2Amount = Setting(section, "Slot 2 Amount", Slot2Amount, "Parts");
                Slot2AmountPerLevel = Setting(section, "Slot 2 Amount Per Level", Slot2AmountPerLevel, "Parts");
                Slot3Item = Setting(section, "Slot 3 Item", Slot3Item, "Parts");
                Slot3Amount = Setting(section, "Slot 3 Amount", Slot3Amount, "Parts");
                Slot3AmountPerLevel = Setting(section, "Slot 3 Amount Per Level", Slot3AmountPerLevel, "Parts");
                Slot4Item = Setting(section, "Slot 4 Item", Slot4Item, "Parts");
                Slot4Amount = Setting(section, "Slot 4 Amount", Slot4Amount, "Parts");
                Slot4AmountPerLevel = Setting(section, "Slot 4 Amount Per Level", Slot4AmountPerLevel, "Parts");
                // Registration goes through WithoutConfigs, so both paths build the item the same
                // way; only where the property values came from differs.
                WithoutConfigs(material, part, cloneFrom, prefix, numberSort, enabled);
            }
        }
    }
}
