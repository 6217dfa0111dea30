/*
 * Checks the camera, the moving and reacting scenery, the minimap markers and the start-line gizmo
 * inside a loaded level, using the same commands and helpers as the other tests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
    [Fact]
    public void CameraFollowsAndShakesOnACrash()
    {
        // With the body at (30, 2), the camera sits at (30, 5, -15). The crash shakes it by at
        // most 0.15, then clears its target, so it settles back even after the body moves to x 50.
        Play();
        Do("move body 30 2 0", "wait 0.1");
        Transform camera = CameraController.Instance.transform;
        Assert.Equal(new Vector3(30f, 5f, -15f), camera.position);
        Vector3 before = camera.position;
        Do("touch frontWheel bomb");
        Assert.NotEqual(before, camera.position);
        Assert.InRange((camera.position - before).magnitude, 0f, 0.15f);
        Do("wait 0.6", "move body 50 2 0", "wait 0.1");
        Assert.Equal(before, camera.position);
    }

    /// <summary>
    /// Reads each rotating object's angle about its own axis.
    /// </summary>
    static float[] Spins() => new[] { Find("rotaion").transform.eulerAngles.y, Find("rotaionx").transform.eulerAngles.x,
        Find("rotaionz").transform.eulerAngles.z, Find("rotaionPz").transform.eulerAngles.z };

    [Fact]
    public void SceneryMovesAndReacts()
    {
        ToLevelList();
        Do("level 1", "wait 4.1");
        Assert.Equal(1f, Find("tween").transform.localPosition.y);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        float[] start = Spins();
        Do("wait 0.2");
        // Each difference is wrapped into -180 to 180: from 10 to 352 gives (342 + 540) % 360 -
        // 180 = -18. Over 0.2 s, three objects turn -18 degrees and one turns +18.
        Assert.Equal(new[] { -18f, -18f, -18f, 18f }, start.Zip(Spins(), (a, b) => (float)System.Math.Round((b - a + 540f) % 360f - 180f)));
        Assert.Equal(1f, Find("tween").transform.localPosition.y);
        // The water texture's x offset tracks Time.time times 0.5.
        Assert.Equal(Time.time * 0.5f, Find("water").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
        var heights = new List<float>();
        // Over five seconds the tween rises from 1 to about 5, then falls back to between 1 and
        // 1.2.
        for (int i = 0; i < 50; i++)
        {
            Do("wait 0.1");
            heights.Add(Find("tween").transform.localPosition.y);
        }
        Assert.InRange(heights.Max(), 4.9f, 5f);
        Assert.InRange(heights.Skip(heights.IndexOf(heights.Max())).Min(), 1f, 1.2f);
        // Turning Displace off swaps the water keyword from ON to OFF.
        Do("call water Displace.enabled false");
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Do("wait 3", "touch rider dhabaobject", "wait 0.1", "touch rider dhabaobject1", "wait 0.1", "touch rider animobject", "touch rider moveforward");
        Assert.True(Find("updown").GetComponent<Animator>().enabled && Find("downup").GetComponent<Animator>().enabled);
        Assert.True(Find("animobjectparent").GetComponent<Animator>().enabled && Find("moveforwardparent").GetComponent<Animator>().enabled);
        // Leaving moveforward stops its animator, but leaving animobject does not. A front wheel
        // touching the prop does not crash the bike.
        Do("leave rider moveforward", "leave rider animobject", "touch frontWheel tunel", "touch frontWheel brokewood", "touch frontWheel prop");
        Assert.False(Find("moveforwardparent").GetComponent<Animator>().enabled || Bike.crashed);
        Assert.True(Find("animobjectparent").GetComponent<Animator>().enabled);
        Assert.Equal("tunnel", Find("tunel").GetComponent<MeshRenderer>().material.name);
        Assert.False(Find("brokewood").GetComponent<Rigidbody>().isKinematic);
        Assert.Matches("Sound: crate2?\n", log.ToString());
    }

    [Fact]
    public void MinimapMarkersFollowTheirObjects()
    {
        Play();
        Do("move body 42 3 0", "wait 0.1");
        // The marker takes the body's x of 42 but keeps its own y of 1169.7.
        Assert.Equal(new Vector3(42f, 1169.7f, 0f), Find("minimapbike").transform.position);
        Assert.Equal(new[] { 200f, 60f, 130f }, new[] { "minimapfinish", "minimapA", "minimapB" }.Select(n => Find(n).transform.position.x));
    }

    [Fact]
    public void StartLineIsARedGizmoLine()
    {
        Play();
        // Gizmos.lines holds start, end and color, so the start line runs red from x 0 to 700 at y
        // 1.
        Assert.Contains((new Vector3(0f, 1f, 0f), new Vector3(700f, 1f, 0f), Color.red), Gizmos.lines);
    }
}
