/*
 * Drives the intro and TEST scenes through Game's typed actions and frame stepping, and checks
 * what the scene scripts do with them. Engine objects, input and PlayerPrefs are static and
 * outlive each test instance. The constructor therefore puts that shared state back: it clears
 * input, empties onBGM and reloads the intro. Most tests begin with OpenCameraView, which reaches
 * the portrait camera view with the bb monster. Times are in frames of 0.02 s, so Wait(1) runs 50
 * frames.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, through the scenes that example/ builds, then the rules that the jobs rest on.
public class GameTests
{
    public GameTests()
    {
        Input.mouseButton = false;
        Input.touchCount = 0;
        PlayerPrefs.SetString("onBGM", "");
        Game.Start(false);
    }

    static GameObject Find(string name) => GameObject.Find(name);

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static OrientationChanger Changer => Get<OrientationChanger>("OrientationChanger");

    static PhysicsTest Ball => Changer.physicsTest;

    static void OpenCameraView()
    {
        // txt_map_find is built inactive and press finds only live objects, so the tap on box_bb
        // has to come first for the press to succeed.
        Engine.Load("TEST");
        Game.Do("tap box_bb");
        Game.Do("press txt_map_find");
    }

    /// <summary>
    /// Aims from the ball straight at the monster, with the offset scaled by 300.
    /// </summary>
    static void ThrowAtMonster() => Ball.Throw((Changer.monster.transform.position - Ball.transform.position) * 300);

    [Fact]
    public void IntroShowsItsPartsThenLoadsTest()
    {
        // After 3 s each part is live while the one before it is gone, with a new part every 2 s.
        // After the last part, TEST has replaced the intro.
        Game.Wait(3);
        string previous = null;
        foreach (var part in new[] { "loGo", "a", "b", "c", "d", "e", "f" })
        {
            Assert.NotNull(Find(part));
            if (previous != null) Assert.Null(Find(previous));
            previous = part;
            Game.Wait(2);
        }
        Assert.NotNull(Find("Canvas_ui"));
        Assert.Null(Find("firstLoo"));
    }

    [Fact]
    public void MusicFollowsTheSoundToggle()
    {
        // Two frames in, the intro music is still silent; it plays only once the toggle has set
        // onBGM to on.
        Game.Wait(0.04f);
        var introMusic = Get<AudioSource>("firstLoo");
        Assert.False(introMusic.isPlaying);
        Game.Do("toggle");
        Game.Wait(0.02f);
        Assert.Equal("on", PlayerPrefs.GetString("onBGM"));
        Assert.True(introMusic.isPlaying);

        OpenCameraView();
        Game.Wait(0.02f);
        Assert.True(Get<AudioSource>("box_rr").enabled);
        Assert.True(Get<AudioSource>("Main Camera").isPlaying);
        Game.Do("toggle");
        Game.Wait(0.02f);
        Assert.False(Get<AudioSource>("box_rr").enabled);
        Assert.False(Get<AudioSource>("Main Camera").isPlaying);

        // PlayerPrefs outlive a scene load, so the rebuilt toggle comes up on.
        Engine.Load("TEST");
        Assert.True(Get<Toggle>("soundBtn").isOn);
    }

    [Fact]
    public void CameraFeedTurnsAgainstTheSensor()
    {
        OpenCameraView();
        var feed = Get<RawImage>("feed");
        // Rotation 90 without mirroring turns the feed by -90 and keeps a plain uvRect. With
        // mirroring it turns by +90 and the uvRect is flipped horizontally.
        Game.Do("camera 90 false");
        Assert.Equal(-90, feed.transform.eulerAngles.z);
        Assert.Equal(new Rect(0, 0, 1, 1), feed.uvRect);
        Game.Do("camera 90 true");
        Assert.Equal(90, feed.transform.eulerAngles.z);
        Assert.Equal(new Rect(1, 0, -1, 1), feed.uvRect);

        ((WebCamTexture)feed.texture).width = 16;
        // 16 is the width the texture reports before Play; with it, the next camera change leaves
        // the angle at 90.
        Game.Do("camera 0 false");
        Assert.Equal(90, feed.transform.eulerAngles.z);
    }

    [Fact]
    public void ViewsSwitchBetweenMapAndCamera()
    {
        OpenCameraView();
        Assert.True(Changer.placeHolderPortrait.gameObject.activeSelf);
        Assert.False(Changer.placeHolderLandscape.gameObject.activeSelf);
        // In the camera view the fake map sits at x 10000 and the monster is the live bb clone.
        // The map button destroys that clone and puts the map back at zero.
        Assert.Equal(new Vector3(10000, 0, 0), Changer.fakeMap.localPosition);
        Assert.Same(Find("bb(Clone)"), Changer.monster);

        Game.Do("press btn_map");
        Assert.Null(Find("bb(Clone)"));
        Assert.True(Changer.placeHolderLandscape.gameObject.activeSelf);
        Assert.False(Changer.placeHolderPortrait.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, Changer.fakeMap.localPosition);
    }

    [Fact]
    public void FlicksThrowTheBallAndSlowDragsPutItBack()
    {
        OpenCameraView();
        var body = Ball.GetComponent<Rigidbody>();
        // A 10 px drag leaves the ball kinematic at its reset position. A 60 px upward drag throws
        // it up with no sideways speed.
        foreach (var line in new[] { "mouse 360 640", "mouse 360 650", "mouse up" }) Game.Do(line);
        Assert.True(body.isKinematic);
        Assert.Equal(Ball.resetPosition, Ball.transform.localPosition);

        foreach (var line in new[] { "mouse 360 640", "mouse 360 700", "mouse up" }) Game.Do(line);
        Assert.False(body.isKinematic);
        Assert.True(body.velocity.y > 0);
        Assert.Equal(0, body.velocity.x, 3);

        // The mobile flag makes the scripts read touches instead of the mouse; the next test's
        // constructor sets it back to false.
        Application.isMobilePlatform = true;
        OpenCameraView();
        foreach (var line in new[] { "touch 360 640 0 40", "touch up" }) Game.Do(line);
        Assert.False(Ball.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Ball.GetComponent<Rigidbody>().velocity.x > 0);
    }

    [Fact]
    public void CaughtMonsterPutsABoxsCatInThePack()
    {
        OpenCameraView();
        var monster = Changer.monster;
        ThrowAtMonster();
        // 25 frames for the ball to reach the monster.
        Game.Wait(0.5f);
        Assert.NotNull(Find("txt_getcha"));
        Assert.False(monster.GetComponent<MeshRenderer>().enabled);
        var pack = Get<Inventory>("Inventory").items;
        var caught = Assert.Single(pack).gameObject;
        Assert.Equal("box_bb", caught.name);
        Assert.True(caught.activeInHierarchy);

        // One second later the caught box is no longer live and the view has not yet switched. One
        // more second brings the map back and hides txt_getcha.
        Game.Wait(1);
        Assert.False(caught.activeInHierarchy);
        Assert.False(Changer.placeHolderLandscape.gameObject.activeSelf);
        Game.Wait(1);
        Assert.True(Changer.placeHolderLandscape.gameObject.activeSelf);
        Assert.Null(Find("txt_getcha"));
    }

    [Fact]
    public void BoxesBobExpireAndOpenOnlyWhenNear()
    {
        Engine.Load("TEST");
        Get<catBox>("box_yy").aliveTime = 5;
        var box = Find("box_rr").transform;
        float low = 100, high = 0;
        // 245 frames are 4.9 s. In that time box_rr bobs between about y 10 and 16, and box_yy,
        // given 5 s, still exists. Ten more frames take it past 5 s and it is gone.
        for (int i = 0; i < 245; i++)
        {
            Engine.Frame();
            low = Math.Min(low, box.position.y);
            high = Math.Max(high, box.position.y);
        }
        Assert.InRange(low, 9.8f, 10.2f);
        Assert.InRange(high, 15.8f, 16.2f);
        Assert.NotNull(Find("box_yy"));
        Game.Wait(0.2f);
        Assert.Null(Find("box_yy"));

        Game.Do("tap box_bb");
        Assert.Equal("bb", Changer.monsterName);
        Find("txt_map_find").SetActive(false);
        // The Avatar moves 500 units off in x and z, so box_rr is far away. Tapping it then leaves
        // the chosen monster as bb and the find text hidden.
        Game.Do("move Avatar 500 0 500");
        Game.Wait(3);
        Game.Do("tap box_rr");
        Assert.Equal("bb", Changer.monsterName);
        Assert.Null(Find("txt_map_find"));
    }

    [Fact]
    public void SpawnerBringsBoxesAroundIt()
    {
        Engine.Load("TEST");
        // 1500 frames; every spawned box must land within 30 units of the spawner in x and z and
        // have an aliveTime from 60 to 120.
        Game.Wait(30);
        var spawner = Find("spawnCatbox").transform.position;
        var spawned = Engine.objects.FindAll(g => g.name == "catBox(Clone)");
        Assert.NotEmpty(spawned);
        foreach (var box in spawned)
        {
            Assert.InRange(box.transform.position.x - spawner.x, -30, 30);
            Assert.InRange(box.transform.position.z - spawner.z, -30, 30);
            Assert.InRange(box.GetComponent<catBox>().aliveTime, 60, 120);
        }
    }

    [Fact]
    public void MissionAreasAreMarkedAfterTenSeconds()
    {
        Engine.Load("TEST");
        // After 500 frames, mapSetting should have tagged the school under each container as an
        // Area trigger.
        Game.Wait(10);
        var areas = Get<mapSetting>("mapSetting").missionList;
        Assert.Equal(3, areas.Count);
        foreach (var school in areas)
        {
            Assert.Equal("school", school.name);
            Assert.StartsWith("Container", school.parent.name);
            Assert.Equal("Area", school.tag);
            Assert.True(school.GetComponent<BoxCollider>().isTrigger);
        }
    }

    [Fact]
    public void ResetAndThrowRules()
    {
        Engine.Load("TEST");
        // No prefab field is named zz, so the portrait switch makes no monster.
        Changer.monsterName = "zz";
        Changer.ChangeOriToPortrait();
        Game.Wait(0.02f);
        Assert.Null(Changer.monster);

        var collider = Ball.GetComponent<SphereCollider>();
        Assert.False(collider.enabled);
        Game.Do("press btn_throw");
        var velocity = Ball.GetComponent<Rigidbody>().velocity;
        // A second Throw after the button's leaves the velocity as it was.
        Ball.Throw(new Vector3(5000, 0, 0));
        Assert.Equal(velocity, Ball.GetComponent<Rigidbody>().velocity);
        // The ball's collider stays off for 3 frames after the throw and is on again by the fifth.
        Game.Wait(0.06f);
        Assert.False(collider.enabled);
        Game.Wait(0.04f);
        Assert.True(collider.enabled);
    }

    [Fact]
    public void HitOnAnythingButAMonsterDoesNothing()
    {
        OpenCameraView();
        var monster = Changer.monster;
        // Once untagged, the monster is hit but not caught.
        monster.tag = "Untagged";
        ThrowAtMonster();
        Game.Wait(0.5f);
        Assert.Null(Find("txt_getcha"));
        Assert.True(monster.GetComponent<MeshRenderer>().enabled);
        Assert.False(Changer.checkGetCha);
    }
}
