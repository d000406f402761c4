/*
 * Exercises the shared helpers on objects built inside each test rather than in a booted scene.
 * These cover list and JSON extensions, Bezier maths, corner interpolation, the singleton
 * registry, delayed calls, and small behaviours for colliders, touch, following and uniforms.
 * Engine.Tick and Engine.Run advance a simulated clock, so each timing check sits just before and
 * just after the deadline it probes. Near compares vectors within a tolerance because curve and
 * screen-to-world results are floats.
 */
using System;
using System.Collections.Generic;
using DorteTro.Shared.Extensions;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

/// <summary>
/// The rules of the public helpers, one test per helper.
/// </summary>
public class HelperRulesTests : GameTest {

    /// <summary>
    /// Passes when the two vectors lie within 1e-4 of each other; the failure message prints both.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) {
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " but was " + actual);
    }

    /// <summary>
    /// Builds a square BoxCollider2D of side size at (x, y, 0). With trigger set it is a sensor,
    /// otherwise a solid box.
    /// </summary>
    static GameObject Box(string name, float x, float y, float size, bool trigger = false) {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
        return go;
    }

    [Fact]
    public void ListExtensionsWrapRangeShuffleAndFormat() {
        List<int> list = new List<int> { 1, 2, 3 };
        // Next and Previous look up by value and wrap at the ends: after 3 comes 1, and before 1
        // comes 3.
        Assert.Equal(2, list.Next(1));
        Assert.Equal(1, list.Next(3));
        Assert.Equal(3, list.Previous(1));
        Assert.Equal(1, list.Previous(2));
        // GetRange(start, end) counts from start up to but not including end, and the one-argument
        // form starts at 0. Equal bounds give an empty list.
        Assert.Equal(new List<int> { 2, 3, 4 }, ListExtensions.GetRange(2, 5));
        Assert.Equal(new List<int> { 0, 1, 2 }, ListExtensions.GetRange(3));
        Assert.Empty(ListExtensions.GetRange(5, 5));

        // Shuffle must keep every element exactly once, so sorting the result back gives 0 to 9
        // again.
        List<int> shuffled = ListExtensions.GetRange(10);
        shuffled.Shuffle();
        shuffled.Sort();
        Assert.Equal(ListExtensions.GetRange(10), shuffled);

        // Elements are joined by a comma and a space inside brackets; an empty list gives just the
        // brackets.
        Assert.Equal("[1, 2, 3]", list.ToFormattedString());
        Assert.Equal("[]", new List<string>().ToFormattedString());
    }

    [Fact]
    public void BezierPointsAndDirections() {
        // The control points walk a 3 by 3 square up, across and down. For the quadratic at t =
        // 0.5, weights 0.25, 0.5 and 0.25 give (0.75, 2.25). Its derivative 2(1-t)(p1-p0) +
        // 2t(p2-p1) is (3, 3).
        Vector3 p0 = Vector3.zero, p1 = new Vector3(0f, 3f, 0f), p2 = new Vector3(3f, 3f, 0f), p3 = new Vector3(3f, 0f, 0f);
        Near(new Vector3(0.75f, 2.25f, 0f), Bezier.GetPoint(p0, p1, p2, 0.5f));
        Near(new Vector3(3f, 3f, 0f), Bezier.GetFirstDerivative(p0, p1, p2, 0.5f));
        // The cubic at t = 0.5 uses weights 1/8, 3/8, 3/8 and 1/8, giving (1.5, 2.25). Asking for
        // t = 2 returns p3, so t is clamped to 1.
        Near(new Vector3(1.5f, 2.25f, 0f), Bezier.GetPoint(p0, p1, p2, p3, 0.5f));
        Near(p3, Bezier.GetPoint(p0, p1, p2, p3, 2f));
        // The cubic derivative at t = 0 is 3(p1 - p0), here (0, 9). At t = 0.5 it is 0.75(p1-p0) +
        // 1.5(p2-p1) + 0.75(p3-p2), which equals (4.5, 0).
        Near(new Vector3(0f, 9f, 0f), Bezier.GetFirstDerivative(p0, p1, p2, p3, 0f));
        Near(new Vector3(4.5f, 0f, 0f), Bezier.GetFirstDerivative(p0, p1, p2, p3, 0.5f));

        // The curve's points are local to its object; directions keep no translation.
        BezierCurve curve = new GameObject("Curve").AddComponent<BezierCurve>();
        curve.transform.position = new Vector3(10f, 0f, 0f);
        curve.points = new[] { p0, p1, p2, p3 };
        // Offset by (10, 0, 0), the cubic midpoint becomes (11.5, 2.25). Directions are
        // normalised, so (0, 9) becomes (0, 1), and the end tangent 3(p3 - p2) points straight
        // down.
        Near(new Vector3(10f, 0f, 0f), curve.GetPoint(0f));
        Near(new Vector3(11.5f, 2.25f, 0f), curve.GetPoint(0.5f));
        Near(new Vector3(0f, 1f, 0f), curve.GetDirection(0f));
        Near(new Vector3(1f, 0f, 0f), curve.GetDirection(0.5f));
        Near(new Vector3(0f, -1f, 0f), curve.GetDirection(1f));
    }

    [Fact]
    public void Interpolation2DCornersAndCentre() {
        // A 10 by 10 box with offset (5, 5) spans (0, 0) to (10, 10). Every corner object is
        // created at the area's origin, so placing the values on those bounds rests on
        // SetFromCollider2D, called after the corners are assigned.
        GameObject area = Box("Area", 0f, 0f, 10f);
        area.GetComponent<BoxCollider2D>().offset = new Vector2(5f, 5f);
        Interpolation2D interpolation = area.AddComponent<Interpolation2D>();
        // Each corner is a child holding one value; GetValue's last argument indexes into values,
        // so 0 here.
        Interpolation2DPosition Corner(float value) {
            GameObject corner = new GameObject("Corner");
            corner.transform.SetParent(area.transform, false);
            Interpolation2DPosition position = corner.AddComponent<Interpolation2DPosition>();
            position.values = new[] { value };
            return position;
        }
        interpolation.downLeft = Corner(0f);
        interpolation.downRight = Corner(10f);
        interpolation.upLeft = Corner(20f);
        interpolation.upRight = Corner(40f);
        interpolation.SetFromCollider2D();

        Assert.Equal(0f, interpolation.GetValue(0f, 0f, 0), 4);
        Assert.Equal(10f, interpolation.GetValue(10f, 0f, 0), 4);
        Assert.Equal(20f, interpolation.GetValue(0f, 10f, 0), 4);
        Assert.Equal(40f, interpolation.GetValue(10f, 10f, 0), 4);
        // The centre is bilinear: the bottom edge averages 0 and 10 to 5, the top averages 20 and
        // 40 to 30, and halfway between gives 17.5.
        Assert.Equal(17.5f, interpolation.GetValue(5f, 5f, 0), 4);
    }

    [Fact]
    public void JsonParseToEnumList() {
        // Strings are parsed by enum name into MissionVehicleId; a name with no member throws
        // ArgumentException instead of being skipped.
        Assert.Equal(new List<MissionVehicleId> { MissionVehicleId.Truck, MissionVehicleId.Helicopter },
            JsonMapper.ToObject("[\"Truck\", \"Helicopter\"]").ParseToEnumList<MissionVehicleId>());
        Assert.Throws<ArgumentException>(() => JsonMapper.ToObject("[\"Car\"]").ParseToEnumList<MissionVehicleId>());
    }

    [Fact]
    public void SingletonGetAndReset() {
        // Get hands out one shared instance per type until Reset for that type, or ResetAll, drops
        // it; the next Get then makes a new one.
        AudioService first = Singleton.Get<AudioService>();
        Assert.Same(first, Singleton.Get<AudioService>());
        Singleton.Reset<AudioService>();
        AudioService second = Singleton.Get<AudioService>();
        Assert.NotSame(first, second);
        Singleton.ResetAll();
        Assert.NotSame(second, Singleton.Get<AudioService>());
    }

    [Fact]
    public void ExecuteDelayedNowAndLater() {
        // CharacterMovementPosition is only used as a MonoBehaviour host for the delayed calls.
        MonoBehaviour host = new GameObject("Host").AddComponent<CharacterMovementPosition>();
        int now = 0, later = 0;
        // A zero delay runs the action inside the call, before any tick. A one-second delay fires
        // between 0.9 and 1.1 seconds of engine time.
        host.ExecuteDelayed(0f, () => now++);
        Assert.Equal(1, now);
        host.ExecuteDelayed(1f, () => later++);
        Engine.Run(0.9f);
        Assert.Equal(0, later);
        Engine.Run(0.2f);
        Assert.Equal(1, later);
    }

    [Fact]
    public void TimedAutoDestroyRemovesItsObjectInTime() {
        GameObject timed = new GameObject("Timed");
        // Left at its default, secondsUntilRemove removes the object on the first tick; set to 2,
        // the object survives 1.9 seconds and is gone by 2.1. The == null checks use Unity's
        // equality, which reports destroyed objects as null.
        timed.AddComponent<TimedAutoDestroy>().secondsUntilRemove = 2;
        GameObject atOnce = new GameObject("AtOnce");
        atOnce.AddComponent<TimedAutoDestroy>();
        Engine.Tick();
        Assert.True(atOnce == null);
        Engine.Run(1.9f);
        Assert.False(timed == null);
        Engine.Run(0.2f);
        Assert.True(timed == null);
    }

    [Fact]
    public void Collision2DTriggerEnterAndExit() {
        // The sensor is a 2-unit trigger at the origin and Other a 1-unit solid box at x = 5, too
        // far apart to touch on the first tick.
        GameObject sensor = Box("Sensor", 0f, 0f, 2f, trigger: true);
        int enters = 0, exits = 0;
        Collision2DTrigger trigger = sensor.AddComponent<Collision2DTrigger>();
        trigger.onCollision = new UnityEvent();
        trigger.onCollisionExit = new UnityEvent();
        trigger.onCollision.AddListener(() => enters++);
        trigger.onCollisionExit.AddListener(() => exits++);
        GameObject other = Box("Other", 5f, 0f, 1f);
        Engine.Tick();
        Assert.Equal(0, enters);

        // At x = 1 the boxes overlap, and two ticks pass before the enter count is read. Moving
        // back to x = 5 gives one exit after a single tick.
        other.transform.position = new Vector3(1f, 0f, 0f);
        Engine.Tick();
        Engine.Tick();
        Assert.Equal((1, 0), (enters, exits));
        other.transform.position = new Vector3(5f, 0f, 0f);
        Engine.Tick();
        Assert.Equal((1, 1), (enters, exits));

        // Two solid colliders send collisions instead, to the same events.
        sensor.GetComponent<BoxCollider2D>().isTrigger = false;
        // One tick inside and one tick out bring the totals from (1, 1) to (2, 2).
        other.transform.position = Vector3.zero;
        Engine.Tick();
        other.transform.position = new Vector3(5f, 0f, 0f);
        Engine.Tick();
        Assert.Equal((2, 2), (enters, exits));
    }

    [Fact]
    public void TouchFollowerInsideAndOutsideItsCollider() {
        // The main camera with orthographic size 5 is what ScreenPoint uses to turn world
        // positions into touch positions.
        Scenes.MainCamera(null, 5f);
        TouchFollower follower = Box("Pad", 0f, 0f, 2f).AddComponent<TouchFollower>();
        // The touch starts inside the 2-unit pad, so the follower counts it and takes its world
        // position.
        Input.BeginTouch(0, Scenes.ScreenPoint(new Vector3(0.5f, -0.5f, 0f)));
        Engine.Tick();
        Assert.True(follower.isTouched);
        Near(new Vector3(0.5f, -0.5f, 0f), follower.position);

        // Outside the collider the finger still counts, but the position stays where it was.
        Input.MoveTouch(0, Scenes.ScreenPoint(new Vector3(4f, 3f, 0f)));
        Engine.Tick();
        Assert.True(follower.isTouched);
        Near(new Vector3(0.5f, -0.5f, 0f), follower.position);

        // Two ticks pass after the touch ends before isTouched reads false.
        Input.EndTouch(0);
        Engine.Tick();
        Engine.Tick();
        Assert.False(follower.isTouched);
    }

    [Fact]
    public void ObjectFollowerCopiesOnlyTickedAxes() {
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(3f, 4f, 5f);
        // With only x and z ticked, the follower takes target plus offset on those axes, giving 3
        // + 1 and 5 + 1, and keeps its own y of -1.
        ObjectFollower follower = new GameObject("Follower").AddComponent<ObjectFollower>();
        follower.transform.position = new Vector3(0f, -1f, 0f);
        follower.target = target;
        follower.offset = new Vector3(1f, 1f, 1f);
        follower.x = true;
        follower.z = true;
        Engine.Tick();
        Near(new Vector3(4f, -1f, 6f), follower.transform.position);
    }

    [Fact]
    public void UniformAwareViewShowsOnlyTheMatchingUniform() {
        UniformAwareView view = new GameObject("Uniforms").AddComponent<UniformAwareView>();
        view.items = new[] {
            new UniformAwareView.Item { uniformId = CharacterUniformId.Uniform1, content = new GameObject("U1") },
            new UniformAwareView.Item { uniformId = CharacterUniformId.Uniform2, content = new GameObject("U2") },
        };
        // SetUniform shows only the item whose uniformId matches and hides the rest; None matches
        // no item, so everything goes off.
        view.SetUniform(CharacterUniformId.Uniform2);
        Assert.False(view.items[0].content.activeSelf);
        Assert.True(view.items[1].content.activeSelf);
        view.SetUniform(CharacterUniformId.None);
        Assert.False(view.items[0].content.activeSelf || view.items[1].content.activeSelf);
    }

    [Fact]
    public void CameraUtilsAndRandomUtils() {
        Camera camera = Scenes.MainCamera(null, 5f);
        Assert.Equal(108f, camera.PixelsPerUnit(), 2);
        // UnitsPerPixel is the reciprocal of PixelsPerUnit for the same camera.
        Assert.Equal(1f / 108f, camera.UnitsPerPixel(), 5);

        // Twenty draws must produce both true and false at least once.
        HashSet<bool> seen = new HashSet<bool>();
        for (int i = 0; i < 20; i++) {
            seen.Add(RandomUtils.TrueOrFalse());
        }
        Assert.Equal(2, seen.Count);
    }
}
