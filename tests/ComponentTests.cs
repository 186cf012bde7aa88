/*
 * Exercises single game components in small hand-built scenes. EngineHost.Build makes a root
 * object from name:components strings: named parts become children that Transform.Find reaches,
 * and an empty name puts the listed components on the root itself. Prefab makes an object that is
 * later cloned as Name(Clone). Each test sets component fields, advances simulated time with Frame
 * or Run or sends messages by name, then checks the result: GUI labels, textures, transforms,
 * camera rects, recorded gizmos or Android calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
    [Fact]
    public void FpsDisplayReadsFrameTimeAndRateAtSteady60()
    {
        // At a steady 60 fps a frame lasts 1000 / 60 = 16.67 ms, which the label shows to one
        // decimal as 16.7; only the last label drawn in the two seconds is checked.
        EngineHost.Build("HUD", "FPS:FPSDisplay");
        EngineHost.Run(2f);
        Assert.Equal("16.7 ms (60 fps)", GUI.labels.Last());
    }

    [Fact]
    public void SequenceLoopsOverItsTexturesOrStopsAtTheLastOnce()
    {
        string Seen(bool loop)
        {
            GameObject go = EngineHost.Build("Seq" + loop, ":UITexture,Sequence_Animated");
            // The tuple below gives the sequence three textures over a totalTime of 0.3 s before
            // the first frame runs.
            var seq = go.GetComponent<Sequence_Animated>();
            (seq.texList, seq.isLoop, seq.totalTime) = (new[] { "a", "b", "c" }.Select(n => new Texture { name = n }).ToList(), loop, 0.3f);
            var seen = new List<string>();
            for (int i = 0; i < 40; i++)
            {
                EngineHost.Frame();
                string tex = go.GetComponent<UITexture>().mainTexture.name;
                // A name is added only when it differs from the last one seen, so the string
                // records the order of changes, not how many frames each texture lasted.
                if (seen.Count == 0 || seen.Last() != tex) seen.Add(tex);
            }
            return string.Concat(seen);
        }
        Assert.Equal("abcabc", Seen(true));
        Assert.Equal("abc", Seen(false));
    }

    [Fact]
    public void ActivatedObjectPlaysItsTweensAndShowsItsTextureAfterItsDelay()
    {
        GameObject go = EngineHost.Build("Star", ":ObjectActived,TweenPosition,TweenScale,UITexture");
        var move = go.GetComponent<TweenPosition>();
        var scale = go.GetComponent<TweenScale>();
        var tex = go.GetComponent<UITexture>();
        (move.enabled, scale.enabled, tex.enabled, move.to, scale.to) = (false, false, false, new Vector3(0, 100, 0), new Vector3(2, 2, 2));
        // The tweens and the texture start disabled so the test can see ActiveOn turn them on only
        // after the 0.5 s delay.
        go.GetComponent<ObjectActived>().delayTime = 0.5f;
        EngineHost.Run(1f);
        go.SendMessage("ActiveOn");
        // 0.4 s after ActiveOn is still inside the 0.5 s delay, and 0.6 s is past it.
        EngineHost.Run(0.4f);
        Assert.False(move.enabled || scale.enabled || tex.enabled);
        EngineHost.Run(0.2f);
        Assert.True(move.enabled && scale.enabled && tex.enabled);
        EngineHost.Run(1.5f);
        Assert.Equal((new Vector3(0, 100, 0), new Vector3(2, 2, 2)), (go.transform.localPosition, go.transform.localScale));
        go.SendMessage("ActiveOff");
        // After ActiveOff the texture is still on at 0.4 s but off by 2.1 s, with position and
        // scale back at zero and one.
        EngineHost.Run(0.4f);
        Assert.True(tex.enabled);
        EngineHost.Run(1.7f);
        Assert.False(tex.enabled);
        Assert.Equal((Vector3.zero, Vector3.one), (go.transform.localPosition, go.transform.localScale));
    }

    [Fact]
    public void LocomotiveTurnsWheelsAndMovesRodsAroundTheirRest()
    {
        string[] wheels = { "wheelL1", "wheelL2", "wheelR1", "wheelR2" };
        GameObject train = EngineHost.Build("Train", wheels.Concat(new[] { "lodL1", "lodL2", "lodL3", "lodR1", "lodR2", "lodR3", ":locomotiveController" }).ToArray());
        GameObject bare = EngineHost.Build("Bare", wheels.Append(":locomotiveController").ToArray());
        Transform Part(GameObject go, string name) => go.transform.Find(name);
        Part(train, "lodL1").localPosition = new Vector3(1, 2, 3);
        Part(train, "lodR3").localPosition = new Vector3(-1, 0, 5);
        // One 0.18 s frame is expected to turn each wheel a quarter turn, 90 / 0.18 = 500 degrees
        // a second, with Vector3.right going down on the left wheels and up on the right; the bare
        // locomotive has wheels but no rods and must turn them the same way.
        EngineHost.Frame(0.18f);
        foreach (GameObject go in new[] { train, bare })
        {
            Assert.Equal(new Vector3(0, -1, 0), Part(go, "wheelL1").localRotation * Vector3.right);
            Assert.Equal(new Vector3(0, 1, 0), Part(go, "wheelR2").localRotation * Vector3.right);
        }
        EngineHost.Frame(0.18f);
        // After 0.36 s lodL1 sits (-0.3, 0.3, 0) and lodR3 (-0.3, 0, 0) off the rest positions set
        // above, and the bare wheelL2 has made half a turn.
        Assert.Equal(new Vector3(0.7f, 2.3f, 3), Part(train, "lodL1").localPosition);
        Assert.Equal(new Vector3(-1.3f, 0, 5), Part(train, "lodR3").localPosition);
        Assert.Equal(new Vector3(-1, 0, 0), Part(bare, "wheelL2").localRotation * Vector3.right);
    }

    [Fact]
    public void CameraKeepsSixteenByNineWithSideOrTopAndBottomBars()
    {
        GameObject bars = EngineHost.Prefab("Test/Bars", ":Camera");
        Camera Cam(int w, int h)
        {
            EngineHost.SetScreen(w, h);
            GameObject go = EngineHost.Build("Cam" + w, ":MyCameraSeting");
            go.GetComponent<MyCameraSeting>().m_objBackScissor = bars;
            EngineHost.Frame();
            return go.GetComponent<Camera>();
        }
        // Renaming each found bar to seen lets the next Find reach the other one, so the Null
        // checks show exactly two bars per camera, and none at 16:9.
        Rect Bar() { GameObject b = Find("Bars(Clone)"); b.name = "seen"; return b.GetComponent<Camera>().rect; }
        void Same(Rect expected, Rect actual)
        {
            Assert.Equal(new[] { expected.x, expected.y, expected.width, expected.height }.Select(v => System.Math.Round(v, 3)),
                new[] { actual.x, actual.y, actual.width, actual.height }.Select(v => System.Math.Round(v, 3)));
        }
        Same(new Rect(0, 0, 1, 1), Cam(1920, 1080).rect);
        Assert.Null(Find("Bars(Clone)"));
        // At 2340x1080 a 16:9 view is 1080 * 16 / 9 = 1920 wide, 1920 / 2340 = 0.8205 of the
        // screen, leaving (1 - 0.8205) / 2 = 0.0897 for each side bar.
        Same(new Rect(0.0897f, 0, 0.8205f, 1), Cam(2340, 1080).rect);
        Same(new Rect(0, 0, 0.0897f, 1), Bar());
        Same(new Rect(0.9103f, 0, 0.0897f, 1), Bar());
        Assert.Null(Find("Bars(Clone)"));
        // In portrait 1080x1920 the 16:9 view is 1080 * 9 / 16 = 607.5 high, 0.3164 of 1920,
        // leaving 0.3418 above and below.
        Same(new Rect(0, 0.3418f, 1, 0.3164f), Cam(1080, 1920).rect);
        Same(new Rect(0, 0, 1, 0.3418f), Bar());
        Same(new Rect(0, 0.6582f, 1, 0.3418f), Bar());
        Assert.Null(Find("Bars(Clone)"));
    }

    [Fact]
    public void DragTurnsRoomCameraClampedAtRoomCamMax()
    {
        Camera cam = EngineHost.Build("RoomCamera", ":Camera").GetComponent<Camera>();
        GameObject drag = EngineHost.Build("RoomDrag", ":UI_RoomCam");
        drag.GetComponent<UI_RoomCam>().setCam(cam);
        EngineHost.Frame();
        drag.SendMessage("OnDrag", new Vector2(60, 0));
        // A 60-pixel drag is expected to put forward.x at RoomCam_Speed; two huge drags then pin
        // it at RoomCam_Max, and one huge opposite drag at -RoomCam_Max.
        Assert.Equal(60 / 60f * INI.RoomCam_Speed, cam.transform.forward.x, 4);
        drag.SendMessage("OnDrag", new Vector2(1e6f, 0));
        drag.SendMessage("OnDrag", new Vector2(1e6f, 0));
        Assert.Equal(INI.RoomCam_Max, cam.transform.forward.x, 2);
        drag.SendMessage("OnDrag", new Vector2(-1e6f, 0));
        Assert.Equal(-INI.RoomCam_Max, cam.transform.forward.x, 2);
    }

    [Fact]
    public void DestroyRemovesTheObjectAfterItsTime()
    {
        GameObject spark = EngineHost.Build("Spark", ":Destroy");
        spark.GetComponent<Destroy>().time = 0.5f;
        EngineHost.Run(0.4f);
        // The comparison with null goes through Object's operator, which treats a destroyed object
        // as null.
        Assert.False(spark == null);
        EngineHost.Run(0.2f);
        Assert.True(spark == null);
    }

    [Fact]
    public void AccountLabelShowsGuestUserAndMedalLabelTheCount()
    {
        Seed(a => a.craneMedal = 4);
        EngineHost.Build("Account", ":UILabel,UI_GPGS_Account");
        EngineHost.Build("Medals", ":UILabel,UI_MedalCountInit");
        EngineHost.Frame();
        // The medal label shows the seeded count of 4 as X 4, and SetAccountText then replaces the
        // guest text.
        Assert.Equal(("Guest User", "X 4"), (Text("Account"), Text("Medals")));
        Find("Account").SendMessage("SetAccountText", "player@example.com");
        Assert.Equal("player@example.com", Text("Account"));
    }

    [Fact]
    public void DrawPointDrawsItsSphereOrCubeGizmoInItsColour()
    {
        GameObject go = EngineHost.Build("Point", ":DrawPoint");
        go.transform.position = new Vector3(1, 2, 3);
        var point = go.GetComponent<DrawPoint>();
        (point._myColor, point._radius, point._size) = (Color.red, 2, new Vector3(4, 5, 6));
        // The first call runs with the default shape, expected to be a sphere of radius 2; the
        // strings follow Vector3's F2 and Color's F3 formats.
        go.SendMessage("OnDrawGizmos");
        point._myshape = DrawPoint.Shape.Cube;
        go.SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { "Sphere (1.00, 2.00, 3.00) 2 RGBA(1.000, 0.000, 0.000, 1.000)",
            "Cube (1.00, 2.00, 3.00) (4.00, 5.00, 6.00) RGBA(1.000, 0.000, 0.000, 1.000)" }, Gizmos.drawn);
    }

    [Fact]
    public void LobbyManagerFindsItsLabelsAndForwardsCallAndroidToThePlugin()
    {
        Boot();
        Assert.Equal("find Debug_label!", Text("debug_lable"));
        Assert.Same(Find("LobbyManager").GetComponent<LobbyManager>(), LobbyManager.GetInstance());
        Find("LobbyManager").SendMessage("CallAndroid", "hello");
        // CallAndroid is expected to reach the plugin as one recorded call naming its class and
        // method with the argument.
        Assert.Contains("com.dralavia.garrilix_crane_tw.KPPlugin.CallAndroid_KP(hello)", EngineHost.androidCalls);
    }
}
