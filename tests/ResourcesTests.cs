/*
 * The test lists each path with the type it must load as, then calls Resources.Load on every one.
 * Null results and exceptions go into one list, so a single assertion reports every failure
 * together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Every resource the code loads by path or a prefab field names must resolve.
public class ResourcesTests
{
    private static IEnumerable<string> Series(string pPrefix, int pCount, int pFrom = 0)
    {
        // Series("X", 3, 1) yields X1, X2, X3.
        return Enumerable.Range(pFrom, pCount).Select(i => pPrefix + i);
    }

    [Fact]
    public void EveryNamedResourceLoads()
    {
        Engine.Reset();
        // 18 named screens plus StageRules_0 to StageRules_4 make 23.
        var screens = new[] { "Loading", "Main", "Prologue", "SelSeason", "SelStage", "SelMode", "StagePlay", "StagePause",
            "StageInvest", "StageEnd", "StageChallenge", "StageAddItem", "StageAddMonster", "WaterRules", "HarvestRules",
            "Completed", "Store", "Title" }.Concat(Series("StageRules_", 5));
        // Each of the 23 screens is looked up under all three UI folders, 69 paths in all.
        var prefabs = new[] { "IOS", "Android", "IOS_phone" }.SelectMany(v => screens.Select(s => "GameUI/" + v + "/" + s))
            .Concat(new[] { "Obj/Bar/CropLifeBar", "Obj/Fort/Fort", "Obj/Fort/Smoke", "Obj/Fort/Star", "Obj/Fort/Bomb",
                "Obj/Fort/Rock", "Obj/Line/LinePart", "Obj/Score/AddScore", "Obj/Shield/Shield", "Obj/Line/Line", "Obj/Walls/Walls",
                "Obj/Skill/Skill", "Harvest/HarvestCrop", "Harvest/Bucket", "Challenge/Title",
                "Challenge/WaterCrop", "Challenge/WaterTube", "Challenge/WaterSpray", "Challenge/WaterFall" }.Select(p => "Scenes/" + p))
            .Concat(Series("Scenes/Obj/Fort/Lv", 6, 1)).Concat(Series("Scenes/Obj/Rock/Rock", 5, 1))
            .Concat(new[] { "Obj/Monster/Monster_", "Obj/Boss/Boss_", "Bg/Scene_" }.SelectMany(p => Series("Scenes/" + p, 4)))
            .Concat(Series("Scenes/Obj/FlyMonster/FlyMonster_", 5)).Concat(Series("Scenes/Obj/Crop/Crop_", 6))
            .Concat(Series("Scenes/Challenge/WaterBtn_", 6)).Concat(Series("Scenes/Harvest/Hero_", 3));
        // Prefabs load as GameObject under "1.Prefabs/"; the music list comes from GameData's two
        // name arrays plus one extra clip.
        var all = prefabs.Select(p => ("1.Prefabs/" + p, typeof(GameObject)))
            .Concat(new[] { "0043", "0049", "0795", "0964", "6035", "6036", "6037", "6038", "6039", "6040", "6041", "6042",
                "6043", "6044", "6046", "6048", "6050", "6051", "6054", "6055", "6056" }.Select(s => ("3.Sounds/" + s, typeof(AudioClip))))
            .Concat(GameData.MusicUINameAy.Concat(GameData.StageMusicNameAy).Append("6026").Select(s => ("2.Music/" + s, typeof(AudioClip))))
            .Concat(new[] { "Line", "Boss", "UFO" }.Select(s => ("6.Material/" + s, typeof(Material))))
            .Concat(new[] { "Rock", "Line", "Line2" }.Select(s => ("5.PhyMaterial/" + s, typeof(PhysicMaterial))));

        var missing = new List<string>();
        foreach (var (path, type) in all)
        {
            try
            {
                // A null result means the path or type did not resolve.
                if (Resources.Load(path, type) == null)
                    missing.Add(path);
            }
            catch (Exception e)
            {
                // An exception is recorded with its message and the loop goes on, so one broken
                // asset doesn't hide later ones.
                missing.Add(path + " (" + e.Message + ")");
            }
        }
        Assert.True(missing.Count == 0, "Missing or broken: " + string.Join(", ", missing));
    }
}
