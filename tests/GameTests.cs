/*
 * Exercises the game's scripts through Host as a player would. Each test lays out a scene with
 * Host.Load, runs frames with keys, touches, contacts or clicks, then checks the scripts' statics,
 * saved PlayerPrefs, positions, shown objects and texts. The constructor clears PlayerPrefs and
 * the scripts' statics before each test, because they outlive a test; BossCarScript.bossHealth is
 * left for its Start to refill. The helpers read through Find and FindWithTag, which see only
 * active objects, so "shown" means active.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep their state in statics and the stand-in engine has one scene and one PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        playercontroller.dead = playercontrollerBoss.dead = playercontrollerBoss.rewarded = false;
        playercontroller.multispeed = playercontrollerBoss.multispeed = 1;
        playercontroller.scoreInt = playercontrollerBoss.scoreInt = 0;
        playerRaceCarScript.dead = playerRaceCarScript.rewarded = playerRaceCarScript.raceStarted = false;
        BuyButtonScript.selected = 0;
    }

    static Vector3 Car { get { return GameObject.FindWithTag("Player").transform.position; } }
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Throws when no active object has the name, which fails the test.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
    /// <summary>
    /// Reads the first active roadtile clone; the level's own roadtile is never checked.
    /// </summary>
    static bool TilesDead() { return GameObject.Find("roadtile(Clone)").GetComponent<Animator>().GetBool("dead"); }

    [Fact]
    public void LevelStartReadsTheSavesAndLaysOutTheRoad()
    {
        PlayerPrefs.SetString("Boss1", "Defeated");
        PlayerPrefs.SetInt("highscore", 7);
        PlayerPrefs.SetInt("carType", 1);
        Host.Load("level");
        Host.Frames(1);
        Assert.True(Shown("Heart1"));
        Assert.Equal("7", Text("OldScore"));
        Assert.Equal(1, playercontroller.carType);
        Assert.Equal(40, Object.FindObjectsOfType<GameObject>().Count(g => g.name == "roadtile(Clone)"));
        Assert.Equal(2, Object.FindObjectsOfType<GameObject>().Count(g => g.name.StartsWith("grasshill") && g.name.EndsWith("(Clone)")));
        Assert.False(Shown("RetryButton") || Shown("BackBTN"));
        // Resources.Load gives a sprite only when Resources/<path>.png sits beside the test
        // output, so this test needs those files there.
        Assert.NotNull(GameObject.FindWithTag("Player").GetComponent<SpriteRenderer>().sprite);
        Assert.False(BannerView.last.shown);
    }

    /// <summary>
    /// Engines 0, 1 and 2 reach top speeds 2, 4 and 8 after one frame with RightArrow held.
    /// </summary>
    [Theory, InlineData(0, 2), InlineData(1, 4), InlineData(2, 8)]
    public void TheSavedEngineSetsTopSpeed(int engineType, float topSpeed)
    {
        PlayerPrefs.SetInt("engineType", engineType);
        Host.Load("level");
        Host.Frames(1, KeyCode.RightArrow);
        Assert.Equal(topSpeed, playercontroller.multispeed);
    }

    [Fact]
    public void LevelDrivingByKeysAndFinger()
    {
        Host.Load("level");
        // Six frames of UpArrow take the car from y -1 to 0, about 1/6 unit a frame, and z follows
        // y.
        Host.Frames(6, KeyCode.UpArrow);
        Assert.Equal(0f, Car.y, 3);
        Assert.Equal(Car.y, Car.z);
        Host.Run("touch -5 0.05 2");
        Assert.Equal(0f, Car.y, 3);
        Assert.Equal(2, playercontroller.multispeed);
        // Three frames toward y -2 move the car from 0 to -0.5, again about 1/6 unit a frame.
        Host.Run("touch -5 -2 3");
        Assert.Equal(-0.5f, Car.y, 3);
        // 5300 frames are about 177 seconds at 30 a second, long enough for the back hill clone to
        // pass x 17.
        Host.Frames(5300);
        Assert.True(GameObject.Find("grasshill_back(Clone)").transform.position.x > 17);
        // Escape makes the script load mainmenu, and Frames lays it out, so Host.scene follows.
        Host.Frames(1, KeyCode.Escape);
        Assert.Equal("mainmenu", Host.scene);
    }

    [Theory, InlineData("level"), InlineData("boss")]
    public void TheCarStopsAtTheLaneEdges(string scene)
    {
        Host.Load(scene);
        Host.Frames(20, KeyCode.W);
        // Twenty frames reach each edge. The car must stay within 0 to 0.17 at the top and -1.87
        // to -1.7 at the bottom, by key and by finger alike.
        Assert.InRange(Car.y, 0f, 0.17f);
        Host.Frames(20, KeyCode.S);
        Assert.InRange(Car.y, -1.87f, -1.7f);
        Host.Run("touch -5 3 20");
        Assert.InRange(Car.y, 0f, 0.17f);
    }

    [Fact]
    public void ACrashWithoutTheExtraLifeEndsTheRun()
    {
        Host.Load("level");
        playercontroller.scoreInt = 5;
        // No Boss1 save means no extra life, so one hit ends the run. highscore becomes 5 because
        // nothing was saved before.
        Host.Hit("redCar");
        Host.Frames(1);
        Assert.True(playercontroller.dead);
        Assert.Equal(0, playercontroller.multispeed);
        Assert.True(BannerView.last.loaded && BannerView.last.shown);
        Assert.True(GameObject.FindWithTag("Player").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(5, PlayerPrefs.GetInt("highscore"));
        Assert.Equal("New Score 5", Text("ScoreType") + " " + Text("OldScore"));
        Assert.True(Shown("RetryButton") && Shown("BackBTN"));
        Assert.True(TilesDead());
    }

    [Theory, InlineData("redCar"), InlineData("DIEP")]
    public void AHazardTakesTheExtraLifeFirst(string tag)
    {
        PlayerPrefs.SetString("Boss1", "Defeated");
        Host.Load("level");
        // With Boss1 Defeated, the first hazard takes only the heart. The second hit kills at
        // once, with no frame in between.
        Host.Hit(tag);
        Host.Frames(1);
        Assert.False(playercontroller.dead);
        Assert.False(Shown("Heart1"));
        Host.Hit(tag);
        Assert.True(playercontroller.dead);
    }

    /// <summary>
    /// A saved 3 is below the run's 5, so it is raised. A saved 9 is kept and shown.
    /// </summary>
    [Theory, InlineData(3, "New Score", 5), InlineData(9, "Old Score", 9)]
    public void TheHighScoreIsRaisedOrKept(int saved, string type, int after)
    {
        PlayerPrefs.SetInt("highscore", saved);
        Host.Load("level");
        playercontroller.scoreInt = 5;
        Host.Hit("DIEP");
        Assert.Equal(type, Text("ScoreType"));
        Assert.Equal(after, PlayerPrefs.GetInt("highscore"));
        Assert.Equal(after.ToString(), Text("OldScore"));
    }

    [Fact]
    public void ASpeedArrowBoostDecaysToTopSpeed()
    {
        Host.Load("level");
        Host.Hit("SpeedArrow");
        Host.Frames(1, KeyCode.RightArrow);
        // The arrow lifts the speed to about 4.99 after one frame, and 310 more frames bring it
        // back to engine 0's top speed of 2.
        Assert.Equal(4.99f, playercontroller.multispeed, 3);
        Host.Frames(310, KeyCode.RightArrow);
        Assert.Equal(2, playercontroller.multispeed);
    }

    [Fact]
    public void TheLevelsCalls()
    {
        // These call the level's statics directly. The assertions expect setNotDead to hide the
        // retry button and the banner on the first call, and to leave the banner shown on the
        // second.
        Host.Load("level");
        playercontroller.retryBTN.SetActive(true);
        BannerView.last.Show();
        playercontroller.setNotDead();
        Assert.False(playercontroller.retryBTN.activeSelf || BannerView.last.shown);
        BannerView.last.Show();
        playercontroller.setNotDead();
        Assert.True(BannerView.last.shown);
        playercontroller.HideAd();
        Assert.False(BannerView.last.shown);
        playercontroller.scoreInt = 12;
        playercontroller.checkOverScore();
        Assert.Equal("12", Text("OldScore"));
        Assert.Equal("Score 12", Text("PointsText"));
        PlayerPrefs.SetInt("engineType", 2);
        Assert.Equal(2, playercontroller.GetEngineType());
    }

    [Theory, InlineData("redCar"), InlineData("DIEP"), InlineData("Spikes")]
    public void OnTheBossLevelAHazardKillsAtOnce(string tag)
    {
        // Unlike the level, the saved extra life gives no protection on the boss level.
        PlayerPrefs.SetString("Boss1", "Defeated");
        Host.Load("boss");
        Host.Hit(tag);
        Host.Frames(1);
        Assert.True(playercontrollerBoss.dead);
        Assert.True(TilesDead());
    }

    [Fact]
    public void OnTheBossLevelEveryFingerSteersAndArrowsBoost()
    {
        Host.Load("boss");
        var finger = new Touch { phase = TouchPhase.Stationary, position = new Vector2(-5, -2) };
        // Two fingers below the car for one frame move it from -1 to about -1.167.
        Input.touches = new[] { finger, finger };
        Host.Frames(1);
        Input.touches = new Touch[0];
        Assert.Equal(-1.167f, Car.y, 3);
        Host.Hit("SpeedArrow");
        Host.Frames(1);
        Assert.Equal(4.99f, playercontrollerBoss.multispeed, 3);
    }

    [Fact]
    public void BeatingTheBossPaysOnceAndGivesTheExtraLife()
    {
        PlayerPrefs.SetInt("mon", 1200);
        Host.Load("boss");
        // Two hits leave the boss at health 1 and pay nothing. The third hit plus five frames pays
        // 500 once, raising 1200 to 1700, saves Boss1 and stops the car.
        Host.Hit("Boss");
        Host.Hit("Boss");
        Host.Frames(1);
        Assert.Equal(1200, PlayerPrefs.GetInt("mon"));
        Host.Hit("Boss");
        Host.Frames(5);
        Assert.Equal(0, BossCarScript.bossHealth);
        Assert.Equal(1700, PlayerPrefs.GetInt("mon"));
        Assert.Equal("Defeated", PlayerPrefs.GetString("Boss1"));
        Assert.True(Shown("BackBTN") && GameObject.Find("monText").GetComponent<Text>().enabled && GameObject.Find("cashImage").GetComponent<Image>().enabled);
        Assert.Equal(0, playercontrollerBoss.multispeed);
        Host.Load("level");
        // The saved Boss1 gives the next level one extra life.
        Assert.Equal(1, playercontroller.playerHealth);
    }

    [Fact]
    public void TheUpgradeMenuBuysTheChosenEngine()
    {
        PlayerPrefs.SetInt("mon", 1200);
        Host.Load("mainmenu");
        string[] parts = { "XButton", "leftPowerChooser", "rightPowerChooser", "BuyButton" };
        Host.Run("click UpgradeButton");
        Assert.All(parts, p => Assert.True(Shown(p)));
        Assert.True(GameObject.Find("imageScreen").GetComponent<Image>().enabled && GameObject.Find("upgradeImage").GetComponent<Image>().enabled);
        // Two clicks right select engine 2, priced 1000, so buying leaves 1200 - 1000 = 200.
        Host.Run("click rightPowerChooser");
        Host.Run("click rightPowerChooser");
        Assert.Equal("Engine 2: 1000", Text("UpgradeText"));
        Host.Run("click BuyButton");
        Assert.Equal(2, PlayerPrefs.GetInt("engineType"));
        Assert.Equal(200, PlayerPrefs.GetInt("mon"));
        Host.Run("click XButton");
        Assert.All(parts, p => Assert.False(Shown(p)));
        Assert.False(GameObject.Find("UpgradeText").GetComponent<Text>().enabled);
        XButtonScript.TurnOnUpgradeButtons();
        Assert.True(Shown("leftPowerChooser") && Shown("rightPowerChooser"));
    }

    [Fact]
    public void BuyRefusesWhenMoneyIsShortAndTheChoosersWrap()
    {
        PlayerPrefs.SetInt("mon", 400);
        Host.Load("mainmenu");
        Host.Run("click UpgradeButton");
        // Left from engine 0 wraps to 2: (0 + 3 - 1) % 3 = 2. Since 400 is below 1000, nothing is
        // spent or saved, and right then wraps 2 back to 0.
        Host.Run("click leftPowerChooser");
        Assert.Equal("Engine 2: 1000", Text("UpgradeText"));
        Host.Run("click BuyButton");
        Assert.Equal("Not enough money", Text("UpgradeText"));
        Assert.Equal(400, PlayerPrefs.GetInt("mon"));
        Assert.False(PlayerPrefs.HasKey("engineType"));
        Host.Run("click rightPowerChooser");
        Assert.Equal("Engine 0: 0", Text("UpgradeText"));
    }

    [Fact]
    public void RaceTilesWrapAndMirrorTheRaceCar()
    {
        Host.Load("race");
        // These statics are set before the frame so that raceRoadTile copies them into its
        // animator.
        playerRaceCarScript.dead = playerRaceCarScript.raceStarted = true;
        Host.Frames(1);
        var tile = Object.FindObjectsOfType<raceRoadTile>()[0];
        // After one frame, the first tile, laid out at x -7.96, is expected at x 11.2, with y and
        // z unchanged.
        Assert.Equal(new[] { 11.2f, -1f, 0f }, new[] { tile.transform.position.x, tile.transform.position.y, tile.transform.position.z });
        var anim = tile.GetComponent<Animator>();
        Assert.True(anim.GetBool("dead") && !anim.GetBool("stopped") && anim.GetBool("started"));
    }
}
