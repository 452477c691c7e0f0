/*
 * Drives whole scenes frame by frame and checks what players would see. Each test loads a scene
 * with Game.Load, then advances it with Game.Play, where the first token is the number of frames
 * to run and any later tokens name inputs held during them. Results are read back from
 * GameObject.Find, sprite names, Game.State, the StaticPref totals and Engine.sceneName. Several
 * tests set StaticPref fields before loading, because the scenes read those values.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, through the example's scenes and the stand-in's frame loop.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Returns the sprite name shown by the named object, so a test can check highlights and skins
    /// by their names.
    /// </summary>
    static string Sprite(string name)
    {
        return GameObject.Find(name).GetComponent<SpriteRenderer>().sprite.name;
    }

    [Fact]
    public void TitleTakesBothChoicesAndStartsTheRoundAfterTheFade()
    {
        Game.Load("Title");
        // Both sticks are held for five frames and then released for one, so each selection has
        // settled before the sprites are read.
        Game.Play("5 P1_horizontal=-1 P2_horizontal=1");
        Game.Play("1");
        Assert.Equal("SelectionIdol_5 plain", Sprite("SelectionIdol_0"));
        Assert.Equal("SelectionIdol_2 highlighted", Sprite("SelectionIdol_1"));
        Assert.Equal("SelectionIdol_7 plain", Sprite("SelectionIdol_2"));
        Assert.Equal("SelectionIdol_4 highlighted", Sprite("SelectionIdol_3"));
        Assert.Equal(6, GameObject.Find("P1Sign").transform.position.x);

        // Both fire buttons are pressed in the same frame, and the choices must be recorded at
        // that point, well before any scene change.
        Game.Play("1 P1_fire1 P2_fire2");
        Assert.Equal(3, StaticPref.player1Choice);
        Assert.Equal(1, StaticPref.player2Choice);
        // After 91 frames the scene is still Title, and after 101 it is Main, so the fade sets the
        // switch somewhere between those two frame counts.
        Game.Play("90");
        Assert.Equal("Title", Engine.sceneName);
        Game.Play("10");
        Assert.Equal("Main", Engine.sceneName);
        Game.Play("5");
        // Game.loaded lists each scene load in order, so five extra frames that still show only
        // two entries mean Main was loaded a single time.
        Assert.Equal(new[] { "Title", "Main" }, Game.loaded);
    }

    [Fact]
    public void RoundClockCountsDownInWholeSecondsThenShowsTheResult()
    {
        Game.Load("Main");
        // Cumulative frame counts at the checks are 1, 75, 5875 and 5975, and the text drops one
        // whole number at a time rather than showing fractions.
        Game.Play("1");
        Assert.Equal("119", GameObject.Find("TimerText").GetComponent<UnityEngine.UI.Text>().text);
        Game.Play("74");
        Assert.Equal("118", GameObject.Find("ShadowText").GetComponent<UnityEngine.UI.Text>().text);
        Game.Play("5800");
        Assert.Equal("2", GameObject.Find("TimerText").GetComponent<UnityEngine.UI.Text>().text);
        Game.Play("100");
        Assert.Equal("ResultScreen", Engine.sceneName);
        Assert.Equal(new[] { "Main", "ResultScreen" }, Game.loaded);
    }

    [Fact]
    public void FansSpawnInGroupsInsideTheArenaAndAgainWhenAllFollow()
    {
        Game.Load("Main");
        Game.Play("1");
        GameObject[] fans = Game.All("Fan(Clone)");
        // A group is between 3 and 7 fans, and each fan must lie within 18.95 on x and 15.02 on z
        // of the centre.
        Assert.InRange(fans.Length, 3, 7);
        foreach (GameObject fan in fans)
        {
            Assert.InRange(fan.transform.position.x, -18.95f, 18.95f);
            Assert.InRange(fan.transform.position.z, -15.02f, 15.02f);
        }

        Transform idol = GameObject.Find("Idol1").transform;
        // Every fan except the first is set to follow, so the count must not grow until the last
        // one also follows.
        for (int i = 1; i < fans.Length; i++) fans[i].GetComponent<FanController>().fanFollowing = idol;
        Game.Play("1");
        Assert.Equal(fans.Length, Game.All("Fan(Clone)").Length);
        fans[0].GetComponent<FanController>().fanFollowing = idol;
        Game.Play("1");
        Assert.InRange(Game.All("Fan(Clone)").Length, fans.Length + 3, fans.Length + 7);
    }

    [Fact]
    public void IdolWalksWithItsPlayerAndWinsTheFanItDashesInto()
    {
        StaticPref.player1Choice = 2;
        // The choice is set before the arena is built, so Idol1 already wears the chosen skin when
        // the arena appears.
        GameObject[] fans = Game.ClearArena();
        GameObject idol = GameObject.Find("Idol1");
        Assert.Equal("Idol-Character-3", Sprite("Idol1"));

        // Moving left keeps flipX false and moving right sets it, so the sprite's facing follows
        // the stick.
        Game.Play("10 P1_horizontal=-1");
        Assert.True(idol.transform.position.x < -5);
        Assert.False(idol.GetComponent<SpriteRenderer>().flipX);
        Game.Play("10 P1_horizontal=1");
        Assert.True(idol.GetComponent<SpriteRenderer>().flipX);

        // The fan is placed 2 units from Idol1. The fire press starts state 3, and five frames
        // later the fan is following Idol1 and the P1 total has reached 1.
        FanController fan = Game.PlaceBeside(fans[0], "Idol1", 2);
        Game.Play("1 P1_fire1");
        Game.Play("1");
        Assert.Equal(3, Game.State(idol));
        Game.Play("5");
        Assert.Equal(idol.transform, fan.fanFollowing);
        Assert.Equal(1, StaticPref.totalP1Followers);
    }

    [Fact]
    public void FanFollowsTheIdolThatKnockedItBackUntilThrownBackToWandering()
    {
        GameObject[] fans = Game.ClearArena();
        FanController first = Game.PlaceBeside(fans[0], "Idol1", 2);
        FanController second = Game.PlaceBeside(fans[1], "Idol2", 2);
        Game.Play("1 P1_fire1 P2_fire2");
        Game.Play("10");
        // Ten frames after the hit, the fan placed beside Idol1 is above 0.5, so the knock lifts
        // it off the ground.
        Assert.True(fans[0].transform.position.y > 0.5f);
        Game.Play("50");
        Assert.Equal(2, Game.State(fans[0]));
        Assert.Equal(3, Game.State(fans[1]));
        Assert.Equal(GameObject.Find("Idol2").transform, second.fanFollowing);

        // returnToNormal is called directly. After 150 frames the fan has dropped its idol and is
        // back in state 1.
        first.returnToNormal();
        Game.Play("150");
        Assert.Null(first.fanFollowing);
        Assert.Equal(1, Game.State(fans[0]));

        // A walking fan sent to the wall ahead of it comes back off it.
        Vector3 start = fans[2].transform.position;
        // The loop waits up to 600 frames for the fan to start moving along x, and the sign of
        // that first move gives its heading.
        for (int frame = 0; frame < 600 && fans[2].transform.position.x == start.x; frame++) Game.Play("1");
        float heading = Math.Sign(fans[2].transform.position.x - start.x);
        // The fan is moved to 18.7 on the side it is heading toward. Fifteen frames later it must
        // be back inside that line.
        fans[2].transform.position = new Vector3(18.7f * heading, 0.5f, start.z);
        Game.Play("15");
        Assert.True(fans[2].transform.position.x * heading < 18.7f);
    }

    [Fact]
    public void IdolDashedIntoByTheOtherLosesFollowersAndIsKnockedBack()
    {
        // Idol2 starts with 4 followers. One dash from P1 leaves 3, so a quarter of 4, which is 1,
        // is released.
        Game.GiveIdol2Followers(4);
        GameObject idol = GameObject.Find("Idol2");
        IdolController controller = idol.GetComponent<IdolController>();
        Game.Play("1 P1_fire1");
        Game.Play("5");
        Assert.Equal(3, controller.fanFollowers.Count);
        Assert.Equal(2, Game.State(idol));
        // The check on both x and y shows the hit idol is pushed sideways and lifted, not just set
        // to state 2.
        Assert.True(idol.transform.position.x > -3 && idol.transform.position.y > 1);
    }

    [Theory]
    [InlineData(3, 1, "Idol2", "P1Wins")]
    [InlineData(2, 2, "Idol2", "P1Wins")]
    [InlineData(1, 3, "Idol1", "P2Wins")]
    public void ResultSendsTheWinnersWaveOverTheLoser(int p1Followers, int p2Followers, string loser, string sign)
    {
        StaticPref.totalP1Followers = p1Followers;
        StaticPref.totalP2Followers = p2Followers;
        Game.Load("ResultScreen");
        float loserStart = GameObject.Find(loser).transform.position.x;
        bool clashed = false;
        int explosiveFans = 0;
        Vector3 loserEnd = default(Vector3), signEnd = default(Vector3);
        // The loop runs until the scene leaves ResultScreen, and it fails if that takes 2000
        // frames or more.
        for (int frame = 0; Engine.sceneName == "ResultScreen"; frame++)
        {
            Assert.True(frame < 2000);
            // clashed becomes true on the first frame with no riot fans left, and it stays true
            // after that.
            clashed |= Game.All("FanResult(Clone)").Length == 0;
            explosiveFans = Math.Max(explosiveFans, Game.All("FanExplosive(Clone)").Length);
            // Positions are read before each frame is played, so the final values come from the
            // last frame still in ResultScreen.
            loserEnd = GameObject.Find(loser).transform.position;
            signEnd = GameObject.Find(sign).transform.position;
            Game.Play("1");
        }
        Assert.Equal("Title", Engine.sceneName);
        Assert.True(clashed);
        Assert.Equal(3, explosiveFans);
        // The loser must end more than one unit farther from the centre on x than where it
        // started.
        Assert.True(Math.Abs(loserEnd.x) > Math.Abs(loserStart) + 1);
        Assert.Equal(0.5f, signEnd.y);
    }

    [Fact]
    public void RiotFansWearASkinAndExplosiveFansFlyUp()
    {
        StaticPref.totalP1Followers = 2;
        StaticPref.totalP2Followers = 1;
        Game.Load("ResultScreen");
        Game.Play("1");
        foreach (GameObject riot in Game.All("FanResult(Clone)"))
        {
            Assert.Contains("-Character-", riot.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(1, Game.State(riot));
        }

        // The loop waits up to 1000 frames for the first explosive fan. One more frame passes
        // before its starting height is recorded.
        for (int frame = 0; frame < 1000 && Game.All("FanExplosive(Clone)").Length == 0; frame++) Game.Play("1");
        Game.Play("1");
        GameObject explosive = Game.All("FanExplosive(Clone)")[0];
        float height = explosive.transform.position.y;
        Game.Play("5");
        Assert.Contains("-Character-", explosive.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(4, Game.State(explosive));
        Assert.True(explosive.transform.position.y > height);
    }
}
