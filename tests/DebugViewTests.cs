/*
 * Drives the example scene and checks the lane debug view: the markers pooled under the active
 * parent, their labels, the LKA indicator's colour and place, and the return of the markers on a
 * respawn. It also calls the lane exit detector directly for road exits and the wrong-way check.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class DebugViewTests
{
    private static Transform[] Markers(ExampleScene scene) =>
        Enumerable.Range(0, scene.ActivePool.childCount).Select(i => scene.ActivePool.GetChild(i)).ToArray();

    /// <summary>
    /// Markers without a text child are skipped, so only labelled markers are checked.
    /// </summary>
    private static string[] Labels(ExampleScene scene) =>
        Markers(scene).Select(m => m.GetComponentInChildren<TextMeshProUGUI>()?.text).Where(t => t != null).ToArray();

    private static Transform Marker(ExampleScene scene, string name) => Markers(scene).Single(m => m.name == name);

    [Fact]
    public void TheViewDrawsTheCurrentLaneAndColoursTheIndicatorByLkaStatus()
    {
        var scene = ExampleScene.Build(new[] { "LKA=ACTIVATE", "SCENARIO=HIGHWAY" });
        Run.Step();

        // 3 lane points, 21 points with 20 lines, 5 borders of 3, 3 connector points with 2 lines,
        // 3 adjacency markers and 3 connector bounds of 3.
        Assert.Equal(76, scene.ActivePool.childCount);
        Assert.Equal("ActiveParent_76", scene.ActivePool.name);
        // Every label's last line reads 0 here; after the car moves one lane width (3.5 m) to the
        // left, it reads 1.
        Assert.All(Labels(scene), label => Assert.EndsWith("\n0", label));
        Assert.Equal(Colors.StartPoint, Marker(scene, "Cube_Start").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Colors.HasLeftLane, Marker(scene, "Cube_Start LEFT").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.green, scene.Indicator.material.color);

        // Moving 0.8 m right turns the indicator yellow, and 1.2 m turns it red; it keeps a fixed
        // offset from the car.
        Run.Drive(scene, 0.8f);
        Assert.Equal(Color.yellow, scene.Indicator.material.color);
        Run.Drive(scene, 1.2f);
        Assert.Equal(Color.red, scene.Indicator.material.color);
        Assert.Equal(scene.Car.transform.position + new Vector3(-0.4f, 1.75f, 0.5f), scene.Indicator.transform.position);
    }

    [Fact]
    public void ANewLaneOrARespawnReturnsTheOldMarkersFirst()
    {
        var scene = ExampleScene.Build(new[] { "LKA=ACTIVATE", "SCENARIO=HIGHWAY" });
        Run.Step();
        Run.Drive(scene, -3.5f);
        Assert.Equal(76, scene.ActivePool.childCount);
        Assert.All(Labels(scene), label => Assert.EndsWith("\n1", label));

        var vehicles = (VehicleService)scene.Start.Container.Resolve<IVehicleService>();
        // Spawning again empties the active pool at once, and the next frame rebuilds the same 76
        // markers.
        vehicles.Spawn(scene.Vehicle);
        Assert.Equal(0, scene.ActivePool.childCount);
        Run.Step();
        Assert.Equal(76, scene.ActivePool.childCount);
    }

    /// <summary>
    /// Gives every point of the first lane the same parallel lane indices (-1 for none), puts the
    /// car at x on z = 30, and runs the road exit check over all four wheels.
    /// </summary>
    private static LaneExitStatus RoadExit(ExampleScene scene, float x, int leftParallel, int rightParallel)
    {
        var lane = scene.Lanes[0];
        foreach (var p in lane.points)
        {
            p.leftParalelLaneIndex = leftParallel;
            p.rightParalelLaneIndex = rightParallel;
        }
        scene.MoveCar(new Vector3(x, 0, 30f));
        var detector = Run.Detector(scene, 0, 1, 2, 3);
        detector.CheckRoadExitByWheels(lane, 0);
        return detector.LaneExitStatus;
    }

    [Fact]
    public void RoadExitIgnoresTheSidesThatHaveAParallelLane()
    {
        var scene = ExampleScene.Build(new string[0]);
        // A side with a parallel lane is ignored, so 1.2 m towards it stays on the lane while 1.2
        // m the other way is off; with neither, 0.8 m is only close to the limit.
        Assert.Equal(LaneExitStatus.ON_LANE, RoadExit(scene, -1.2f, 1, -1));
        Assert.Equal(LaneExitStatus.OFF_LANE, RoadExit(scene, 1.2f, 1, -1));
        Assert.Equal(LaneExitStatus.OFF_LANE, RoadExit(scene, -1.2f, -1, 1));
        Assert.Equal(LaneExitStatus.ON_LANE, RoadExit(scene, 1.2f, 1, 1));
        Assert.Equal(LaneExitStatus.OFF_LANE, RoadExit(scene, -1.2f, -1, -1));
        Assert.Equal(LaneExitStatus.CLOSE_TO_LANE_LIMIT, RoadExit(scene, 0.8f, -1, -1));
    }

    [Fact]
    public void WrongWayIsLoggedOnlyAgainstALaneThatForbidsIt()
    {
        var scene = ExampleScene.Build(new string[0]);
        var detector = Run.Detector(scene, 0, 1, 2, 3);
        var position = new Vector3(0, 0, 30f);
        // Driving straight back along the first lane logs the wrong-way message with 180°, a
        // heading mostly sideways but still forward logs nothing, and the second lane logs nothing
        // even for straight back.
        Assert.Contains("DIRECCIÓN CONTRARIA! Ángulo: 180.0°", Run.Log(() => detector.CheckWrongWay(scene.Lanes[0], position, -Vector3.forward)));
        Assert.Empty(Run.Log(() => detector.CheckWrongWay(scene.Lanes[0], position, new Vector3(1, 0, 0.1f))));
        Assert.Empty(Run.Log(() => detector.CheckWrongWay(scene.Lanes[1], position, -Vector3.forward)));
    }
}
