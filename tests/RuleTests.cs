/*
 * Checks single rules of the fan, idol, result and explosive fan controllers in small set-ups.
 * Game.ClearArena and Game.PlaceBeside position objects in the arena, and Prefabs.Start makes
 * fresh copies of a prefab. Several checks are statistical: they make 60 copies or try 10 seeds,
 * so that random choices show their whole range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Copies of a prefab made in the quiet title scene, each started by one frame.
/// </summary>
static class Prefabs
{
    public static GameObject[] Start(string prefab, int count)
    {
        Game.Load("Title");
        var copies = new GameObject[count];
        for (int i = 0; i < count; i++)
            copies[i] = UnityEngine.Object.Instantiate(Resources.Load(prefab) as GameObject, new Vector3(0, 0, -5), Quaternion.identity);
        Game.Play("1");
        return copies;
    }
}

public class FanControllerRules
{
    /// <summary>
    /// Maps each fanType value, spelled as the code spells it, to the prefix its sprite name must
    /// start with.
    /// </summary>
    static readonly Dictionary<string, string> skins = new Dictionary<string, string>
    {
        { "Normal", "Normal-Character-" }, { "Tsun", "Tsundere-Character-" }, { "Agressive", "Agressive-Character-" },
    };

    /// <summary>
    /// Clears the arena, sends Idol2 to a far corner and makes one fan of this type.
    /// </summary>
    static GameObject FanOfType(string fanType)
    {
        GameObject fan = Game.ClearArena()[0];
        // Idol2 is moved to (15, 1, 10) so that only Idol1 is near the fan during a test.
        GameObject.Find("Idol2").transform.position = new Vector3(15, 1, 10);
        fan.GetComponent<FanController>().fanType = fanType;
        return fan;
    }

    /// <summary>
    /// Holds an aggressive fan 4 to the right of Idol1 until its temper is spent and it charges.
    /// </summary>
    static GameObject ChargerBesideIdol1()
    {
        GameObject charger = FanOfType("Agressive");
        for (int frame = 0; frame < 400 && Game.State(charger) != 6; frame++)
        {
            // The fan is placed again every frame so that its distance from Idol1 stays at 4 while
            // its temper runs out. After 400 frames the fan is returned even if it has not reached
            // state 6.
            Game.PlaceBeside(charger, "Idol1", 4);
            Game.Play("1");
        }
        return charger;
    }

    [Fact]
    public void StartDrawsEveryFanType()
    {
        GameObject[] fans = Prefabs.Start("Fan", 60);
        // Sixty draws must cover 3 distinct types, the same three keys that skins holds.
        Assert.Equal(3, fans.Select(fan => fan.GetComponent<FanController>().fanType).Distinct().Count());
    }

    [Fact]
    public void AggressiveFansWearTheirSkinAndCharge()
    {
        foreach (GameObject fan in Prefabs.Start("Fan", 60))
            Assert.StartsWith(skins[fan.GetComponent<FanController>().fanType], fan.GetComponent<SpriteRenderer>().sprite.name);

        GameObject charger = ChargerBesideIdol1();
        Assert.Equal(6, Game.State(charger));
    }

    [Fact]
    public void ChargeHeadsForTheIdolAndFlightAwayFromIt()
    {
        GameObject charger = ChargerBesideIdol1();
        Game.Play("5");
        // The charger starts 4 to the right of Idol1 and must be left of -2 after 5 frames. A z
        // within 0.01 of zero means it moved straight along x.
        Assert.True(charger.transform.position.x < -2);
        Assert.InRange(charger.transform.position.z, -0.01f, 0.01f);

        GameObject runner = FanOfType("Tsun");
        Game.PlaceBeside(runner, "Idol1", -3);
        Game.Play("10");
        // The runner starts 3 to the left and is past -9 after 10 frames, so it runs away from
        // Idol1 along the same line.
        Assert.True(runner.transform.position.x < -9);
        Assert.InRange(runner.transform.position.z, -0.01f, 0.01f);
    }

    [Fact]
    public void FlightLastsWhileAnyIdolIsWithin10()
    {
        GameObject runner = FanOfType("Tsun");
        Game.PlaceBeside(runner, "Idol1", -3);
        Game.Play("1");
        for (int frame = 0; frame < 30; frame++)
        {
            Game.Play("1");
            Assert.Equal(5, Game.State(runner));
        }
        // After 30 more frames the fan must have left state 5.
        Game.Play("30");
        Assert.NotEqual(5, Game.State(runner));
    }
}

public class IdolControllerRules
{
    [Fact]
    public void LoseFansReleasesAQuarterPickedFromTheWholeList()
    {
        bool lastReleased = false;
        for (int seed = 1; seed <= 10; seed++)
        {
            // Each seed gives Idol2 12 followers, and one dash must leave 9, which means 3 are
            // released.
            List<Transform> followers = Game.GiveIdol2Followers(12, seed);
            Game.Play("1 P1_fire1");
            Game.Play("5");
            Assert.Equal(9, GameObject.Find("Idol2").GetComponent<IdolController>().fanFollowers.Count);
            // Across the 10 seeds, at least one run must release the last entry in the list, so
            // the picks are not taken only from the front.
            lastReleased |= followers[11].GetComponent<FanController>().fanFollowing == null;
        }
        Assert.True(lastReleased);
    }

    [Fact]
    public void DashGoesTheWayTheStickPoints()
    {
        Game.ClearArena();
        GameObject idol = GameObject.Find("Idol1");
        Game.Play("10 P1_vertical=-1");
        Game.Play("1 P1_fire1");
        Game.Play("30");
        // After 10 frames of the stick held down, x is still exactly -5 and z has gone below -10,
        // so the dash has no sideways part.
        Assert.Equal(-5, idol.transform.position.x);
        Assert.True(idol.transform.position.z < -10);
    }
}

public class ResultRules
{
    [Fact]
    public void SquadsHaveAsManyFansAsThePlayerWon()
    {
        StaticPref.totalP1Followers = 3;
        StaticPref.totalP2Followers = 0;
        Game.Load("ResultScreen");
        // The count is checked straight after Load, with no frame played, so the squad is built
        // while the scene loads.
        Assert.Equal(3, Game.All("FanResult(Clone)").Length);
    }
}

public class ExplosiveFanControllerRules
{
    [Fact]
    public void SkinsComeFromAllTwelve()
    {
        GameObject[] fans = Prefabs.Start("FanExplosive", 60);
        // Sixty copies must show 12 distinct sprite names.
        Assert.Equal(12, fans.Select(fan => fan.GetComponent<SpriteRenderer>().sprite.name).Distinct().Count());
    }

    [Fact]
    public void LaunchedFanGoesOnceBelow200()
    {
        GameObject fan = Prefabs.Start("FanExplosive", 1)[0];
        Game.Play("5");
        Assert.NotNull(fan.GetComponent<ExplosiveFanController>());
        Game.Play("400");
        // After 405 frames the fan has fallen below -200 and is no longer in Engine.objects.
        Assert.True(fan.transform.position.y < -200);
        Assert.DoesNotContain(fan, Engine.objects);
    }
}
