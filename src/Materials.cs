/*
 * Registers a plugin that, once the game's vanilla prefabs are available, reads on/off switches
 * from configuration and creates crafting materials, a glass building set and generated gear parts
 * through the ValEx API helpers. Awake only hooks two handlers onto Jotunn's
 * OnVanillaPrefabsAvailable event. Content.Concept binds the top-level switches into static
 * properties, and Content.Features reads those properties to decide what to create, so Concept has
 * to run first. Both handlers detach themselves after running, so later raises of the event do not
 * repeat them. As items are made, Features appends readable summary lines to the static
 * MaterialsEnabled and GearPartsEnabled lists.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using Jotunn.Configs;
using Jotunn.Entities;
using Jotunn.Extensions;
using Jotunn.Managers;
using Jotunn.Utils;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static ValEx.API.New;

namespace ValEx
{
    /// <summary>
    /// The plugin loads only when the ValEx core and Jotunn are present. Jotunn's network check
    /// requires the mod on every client and the server and compares versions down to the minor
    /// part, so with PluginVersion 0.6.0 a peer on 0.6.x passes while one on 0.7.x is refused.
    /// </summary>
    [BepInPlugin(PluginGUID, PluginName, PluginVersion)]
    [BepInDependency("TorraVex.ValEx")]
    [BepInDependency(Jotunn.Main.ModGuid)]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.Minor)]
    public class Materials : BaseUnityPlugin
    {
        // BepInEx structure.
        public const string PluginGUID = "TorraVex.ValExMaterials";
        public const string PluginName = "ValheimExpanded: + Materials Module";
        /// <summary>
        /// Feeds the network compatibility check above, so raising the minor number makes peers on
        /// older builds incompatible.
        /// </summary>
        public const string PluginVersion = "0.6.0";

        /// <summary>
        /// Top-level switches assigned by Content.Concept. As auto-properties without initialisers
        /// they stay null until Concept runs, which is why Features depends on running after it.
        /// </summary>
        public static ConfigEntry<bool> EssencesEnabled { get; set; }
        public static ConfigEntry<bool> GlassEnabled { get; set; }
        public static ConfigEntry<bool> MetalsEnabled { get; set; }
        public static ConfigEntry<bool> ScalesEnabled { get; set; }
        public static ConfigEntry<bool> CoinsEnabled { get; set; }
        /// <summary>
        /// Master switch for the tinker station and every generated gear part. It is distinct from
        /// GearPartsEnabled below, which is a list of summary text.
        /// </summary>
        public static ConfigEntry<bool> GearPartsEnable { get; set; }
        public static List<string> WoodEnabled { get; set; }
        public static List<string> FineWoodEnabled { get; set; }
        public static List<string> CoreWoodEnabled { get; set; }
        public static List<string> StoneEnabled { get; set; }
        public static List<string> FlintEnabled { get; set; }
        public static List<string> BoneEnabled { get; set; }
        public static List<string> PrimalEnabled { get; set; }
        public static List<string> BronzeEnabled { get; set; }
        public static List<string> AbyssalEnabled { get; set; }
        public static List<string> IronEnabled { get; set; }
        public static List<string> AncientEnabled { get; set; }
        public static List<string> SilverEnabled { get; set; }
        public static List<string> FangEnabled { get; set; }
        public static List<string> BlackmetalEnabled { get; set; }
        public static List<string> NeedleEnabled { get; set; }
        public static List<string> TitaniumEnabled { get; set; }
        public static List<string> SteelEnabled { get; set; }
        public static List<string> FromyrEnabled { get; set; }
        public static List<string> FlamyrEnabled { get; set; }
        public static List<string> LeatherEnabled { get; set; }
        public static List<string> DeerHideEnabled { get; set; }
        public static List<string> TrollHideEnabled { get; set; }
        public static List<string> WolfPeltEnabled { get; set; }
        public static List<string> LinenEnabled { get; set; }
        /// <summary>
        /// Summary lines for gear parts: one entry per enabled material set, with each created
        /// part's name appended to it. It is initialised here so Features can call Add without a
        /// null check.
        /// </summary>
        public static List<string> GearPartsEnabled { get; set; } = new List<string>();
        /// <summary>
        /// Padded text lines describing the basic materials and glass set that were created.
        /// Nothing in this class reads them back to create items.
        /// </summary>
        public static List<string> MaterialsEnabled { get; set; } = new List<string>();
        /// <summary>
        /// Scratch slots that Features overwrites on every loop pass. After Features ends they hold
        /// whichever entries were bound last, not a global switch.
        /// </summary>
        public static ConfigEntry<bool> ContentEnabled { get; set; }
        public static ConfigEntry<bool> FeatureEnabled { get; set; }
        public static ConfigEntry<bool> FeatureWithConfigsEnabled { get; set; }

        /// <summary>
        /// Unity calls Awake once when the plugin loads. Concept is subscribed before Features, and
        /// a C# event invokes its handlers in subscription order, so the switches Features reads
        /// are already bound when it runs.
        /// </summary>
        private void Awake()
        {
            PrefabManager.OnVanillaPrefabsAvailable += Content.Concept;
            // Removing a handler while the event is being raised does not remove it from that
            // raise, because the invocation list is captured when the raise starts. So Concept
            // detaching itself does not stop Features from running in the same raise.
            PrefabManager.OnVanillaPrefabsAvailable += Content.Features;
        }

        /// <summary>
        /// Static holder for the two event handlers. It keeps no state of its own and writes only
        /// into Materials' static properties.
        /// </summary>
        public static class Content
        {
            /// <summary>
            /// Binds the five material switches and the gear-part master switch, and counts this
            /// module in Core.ModuleCount.
            /// </summary>
            public static void Concept()
            {
                // Incremented once, because the self-removal at the end keeps a second raise of
                // the event from counting again.
                Core.ModuleCount++;

                // ----------------------Materials---------------------------------------------
                EssencesEnabled = API.New.ConfigBind("00_Materials", "Essences", true, "Setting", true, false, "");
                GlassEnabled = API.New.ConfigBind("00_Materials", "Glass", true, "Setting", true, false, "");
                MetalsEnabled = API.New.ConfigBind("00_Materials", "Metals", true, "Setting", true, false, "");
                ScalesEnabled = API.New.ConfigBind("00_Materials", "Scales", true, "Setting", true, false, "");
                CoinsEnabled = API.New.ConfigBind("00_Materials", "Coins", true, "Setting", true, false, "");
                // The gear-part switch uses section "00_PreGen" and passes "Parts" as the last
                // argument, while the material switches pass an empty last argument. The per-set
                // and per-part entries bound in Features pass the same "Parts" argument.
                GearPartsEnable = API.New.ConfigBind("00_PreGen", "Enable GearParts", true, "", true, false, "Parts");
                // Detaches after the first run so later raises neither rebind the entries nor
                // recount the module.
                PrefabManager.OnVanillaPrefabsAvailable -= Concept;
            }
            /// <summary>
            /// Creates everything the switches allow, in a fixed order: essences, metals, scales
            /// and coins, then glass and its building set, then the tinker station and the two
            /// families of gear parts. Objects are created with new, configured by a chained call,
            /// and discarded. Recipes name other items by string, so later sections depend on names
            /// that earlier sections, or other switches, produce. The handler detaches itself only
            /// after its last step.
            /// </summary>
            public static void Features()
            {
                // Logged as a warning so it shows even when lower levels are filtered. With every
                // set switched on, the gear-part loops alone bind 19 × (1 + 2 × 11) = 437 entries
                // for armour parts and 5 × (1 + 2 × 4) = 45 for shield parts.
                Jotunn.Logger.LogWarning("[Preparing Materials From Configuration Files, please be patient...]");
                // -------------------------- Basic Materials ---------------------------------
                // ------ Essence -------
                if (EssencesEnabled.Value)
                {
                    // Each call passes two name parts followed by the "_VE" suffix. Names used in
                    // requirements, such as EssenceFromyr_VE here, follow the same pattern of
                    // first part, second part and suffix. The Flamyr essence is made from five
                    // Fromyr essences, so the two belong under one switch.
                    new BasicItem().WithConfigs("Essence", "Flamyr", "AncientSeed", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "TrophyGoblinKing", Amount = 5 },
                        new RequirementConfig { Item = "EssenceFromyr_VE", Amount = 5 });
                    // The Fromyr essence needs only a vanilla drop. That makes it the root of the
                    // essence chain that the metal, scale, coin and gear-part recipes below draw
                    // on.
                    new BasicItem().WithConfigs("Essence", "Fromyr", "AncientSeed", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "YagluthDrop", Amount = 5 });

                    // The spaces and tabs line the labels up as columns when the lines are shown.
                    // The item names in these lines are plain text and are not checked against
                    // what was created.
                    MaterialsEnabled.Add("Essences" + "                  - " + "EssenceFromyr_VE" + "\t" + "EssenceFlamyr_VE");
                }
                // ------ Metals -------
                if (MetalsEnabled.Value)
                {
                    // The metals form a chain: HeatedIron feeds Titanium, Titanium feeds Steel,
                    // and Steel with essences feeds Fromyr and Flamyr. Fromyr and Flamyr also need
                    // essence items, which this class creates only when the Essences switch is on.
                    new BasicItem().WithConfigs("", "HeatedIron", "Iron", 1, "forge", 3, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Iron", Amount = 2 },
                        new RequirementConfig { Item = "Coal", Amount = 4 });
                    // The first argument is empty, so the name is just the second part plus
                    // suffix: "" + "Titanium" + "_VE" matches the Titanium_VE that Steel and later
                    // recipes ask for.
                    new BasicItem().WithConfigs("", "Titanium", "Iron", 1, "forge", 4, "_VE", true, 0, true,
                        new RequirementConfig { Item = "HeatedIron_VE", Amount = 2 },
                        new RequirementConfig { Item = "IronScrap", Amount = 2 });
                    // The number after the station name rises 3, 4, 5 along HeatedIron, Titanium
                    // and Steel. Steel is the only metal that also takes Resin.
                    new BasicItem().WithConfigs("", "Steel", "Iron", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Titanium_VE", Amount = 1 },
                        new RequirementConfig { Item = "IronScrap", Amount = 2 },
                        new RequirementConfig { Item = "Resin", Amount = 2 });
                    // Fromyr and Flamyr move to piece_artisanstation and each consume four of
                    // their matching essence.
                    new BasicItem().WithConfigs("", "Fromyr", "Iron", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Steel_VE", Amount = 1 },
                        new RequirementConfig { Item = "Silver", Amount = 4 },
                        new RequirementConfig { Item = "FreezeGland", Amount = 2 },
                        new RequirementConfig { Item = "EssenceFromyr_VE", Amount = 4 });
                    // Flamyr also consumes one Fromyr_VE, so it sits at the top of the chain and
                    // needs every earlier metal plus both essences.
                    new BasicItem().WithConfigs("", "Flamyr", "Iron", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Steel_VE", Amount = 1 },
                        new RequirementConfig { Item = "Fromyr_VE", Amount = 1 },
                        new RequirementConfig { Item = "HeatedIron_VE", Amount = 2 },
                        new RequirementConfig { Item = "EssenceFlamyr_VE", Amount = 4 });

                    // Two lines are added for one section. The second line starts with padding so
                    // the names sit under the first line's columns.
                    MaterialsEnabled.Add("Metals" + "                    - " + "HeatedIron_VE" + "\t" + "Titanium_VE" + "\t\t" + "Steel_VE");
                    MaterialsEnabled.Add("                          - " + "Fromyr_VE" + "\t\t" + "Flamyr_VE");
                }
                // ------ Scales -------
                if (ScalesEnabled.Value)
                {
                    // Each scale combines two of a base material with one SerpentScale at forge
                    // level 5. The exceptions are Fromyr, which takes one essence and two
                    // SerpentScale, and Flamyr, which takes one essence and one SerpentScale.
                    new BasicItem().WithConfigs("Scale", "Bone", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "BoneFragments", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Bronze", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Bronze", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    // The Abyssal scale uses Chitin and the Ancient scale uses ElderBark. The
                    // second name part follows the material family, not the literal item consumed.
                    new BasicItem().WithConfigs("Scale", "Abyssal", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Chitin", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Iron", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Iron", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Ancient", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "ElderBark", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Silver", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Silver", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Blackmetal", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "BlackMetal", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    // Titanium and Steel scales use the metals from the Metals section. With that
                    // switch off, this class does not create Titanium_VE or Steel_VE.
                    new BasicItem().WithConfigs("Scale", "Titanium", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Titanium_VE", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    new BasicItem().WithConfigs("Scale", "Steel", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Steel_VE", Amount = 2 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });
                    // This is the only scale that takes two SerpentScale, paired with a single
                    // Fromyr essence.
                    new BasicItem().WithConfigs("Scale", "Fromyr", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "EssenceFromyr_VE", Amount = 1 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 2 });
                    new BasicItem().WithConfigs("Scale", "Flamyr", "SerpentScale", 1, "forge", 5, "_VE", true, 0, true,
                        new RequirementConfig { Item = "EssenceFlamyr_VE", Amount = 1 },
                        new RequirementConfig { Item = "SerpentScale", Amount = 1 });

                    // Four lines list eleven scale names in three columns. The three continuation
                    // lines start with padding so their names align under the first line's
                    // columns.
                    MaterialsEnabled.Add("Scales" + "                    - " + "ScaleBone_VE" + "\t" + "ScaleBronze_VE" + "\t\t" + "ScaleAbyssal_VE");
                    MaterialsEnabled.Add("                            " + "ScaleIron_VE" + "\t" + "ScaleAncient_VE" + "\t\t" + "ScaleSilver_VE");
                    MaterialsEnabled.Add("                            " + "ScaleTitanium_VE" + "\t" + "ScaleBlackMetal_VE" + "\t" + "ScaleSteel_VE");
                    MaterialsEnabled.Add("                            " + "ScaleFromyr_VE" + "\t" + "ScaleFlamyr_VE");
                }
                // ------ Coins -------
                if (CoinsEnabled.Value)
                {
                    // Each coin costs five of one base material. Bone coins are made at the
                    // workbench, metal coins at the forge, and essence coins at the artisan
                    // station.
                    new BasicItem().WithConfigs("Coins", "Bone", "Coins", 1, "piece_workbench", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "BoneFragments", Amount = 5 });
                    new BasicItem().WithConfigs("Coins", "Bronze", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Bronze", Amount = 5 });
                    new BasicItem().WithConfigs("Coins", "Iron", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Iron", Amount = 5 });
                    new BasicItem().WithConfigs("Coins", "Silver", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Silver", Amount = 5 });
                    new BasicItem().WithConfigs("Coins", "Blackmetal", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "BlackMetal", Amount = 5 });
                    // Titanium and Steel coins need the metals from the Metals switch.
                    new BasicItem().WithConfigs("Coins", "Titanium", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Titanium_VE", Amount = 5 });
                    new BasicItem().WithConfigs("Coins", "Steel", "Coins", 1, "forge", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Steel_VE", Amount = 5 });
                    // CoinsSteel_VE follows the naming pattern of the ("Coins", "Steel") call
                    // above. These two coins therefore depend on the steel coin and, through it,
                    // on the Steel metal, as well as on an essence.
                    new BasicItem().WithConfigs("Coins", "Fromyr", "Coins", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "CoinsSteel_VE", Amount = 5 },
                        new RequirementConfig { Item = "EssenceFromyr_VE", Amount = 1 });
                    new BasicItem().WithConfigs("Coins", "Flamyr", "Coins", 1, "piece_artisanstation", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "CoinsSteel_VE", Amount = 5 },
                        new RequirementConfig { Item = "EssenceFlamyr_VE", Amount = 1 });

                    // Three padded text lines listing nine coin names. They are display text only.
                    MaterialsEnabled.Add("Coins" + "                     - " + "BoneCoins_VE" + "\t" + "BronzeCoins_VE" + "\t\t" + "IronCoins_VE,");
                    MaterialsEnabled.Add("                            " + "SilverCoins_VE" + "\t" + "BlackMetalCoins_VE" + "\t" + "TitaniumCoins_VE,");
                    MaterialsEnabled.Add("                            " + "SteelCoins_VE" + "\t" + "FromyrCoins_VE" + "\t\t" + "FlamyrCoins_VE");
                }
                // ----------------------Building Materials---------------------------------------------
                // ------ Glass -------
                if (GlassEnabled.Value)
                {
                    // Glass is made in two steps: two Stone and two Resin make slag, then two slag
                    // make one glass. The building set below uses Glass_VE as its material.
                    new BasicItem().WithConfigs("Slag", "Glass", "Flint", 1, "piece_stonecutter", 3, "_VE", true, 0, true,
                        new RequirementConfig { Item = "Stone", Amount = 2 },
                        new RequirementConfig { Item = "Resin", Amount = 2 });
                    // The empty first part gives Glass_VE, the name the building pieces consume.
                    new BasicItem().WithConfigs("", "Glass", "Iron", 1, "piece_stonecutter", 1, "_VE", true, 0, true,
                        new RequirementConfig { Item = "SlagGlass_VE", Amount = 2 });
                    // Records the glass materials line. The building set adds its own line below.
                    MaterialsEnabled.Add("Glass" + "                     - " + "GlassSlag_VE" + "\t" + "Glass_VE");
                }
                // ------ Glass Building Set [Basic] v1.1 -------
                if (GlassEnabled.Value)
                {
                    // Paired by position with Original: entry i of Glass is the new piece made
                    // from vanilla piece i, so index 0 pairs Glass_Door with wood_door. Both
                    // arrays hold 43 entries. The loop bound comes from Original, so adding to one
                    // array without the other either skips a piece or reads past the end of Glass.
                    // This block is gated by the same switch as the glass material.
                    string[] Glass = new string[] { "Glass_Door", "Glass_Wall_Half", "Glass_Wall", "Glass_Roof_45", "Glass_Roof",
                    "Glass_Wall_Roof_45", "Glass_Wall_Roof", "Glass_Wall_1x1", "Glass_Wall_2x1", "Glass_Wall_4x2", "Glass_Floor",
                    "Glass_Floor_1x1", "Glass_Floor_2x2", "Glass_Gate", "Glass_Stair", "Glass_Step_Ladder", "Glass_Roof_Top_45",
                    "Glass_OCorner_45", "Glass_ICorner_45", "Glass_Wall_Roof_Top_45", "Glass_Roof_Top", "Glass_Roof_OCorner",
                    "Glass_Roof_ICorner", "Glass_Wall_Roof_Top", "Glass_Pole", "Glass_Pole2", "Glass_Beam1", "Glass_Beam",
                    "Glass_Beam26", "Glass_Beam45", "Glass_StrongPole", "Glass_StrongBeam", "Glass_Dragon", "Glass_StakeWall",
                    "Glass_SharpStakes", "Glass_Pillar", "Glass_Arch", "Glass_StrongGrate", "Glass_ThickStairs", "Glass_Bed",
                    "Glass_Portal", "Glass_GuardStone", "Glass_MayPole" };
                    string[] Original = new string[] { "wood_door", "wood_wall_half", "woodwall", "wood_roof_45", "wood_roof",
                    "wood_wall_roof_45", "wood_wall_roof", "stone_wall_1x1", "stone_wall_2x1", "stone_wall_4x2", "wood_floor",
                    "wood_floor_1x1", "stone_floor_2x2", "wood_gate", "wood_stair", "wood_stepladder", "wood_roof_top_45",
                    "wood_roof_ocorner_45", "wood_roof_icorner_45", "wood_wall_roof_top_45", "wood_roof_top", "wood_roof_ocorner",
                    "wood_roof_icorner", "wood_wall_roof_top", "wood_pole", "wood_pole2", "wood_beam_1", "wood_beam", "wood_beam_26",
                    "wood_beam_45", "woodiron_pole", "woodiron_beam", "wood_dragon1", "stake_wall", "piece_sharpstakes",
                    "stone_pillar", "stone_arch", "iron_grate", "stone_stair", "bed", "portal_wood", "guard_stone", "piece_maypole"};

                    // Every piece gets the same settings: the Hammer, the workbench, and Glass_VE
                    // with 2 passed after it.
                    for (int i3 = 0; i3 < Original.Length; i3++)
                    {
                        new BuildPiece().WithConfigs(Glass[i3], Original[i3], "Glass", "Hammer", "", "piece_workbench", "Glass_VE", 2, 0, true);
                    }
                    // One line for the whole set, added after the loop whatever the number of
                    // pieces.
                    MaterialsEnabled.Add("Building Sets" + "             - " + "Glass Building Set [Basic] v1.1");
                }
                // ----------------------Gears Parts---------------------------------------------
                if (GearPartsEnable.Value)
                {
                    // The station is created first because every gear part below names
                    // piece_tinkerstation as its station. Its arguments follow the glass pieces'
                    // layout: it is cloned from piece_workbench, with Wood and 10 where those pass
                    // Glass_VE and 2.
                    new BuildPiece().WithConfigs("piece_tinkerstation", "piece_workbench", "Wood", "Hammer", "A Tinkerer's Station",
                        "piece_workbench", "Wood", 10, 0, true);

                    // Shared by both gear-part families and appended to every summary entry.
                    string ModPrefix = "_VE";

                    //------------------------------ Parts for Armour ------------------------------

                    List<string> GearMaterials = new List<string> { "Wood", "FineWood", "CoreWood", "Stone", "Flint",
                        "Bone", "Primal", "Bronze", "Abyssal", "Iron", "Ancient", "Silver", "Fang", "Blackmetal",  "Needle", "Titanium", "Steel", "Fromyr", "Flamyr" };

                    // The if-chain on i2 assigns amounts by position, so reordering this list
                    // changes which amounts each part gets. The trailing comments in that chain
                    // name the part each index expects.
                    List<string> GearPartNames = new List<string> { "Nails", "Screws", "SmallPlate", "Plate", "LargePlate", "ShortRod",
                        "Rod", "LongRod", "ShortBlade", "Blade", "LongBlade" };

                    // This list is read with the part index i2, not the material index. It must
                    // keep the same length and order as GearPartNames (11 entries), or a part
                    // is cloned from the wrong item or the index goes out of range.
                    List<string> GearPartCloneFrom = new List<string> { "BronzeNails", "BronzeNails", "DeerHide", "WolfPelt", "TrollHide",
                        "Wood", "FineWood", "RoundLog", "Needle", "Needle", "Needle" };

                    // All Parts
                    for (int i1 = 0; i1 < GearMaterials.Count; i1++)
                    {
                        string NumberSort;
                        // Builds a two-digit prefix from the set's position so config sections
                        // sort in list order: i1 = 0 gives "01", i1 = 8 gives "09", i1 = 9 gives
                        // "10", and the last, i1 = 18, gives "19".
                        if (i1 + 1 < 10)
                        {
                            NumberSort = string.Format("0{0}", i1 + 1);
                        }
                        else
                        {
                            NumberSort = string.Format("{0}", i1 + 1);
                        }

                        // One switch per material set, with a first argument such as "01_Wood".
                        // Turning it off skips all eleven parts of that material, and their own
                        // entries are never bound.
                        Materials.ContentEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1], "Generate Part Set", true, "", true, false, "Parts");
                        if (Materials.ContentEnabled.Value)
                        {

                            // One entry is added per enabled set, even if every part in it is
                            // later switched off.
                            GearPartsEnabled.Add(GearMaterials[i1]);

                            // Each Part
                            for (int i2 = 0; i2 < GearPartNames.Count; i2++)
                            {
                                // Each part gets its own first argument, for example
                                // "14_Blackmetal.Plate" for index 13 and part 3. It holds a
                                // Generate Part entry passed true and a Generate Configs entry
                                // passed false in the same position.
                                Materials.FeatureEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1] + "." +
                                    GearPartNames[i2], "Generate Part", true, "", true, false, "Parts");

                                Materials.FeatureWithConfigsEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1] + "." +
                                    GearPartNames[i2], "Generate Configs", false, "", true, false, "Parts");


                                // The defaults below hold unless the chains change them: station
                                // piece_tinkerstation at level 1, one item made, teleportable,
                                // value 0. Slots 3 and 4 are never changed, so they keep Wood with
                                // amount 0, and no slot gets a per-level amount.
                                if (Materials.FeatureEnabled.Value)
                                {
                                    // ---------- default ---------
                                    string Station = "piece_tinkerstation";
                                    int MinStationLevel = 1;
                                    int Amount = 1;
                                    bool Teleportable = true;
                                    int Value = 0;

                                    string Slot1Item = "Wood";
                                    int Slot1Amount = 0;
                                    int Slot1AmountPerLevel = 0;

                                    string Slot2Item = "Wood";
                                    int Slot2Amount = 0;
                                    int Slot2AmountPerLevel = 0;

                                    string Slot3Item = "Wood";
                                    int Slot3Amount = 0;
                                    int Slot3AmountPerLevel = 0;

                                    string Slot4Item = "Wood";
                                    int Slot4Amount = 0;
                                    int Slot4AmountPerLevel = 0;

                                    // Assign which item we will be using for which part and material.
                                    if (i1 == 0)
                                    {
                                        // These checks tie recipe items to GearMaterials by
                                        // position, not by name. Index 6 (Primal) uses TrollHide
                                        // and BoneFragments, 12 (Fang) uses WolfFang and Silver,
                                        // and 14 (Needle) uses Needle and BlackMetal. Inserting
                                        // into or reordering GearMaterials shifts these pairings,
                                        // and an index with no branch keeps Wood in both slots.
                                        Slot1Item = "Wood";
                                        Slot2Item = "Resin";

                                    }
                                    if (i1 == 1)
                                    {
                                        Slot1Item = "FineWood";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 2)
                                    {
                                        Slot1Item = "RoundLog";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 3)
                                    {
                                        Slot1Item = "Stone";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 4)
                                    {
                                        // From Flint on, slot 2 mostly holds the material of an
                                        // earlier set rather than Resin, so each tier consumes the
                                        // one before it.
                                        Slot1Item = "Flint";
                                        Slot2Item = "Stone";
                                    }
                                    if (i1 == 5)
                                    {
                                        Slot1Item = "BoneFragments";
                                        Slot2Item = "Flint";
                                    }
                                    if (i1 == 6)
                                    {
                                        Slot1Item = "TrollHide";
                                        Slot2Item = "BoneFragments";
                                    }
                                    if (i1 == 7)
                                    {
                                        // The metal sets Bronze, Iron, Silver, Blackmetal,
                                        // Titanium and Steel (indices 7, 9, 11, 13, 15 and 16)
                                        // clear Teleportable. Every other set, including Fromyr
                                        // and Flamyr, keeps the default true.
                                        Teleportable = false;
                                        Slot1Item = "Bronze";
                                        Slot2Item = "Flint";
                                    }
                                    if (i1 == 8)
                                    {
                                        Slot1Item = "Chitin";
                                        Slot2Item = "BoneFragments";
                                    }
                                    if (i1 == 9)
                                    {
                                        Teleportable = false;
                                        Slot1Item = "Iron";
                                        Slot2Item = "Bronze";
                                    }
                                    if (i1 == 10)
                                    {
                                        Slot1Item = "ElderBark";
                                        Slot2Item = "Iron";
                                    }
                                    if (i1 == 11)
                                    {
                                        Teleportable = false;
                                        Slot1Item = "Silver";
                                        Slot2Item = "Iron";
                                    }
                                    if (i1 == 12)
                                    {
                                        Slot1Item = "WolfFang";
                                        Slot2Item = "Silver";
                                    }
                                    if (i1 == 13)
                                    {
                                        Teleportable = false;
                                        Slot1Item = "BlackMetal";
                                        Slot2Item = "Silver";
                                    }
                                    if (i1 == 14)
                                    {
                                        Slot1Item = "Needle";
                                        Slot2Item = "BlackMetal";
                                    }
                                    if (i1 == 15)
                                    {
                                        Teleportable = false;
                                        // Titanium_VE and Steel_VE come from the Metals switch.
                                        // With it off, these recipes name items this class did not
                                        // create.
                                        Slot1Item = "Titanium_VE";
                                        Slot2Item = "BlackMetal";
                                    }
                                    if (i1 == 16)
                                    {
                                        Teleportable = false;
                                        Slot1Item = "Steel_VE";
                                        Slot2Item = "Titanium_VE";
                                    }
                                    if (i1 == 17)
                                    {
                                        // The last two sets consume essences from the Essences
                                        // switch and a metal from the Metals switch.
                                        Slot1Item = "EssenceFromyr_VE";
                                        Slot2Item = "Steel_VE";
                                    }
                                    if (i1 == 18)
                                    {
                                        Slot1Item = "EssenceFlamyr_VE";
                                        Slot2Item = "Fromyr_VE";
                                    }

                                    // Assign item amounts for each part.
                                    if (i2 == 0)
                                    {
                                        // Amounts depend on part position: Nails make 10, Screws
                                        // 5, SmallPlate 4 and Plate 2, and from LargePlate on the
                                        // default of 1 stays. For example, Bronze Nails (i1 = 7,
                                        // i2 = 0) cost 1 Bronze and 1 Flint, yield 10 and cannot
                                        // be teleported.
                                        Slot1Amount = 1; //Nails
                                        Slot2Amount = 1;
                                        Amount = 10;
                                    }
                                    if (i2 == 1)
                                    {
                                        Slot1Amount = 1;//Screws
                                        Slot2Amount = 1;
                                        Amount = 5;
                                    }
                                    if (i2 == 2)
                                    {
                                        Slot1Amount = 2;//SmallPlate
                                        Slot2Amount = 1;
                                        Amount = 4;
                                    }
                                    if (i2 == 3)
                                    {
                                        Slot1Amount = 3;//Plate
                                        Slot2Amount = 2;
                                        Amount = 2;
                                    }
                                    if (i2 == 4)
                                    {
                                        // LargePlate costs the same as Plate (3 and 2) but leaves
                                        // Amount at 1, so it yields half as many.
                                        Slot1Amount = 3;//LargePlate
                                        Slot2Amount = 2;
                                    }
                                    if (i2 == 5)
                                    {
                                        Slot1Amount = 1; //ShortRod
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 6)
                                    {
                                        Slot1Amount = 2;//Rod
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 7)
                                    {
                                        // LongRod differs from Rod only by the second slot, 2
                                        // instead of 1.
                                        Slot1Amount = 2;//LongRod
                                        Slot2Amount = 2;
                                    }
                                    if (i2 == 8)
                                    {
                                        Slot1Amount = 2;//ShortBlade
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 9)
                                    {
                                        Slot1Amount = 3;//Blade
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 10)
                                    {
                                        // LongBlade costs 3 and 2, the same as Plate and
                                        // LargePlate, and yields one.
                                        Slot1Amount = 3;//LongBlade
                                        Slot2Amount = 2;
                                    }


                                    // Setup the info.
                                    API.New.GearPart GearPart = new API.New.GearPart();

                                    // Copies every local into the GearPart object field by field,
                                    // before the creation call below.
                                    GearPart.Station = Station;
                                    GearPart.MinStationLevel = MinStationLevel;
                                    GearPart.Value = Value;
                                    GearPart.Teleportable = Teleportable;
                                    GearPart.Amount = Amount;

                                    GearPart.Slot1Item = Slot1Item;
                                    GearPart.Slot1Amount = Slot1Amount;
                                    GearPart.Slot1AmountPerLevel = Slot1AmountPerLevel;

                                    GearPart.Slot2Item = Slot2Item;
                                    GearPart.Slot2Amount = Slot2Amount;
                                    GearPart.Slot2AmountPerLevel = Slot2AmountPerLevel;

                                    GearPart.Slot3Item = Slot3Item;
                                    GearPart.Slot3Amount = Slot3Amount;
                                    GearPart.Slot3AmountPerLevel = Slot3AmountPerLevel;

                                    GearPart.Slot4Item = Slot4Item;
                                    GearPart.Slot4Amount = Slot4Amount;
                                    GearPart.Slot4AmountPerLevel = Slot4AmountPerLevel;

                                    // Both calls get the same arguments, and only the per-part
                                    // Generate Configs switch picks which one runs. The clone
                                    // source is read from GearPartCloneFrom by part index, so
                                    // every Plate uses WolfPelt whatever its material.
                                    if (Materials.FeatureWithConfigsEnabled.Value)
                                    {
                                        GearPart.WithConfigs(GearMaterials[i1], GearPartNames[i2], GearPartCloneFrom[i2], ModPrefix, NumberSort, true);
                                    }
                                    else
                                    {
                                        GearPart.WithoutConfigs(GearMaterials[i1], GearPartNames[i2], GearPartCloneFrom[i2], ModPrefix, NumberSort, true);
                                    }

                                    // Appends to the summary entry added for this set before the
                                    // part loop, because Insert at the string's Length is an
                                    // append. With Wood Nails and Screws on, the entry reads "Wood
                                    // - NailsWood_VE - ScrewsWood_VE", built as part, material and
                                    // suffix.
                                    GearPartsEnabled[GearPartsEnabled.Count - 1] = GearPartsEnabled[GearPartsEnabled.Count - 1].Insert(GearPartsEnabled[GearPartsEnabled.Count - 1].Length, " - " + 
                                        GearPartNames[i2] + GearMaterials[i1] + ModPrefix);

                                }
                            }
                        }
                    }




                    //------------------------------ Parts for Shields ------------------------------

                    GearMaterials = new List<string> { "Leather", "DeerHide", "TrollHide", "WolfPelt", "Linen" };

                    // Shield parts reuse the armour loop's structure with four part names.
                    // GearPartCloneFrom below is read with the same index i2, so the two lists
                    // have to keep equal length and matching order.
                    GearPartNames = new List<string> { "Binding", "Grip", "Strap", "Square" };

                    GearPartCloneFrom = new List<string> { "BoneFragments", "LinenThread", "DeerHide", "TrollHide"  };

                    // All Parts


                    for (int i1 = 0; i1 < GearMaterials.Count; i1++)
                    {
                        // Starts at 20 so shield sections follow the armour sets' "01" to "19":
                        // Leather gets "20" and Linen "24". Every value is already two digits, so
                        // no padding step is needed.
                        var NumberSort = string.Format("{0}", i1 + 20);

                        // Same per-set switch as the armour loop. Turning it off skips that
                        // material's four parts and their entries.
                        Materials.ContentEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1], "Generate Part Set", true, "", true, false, "Parts");
                        if (Materials.ContentEnabled.Value)
                        {

                            // Adds the set's summary entry before any part, so the append at the
                            // end of each part always targets this set.
                            GearPartsEnabled.Add(GearMaterials[i1]);

                            // Each Part
                            for (int i2 = 0; i2 < GearPartNames.Count; i2++)
                            {
                                Materials.FeatureEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1] + "." +
                                    GearPartNames[i2], "Generate Part", true, "", true, false, "Parts");

                                // Same paired part entries as the armour loop, with sections such
                                // as "21_DeerHide.Grip".
                                Materials.FeatureWithConfigsEnabled = API.New.ConfigBind(NumberSort + "_" + GearMaterials[i1] + "." +
                                    GearPartNames[i2], "Generate Configs", false, "", true, false, "Parts");


                                if (Materials.FeatureEnabled.Value)
                                {
                                    // ---------- default ---------
                                    string Station = "piece_tinkerstation";
                                    // Neither chain below changes Amount, Teleportable, Value or
                                    // the station, so every shield part yields one item, can be
                                    // teleported and uses the tinker station at level 1.
                                    int MinStationLevel = 1;
                                    int Amount = 1;
                                    bool Teleportable = true;
                                    int Value = 0;

                                    string Slot1Item = "Wood";
                                    int Slot1Amount = 0;
                                    int Slot1AmountPerLevel = 0;

                                    string Slot2Item = "Wood";
                                    int Slot2Amount = 0;
                                    int Slot2AmountPerLevel = 0;

                                    string Slot3Item = "Wood";
                                    int Slot3Amount = 0;
                                    int Slot3AmountPerLevel = 0;

                                    string Slot4Item = "Wood";
                                    int Slot4Amount = 0;
                                    int Slot4AmountPerLevel = 0;

                                    if (i1 == 0)
                                    {
                                        // Every shield set uses Resin in slot 2. Only the first
                                        // item differs, again chosen by position in GearMaterials.
                                        Slot1Item = "LeatherScraps";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 1)
                                    {
                                        Slot1Item = "DeerHide";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 2)
                                    {
                                        Slot1Item = "TrollHide";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 3)
                                    {
                                        Slot1Item = "WolfPelt";
                                        Slot2Item = "Resin";
                                    }
                                    if (i1 == 4)
                                    {
                                        Slot1Item = "LinenThread";
                                        Slot2Item = "Resin";
                                    }

                                    // Assign item amounts for each part.
                                    if (i2 == 0)
                                    {
                                        // Binding takes 3 and 2 and Square takes 4 and 3, the most
                                        // of any shield part. For example, DeerHide Strap (i1 = 1,
                                        // i2 = 2) costs 1 DeerHide and 1 Resin, yields 1, and
                                        // clones DeerHide from GearPartCloneFrom[2].
                                        Slot1Amount = 3; //Binding
                                        Slot2Amount = 2;
                                    }
                                    if (i2 == 1)
                                    {
                                        Slot1Amount = 2;//Grip
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 2)
                                    {
                                        Slot1Amount = 1;//Strap
                                        Slot2Amount = 1;
                                    }
                                    if (i2 == 3)
                                    {
                                        Slot1Amount = 4;//Square
                                        Slot2Amount = 3;
                                    }
                                    // Setup the info.
                                    API.New.GearPart GearPart = new API.New.GearPart();

                                    // Copies the locals into the object exactly as in the armour
                                    // loop, before the creation call.
                                    GearPart.Station = Station;
                                    GearPart.MinStationLevel = MinStationLevel;
                                    GearPart.Value = Value;
                                    GearPart.Teleportable = Teleportable;
                                    GearPart.Amount = Amount;

                                    GearPart.Slot1Item = Slot1Item;
                                    GearPart.Slot1Amount = Slot1Amount;
                                    GearPart.Slot1AmountPerLevel = Slot1AmountPerLevel;

                                    GearPart.Slot2Item = Slot2Item;
                                    GearPart.Slot2Amount = Slot2Amount;
                                    GearPart.Slot2AmountPerLevel = Slot2AmountPerLevel;

                                    GearPart.Slot3Item = Slot3Item;
                                    GearPart.Slot3Amount = Slot3Amount;
                                    GearPart.Slot3AmountPerLevel = Slot3AmountPerLevel;

                                    GearPart.Slot4Item = Slot4Item;
                                    GearPart.Slot4Amount = Slot4Amount;
                                    GearPart.Slot4AmountPerLevel = Slot4AmountPerLevel;

                                    // The same choice as for armour parts: the per-part Generate
                                    // Configs switch decides between the two calls with identical
                                    // arguments.
                                    if (Materials.FeatureWithConfigsEnabled.Value)
                                    {
                                        GearPart.WithConfigs(GearMaterials[i1], GearPartNames[i2], GearPartCloneFrom[i2], ModPrefix, NumberSort, true);
                                    }
                                    else
                                    {
                                        GearPart.WithoutConfigs(GearMaterials[i1], GearPartNames[i2], GearPartCloneFrom[i2], ModPrefix, NumberSort, true);
                                    }

                                    // Appends this part to the shield set's summary entry, for
                                    // example "Linen - BindingLinen_VE".
                                    GearPartsEnabled[GearPartsEnabled.Count - 1] = GearPartsEnabled[GearPartsEnabled.Count - 1].Insert(GearPartsEnabled[GearPartsEnabled.Count - 1].Length, " - " +
                                        GearPartNames[i2] + GearMaterials[i1] + ModPrefix);



                                }
                            }
                        }
                    }
                }
                // ---------------------------------------------------------------------
                PrefabManager.OnVanillaPrefabsAvailable -= Features;
            }
        }
    }
}
