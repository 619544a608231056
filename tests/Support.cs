using System;
using System.IO;
using System.Linq;
using EngineStandIn;
using UnityEngine;
using VehicleDynamics.Components;
using Xunit;

// The engine stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    public const float Dt = 0.1f;

    public static void Step(float seconds = Dt)
    {
        for (float t = 0; t < seconds - 1e-4f; t += Dt) EngineLoop.Step(Dt);
    }

    /// <summary>Moves the car half a metre along its lane to x, and steps a frame.</summary>
    public static void Drive(ExampleScene scene, float x)
    {
        scene.MoveCar(new Vector3(x, 0, scene.Car.transform.position.z + 0.5f));
        Step();
    }

    /// <summary>A lane exit detector for the car, with the settings' lane width and margin, over the wheels given.</summary>
    public static LaneExitDetector Detector(ExampleScene scene, params int[] wheels) =>
        new LaneExitDetector(3.5f, 0.3f, scene.Vehicle.Model3D, wheels.Select(i => (IWheelState)scene.Wheels[i]).ToArray());

    /// <summary>What the scripts log while the action runs.</summary>
    public static string Log(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>A copy of the shipped settings file with one text replaced.</summary>
    public static string SettingsWith(string text, string replacement)
    {
        var shipped = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        Assert.Contains(text, shipped);
        var path = Path.Combine(Path.GetTempPath(), $"settings-{Guid.NewGuid():N}.json");
        File.WriteAllText(path, shipped.Replace(text, replacement));
        return path;
    }
}
