/*
 * xUnit tests for the vehicle parts and the scenery settings. Every test first builds an example
 * scene with no arguments, then adds components to GameObjects or reads the scene. It advances the
 * simulation with Run.Step and asserts on component state, raised events, log text or resolved
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SimuZen.Configuration;
using SimuZen.Services.Network;
using SimuZen.Services.Network.Messages;
using SimuZen.Services.SceneryService;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class VehiclePartsTests
{
    [Fact]
    public void ChainsFollowTheirPropertyAndTheNetworksBoolMessagesOnly()
    {
        ExampleScene.Build(new string[0]);
        var chainsObject = new GameObject("Chains");
        var chains = chainsObject.AddComponent<Chains>();
        var raised = new List<bool>();
        // Each OnChains invocation is appended to raised, so the final assertion checks both how
        // many events fired and in what order.
        chains.OnChains += raised.Add;

        chains.EnabledChains = true;
        chainsObject.SendMessage("onEvent", new SingleBoolNetMessage { value = false });
        Assert.False(chains.EnabledChains);
        // A plain BaseNetMessage must leave EnabledChains at false and raise nothing, which is why
        // raised ends with only three entries.
        chainsObject.SendMessage("onEvent", new BaseNetMessage());
        Assert.False(chains.EnabledChains);
        chainsObject.SendMessage("onEvent", new SingleBoolNetMessage { value = true });
        Assert.True(chains.EnabledChains);
        // The expected sequence is true from the property set, false from the first bool message
        // and true from the second.
        Assert.Equal(new[] { true, false, true }, raised);
    }

    [Fact]
    public void TheSpreadersJointsFollowItsFieldsEachFixedStep()
    {
        ExampleScene.Build(new string[0]);
        var spreaderObject = new GameObject("Spreader");
        // The object is deactivated while its joints are assigned and reactivated afterwards, so
        // the controller becomes active only once every joint reference is set.
        spreaderObject.SetActive(false);
        var spreader = spreaderObject.AddComponent<SpreaderController>();
        ConfigurableJoint Joint() => new GameObject().AddComponent<ConfigurableJoint>();
        spreader.arm = Joint(); spreader.armExt = Joint(); spreader.rotorA = Joint(); spreader.rotorB = Joint();
        spreader.spreaderRight = Joint(); spreader.spreaderLeft = Joint();
        spreader.twistLockList = new List<ConfigurableJoint> { Joint(), Joint() };
        spreaderObject.SetActive(true);

        spreader.armRotation = 30f;
        spreader.armExtension = -0.5f;
        spreader.spreaderRotorA = 45f;
        spreader.spreaderRotorB = 720f;
        spreader.spreaderExtension = 0.3f;
        spreader.twistLock = 90f;
        // One step is enough for the joints to take their targets from the fields.
        Run.Step();

        Assert.Equal(Quaternion.Euler(30f, 0, 0), spreader.arm.targetRotation);
        Assert.Equal(new Vector3(0, 0, -0.5f), spreader.armExt.targetPosition);
        Assert.Equal(Quaternion.Euler(45f, 0, 0), spreader.rotorA.targetRotation);
        Assert.Equal(Quaternion.Euler(720f, 0, 0), spreader.rotorB.targetRotation);
        Assert.Equal(new Vector3(0.3f, 0, 0), spreader.spreaderRight.targetPosition);
        // The left spreader receives the negated extension, so 0.3 becomes -0.3.
        Assert.Equal(new Vector3(-0.3f, 0, 0), spreader.spreaderLeft.targetPosition);
        Assert.All(spreader.twistLockList, j => Assert.Equal(Quaternion.Euler(90f, 0, 0), j.targetRotation));
    }

    /// <summary>
    /// With the modifier enabled, four adjustments are logged at two seconds and eight in total by
    /// four seconds. When it is disabled, none are logged.
    /// </summary>
    [Theory]
    [InlineData(true, 4, 8)]
    [InlineData(false, 0, 0)]
    public void ALoadChangeAdjustsEverySuspensionTwoAndFourSecondsLater(bool enabled, int after2s, int after4s)
    {
        var scene = ExampleScene.Build(new string[0]);
        Run.Step();
        var cargo = scene.Car.GetComponent<Cargo>();
        new SuspensionModifier { enabled = enabled }.Setup(scene.VehicleBase, cargo);
        // Counts the "adjusted" log lines written during that step only, so each call reports just
        // its own interval.
        int Adjusted(float seconds) => Regex.Matches(Run.Log(() => Run.Step(seconds)), "adjusted").Count;

        Assert.Equal(0, Adjusted(1f));
        cargo.Load = 1500f;
        Assert.Equal(0, Adjusted(1.9f));
        Assert.Equal(after2s, Adjusted(0.1f));
        Assert.Equal(0, Adjusted(1.9f));
        // Subtracting after2s isolates the adjustments logged at the four-second mark, for example
        // 8 - 4 = 4.
        Assert.Equal(after4s - after2s, Adjusted(0.1f));
        Assert.Equal(0, Adjusted(3f));
    }

    [Fact]
    public void SolversLinkTheVehicleWrapperAndTheTruckToItsTrailer()
    {
        var scene = ExampleScene.Build(new string[0]);
        Assert.Same(scene.VehicleBase, scene.Vehicle.VehicleBase);

        var truck = new GameObject("Truck").AddComponent<MotorVehicle>();
        var trailer = new GameObject("Trailer").AddComponent<Trailer>();
        new GameObject("Solver").AddComponent<TruckTrailerSolver>();
        Run.Step();
        // After one step, the truck is expected to be linked to the trailer through VehicleBehind.
        Assert.Same(trailer, truck.VehicleBehind);
    }

    [Fact]
    public void TheSceneryServesItsSettingsAssets()
    {
        var scene = ExampleScene.Build(new string[0]);
        Run.Step();
        var configuration = scene.Start.Container.Resolve<IConfiguration>();
        var traffic = configuration.GetSetting<TrafficSetting>();
        Assert.Equal(40, traffic.amount);
        Assert.Equal(445f, traffic.maxDistance);
        Assert.Empty(traffic.VehiclesIds);
        Assert.NotNull(configuration.GetSetting<TrafficSpeedsSetting>());
        // The expected grounds are compared in order.
        Assert.Equal(new[] { "DIRT", "GRAVEL" }, configuration.GetSetting<BasicScenerySetting>().allowedGrounds);
    }
}
