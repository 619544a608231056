/*
 * Checks lane keeping assist. The LKA component raises statuses as the car drifts, is deactivated,
 * or runs with LKA off or without traffic lanes. The lane exit detector, wheel contact detector
 * and lane analyzer are also called directly on the scene's first lane, with x across the lane and
 * z along it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LkaTests
{
    /// <summary>
    /// The handler is added before the first frame, so the status raised on that frame is recorded
    /// too.
    /// </summary>
    private static (ExampleScene scene, List<LKAStatus> raised) Start(params string[] exerciseParameters)
    {
        var scene = ExampleScene.Build(exerciseParameters);
        var raised = new List<LKAStatus>();
        scene.Lka.OnLKAStatusUpdated += raised.Add;
        Run.Step();
        return (scene, raised);
    }

    private static void DriftRight(ExampleScene scene, float toX)
    {
        // Steps x by 0.1 up to toX, and each Drive also moves the car 0.5 m along the lane; the
        // 1e-3 slack keeps the last step when the summed floats land just above toX.
        for (float x = 0.1f; x <= toX + 1e-3f; x += 0.1f) Run.Drive(scene, x);
    }

    [Fact]
    public void DriftingAcrossTheLaneRaisesEachStatusInTurn()
    {
        var (scene, raised) = Start("LKA=ACTIVATE", "SCENARIO=HIGHWAY");
        DriftRight(scene, 2.8f);
        // Each status is recorded once across many frames, so events come only on a change; LKA
        // stays enabled even when it no longer works.
        Assert.Equal(new[] { LKAStatus.ON_LANE, LKAStatus.CLOSE_TO_LANE_LIMIT, LKAStatus.OFF_LANE, LKAStatus.NOT_WORKING }, raised);
        Assert.True(scene.Lka.IsLKAEnabled);
    }

    [Fact]
    public void DeactivationRaisesInactiveAndReactivationResumes()
    {
        var (scene, raised) = Start("LKA=ACTIVATE", "SCENARIO=CITY");
        scene.Lka.SetLKAActivation(false);
        Run.Drive(scene, 1.2f);
        scene.Lka.SetLKAActivation(true);
        Run.Drive(scene, 0f);
        // Drifting to 1.2 while deactivated raises nothing after INACTIVE, and the first frame
        // after reactivation raises ON_LANE at the centre.
        Assert.Equal(new[] { LKAStatus.ON_LANE, LKAStatus.INACTIVE, LKAStatus.ON_LANE }, raised);
    }

    [Theory]
    [InlineData("LKA=OFF", "SCENARIO=HIGHWAY")]
    [InlineData("LKA=ACTIVATE", "SCENARIO=QUARRY")]
    [InlineData("LKA=ACTIVATE")]
    public void WithoutActivateOrTrafficLanesLkaIsDisabled(params string[] exerciseParameters)
    {
        List<LKAStatus> raised = null;
        ExampleScene scene = null;
        // The log covers the build and the first frame, where the disabled message is written;
        // deactivating afterwards raises no INACTIVE either.
        var log = Run.Log(() =>
        {
            (scene, raised) = Start(exerciseParameters);
            DriftRight(scene, 1.2f);
            scene.Lka.SetLKAActivation(false);
        });
        Assert.Contains("LKA is either disabled or scene doesn't have ITS", log);
        Assert.Empty(raised);
        Assert.False(scene.Lka.IsLKAEnabled);
    }

    private static LaneExitStatus CheckAt(ExampleScene scene, LaneExitDetector detector, float x, float z = 30f, TSLaneInfo lane = null)
    {
        scene.MoveCar(new Vector3(x, 0, z));
        detector.CheckLaneExitByWheels(lane ?? scene.Lanes[0], 0);
        return detector.LaneExitStatus;
    }

    [Fact]
    public void LaneExitComparesTheFrontWheelsOnTheCarsSideWithTheLaneLimits()
    {
        var scene = ExampleScene.Build(new string[0]);
        var detector = Run.Detector(scene, 0, 1, 2, 3);
        // These fit front wheels 0.8 m either side of the car, a lane limit 1.75 m from the centre
        // and a close band 0.3 m inside it: at 0.6 the right wheel is at 1.4 (on), at 0.8 at 1.6
        // (close), and at 1.0 at 1.8 (off).
        Assert.Equal(LaneExitStatus.ON_LANE, CheckAt(scene, detector, 0.6f));
        Assert.Equal(LaneExitStatus.CLOSE_TO_LANE_LIMIT, CheckAt(scene, detector, 0.8f));
        Assert.Equal(LaneExitStatus.OFF_LANE, CheckAt(scene, detector, 1.0f));
        Assert.Equal(LaneExitStatus.CLOSE_TO_LANE_LIMIT, CheckAt(scene, detector, -0.8f));
        Assert.Equal(LaneExitStatus.OFF_LANE, CheckAt(scene, detector, -1.0f));

        // Only the rear wheels: they are behind the car and never count.
        Assert.Equal(LaneExitStatus.ON_LANE, CheckAt(scene, Run.Detector(scene, 2, 3), 1.0f));
    }

    [Fact]
    public void AWheelOffTheLaneIsNotOverruledByALaterWheelCloseToTheLimit()
    {
        var scene = ExampleScene.Build(new string[0]);
        // Front right (off the lane at 3.2) is checked before front left (close, at 1.6).
        Assert.Equal(LaneExitStatus.OFF_LANE, CheckAt(scene, Run.Detector(scene, 1, 0), 2.4f));
    }

    [Fact]
    public void PedestrianOnlyAndDisabledLanesDoNotWork()
    {
        var scene = ExampleScene.Build(new string[0]);
        var detector = Run.Detector(scene, 0, 1);
        var lane = scene.Lanes[0];

        // A lane only for pedestrians and user_1 does not work for the car, and adding Cars lets
        // the check run.
        lane.vehicleTypeMask = (1 << (int)TSLaneInfo.VehicleType.Pedestrians) | (1 << (int)TSLaneInfo.VehicleType.user_1);
        Assert.Equal(LaneExitStatus.NOT_WORKING, CheckAt(scene, detector, 1.0f));

        lane.vehicleTypeMask |= 1 << (int)TSLaneInfo.VehicleType.Cars;
        Assert.Equal(LaneExitStatus.OFF_LANE, CheckAt(scene, detector, 1.0f));

        lane.enableLKA = false;
        Assert.Equal(LaneExitStatus.NOT_WORKING, CheckAt(scene, detector, 0f));

        // A lane of fewer than two points does not work either.
        Assert.Equal(LaneExitStatus.NOT_WORKING, CheckAt(scene, detector, 0f, lane: new TSLaneInfo { points = lane.points.Take(1).ToArray() }));
    }

    [Fact]
    public void OverAConnectorTheLaneIsTakenFromItsBoundsUnlessItIsAJunction()
    {
        var scene = ExampleScene.Build(new string[0]);
        var detector = Run.Detector(scene, 0, 1);
        var lane = scene.Lanes[0];
        var connector = lane.connectors[0];
        // Lays the connector from (0, 0, 101), going 3 m right for every 4 m along, then
        // re-analyses the lane so its bounds follow; at z = 107 the connector line is at x = 4.5.
        for (int i = 0; i < connector.points.Length; i++) connector.points[i].point = new Vector3(i * 3f, 0, 101f + i * 4f);
        new LaneAnalyzer().AnalyzeAdjacentLanes(lane);

        // Beyond the lane's end, on the connector bending right: on its line, then off it.
        Assert.Equal(LaneExitStatus.ON_LANE, CheckAt(scene, detector, 4.5f, 107f));
        Assert.Equal(LaneExitStatus.OFF_LANE, CheckAt(scene, detector, 1.5f, 107f));

        // A second connector turning left makes a junction, and then the same point 3 m off the
        // connector line counts as on the lane.
        lane.connectors = new[] { connector, new TSLaneConnector { direction = TSLaneConnector.Direction.Left, points = connector.points } };
        new LaneAnalyzer().AnalyzeAdjacentLanes(lane);
        Assert.Equal(LaneExitStatus.ON_LANE, CheckAt(scene, detector, 1.5f, 107f));
    }

    [Theory]
    [InlineData("AAGG", WheelContactState.ONTRACK)]
    [InlineData("AGGG", WheelContactState.OFFTRACK)]
    [InlineData("A---", WheelContactState.ONTRACK)]
    [InlineData("----", WheelContactState.NOT_VALID)]
    public void WheelContactNeedsHalfTheGroundedWheelsOnAsphalt(string grounds, WheelContactState expected)
    {
        var scene = ExampleScene.Build(new string[0]);
        // A marks asphalt, G grass and - no ground material; wheels without a material are left
        // out, and two of four on asphalt still count as on track.
        for (int i = 0; i < 4; i++)
            scene.Wheels[i].groundMaterial = grounds[i] == 'A' ? scene.Asphalt : grounds[i] == 'G' ? scene.Grass : null;
        var detector = new WheelContactDetector();
        detector.CheckWheelsContact(scene.Wheels);
        Assert.Equal(expected, detector.WheelContactState);
    }

    [Theory]
    [InlineData(-1, -1, -1, -1, LaneAdjacencyStatus.IsolatedLane)]
    [InlineData(4, -1, -1, -1, LaneAdjacencyStatus.HasLeftLaneOnly)]
    [InlineData(-1, -1, -1, 2, LaneAdjacencyStatus.HasRightLaneOnly)]
    [InlineData(-1, 3, 1, -1, LaneAdjacencyStatus.HasBothLanes)]
    public void AdjacencyComesFromLinksOrParallelLanes(int linkLeft, int linkRight, int parallelLeft, int parallelRight, LaneAdjacencyStatus expected)
    {
        var lane = ExampleScene.Build(new string[0]).Lanes[0];
        // -1 means no link or parallel lane on that side; any other index, from a link or from the
        // first point's parallel lane, counts for that side.
        lane.laneLinkLeft = linkLeft;
        lane.laneLinkRight = linkRight;
        lane.points[0].leftParalelLaneIndex = parallelLeft;
        lane.points[0].rightParalelLaneIndex = parallelRight;
        new LaneAnalyzer().AnalyzeAdjacentLanes(lane);
        Assert.Equal(expected, lane.laneAdjacencyStatus);
    }

    [Fact]
    public void ConnectorBoundsAreAddedOnceHoweverOftenTheLaneIsAnalysed()
    {
        var lane = ExampleScene.Build(new string[0]).Lanes[0];
        var analyzer = new LaneAnalyzer();
        // Two analyzer instances and three passes still leave three bounds, each 3.5 m wide, so
        // the once-only guard does not depend on the analyzer instance.
        analyzer.AnalyzeAdjacentLanes(lane);
        new LaneAnalyzer().AnalyzeAdjacentLanes(lane);
        analyzer.AnalyzeAdjacentLanes(lane);
        Assert.Equal(3, lane.laneBounds.Count);
        Assert.All(lane.laneBounds, b => Assert.Equal(3.5f, Vector3.Distance(b.leftBound, b.rightBound), 3));
    }
}
