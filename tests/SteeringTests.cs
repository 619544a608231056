/*
 * Checks where the steering input goes. With no matching wheel plugged in, or without the device
 * component, the shaped value goes to the vehicle's data bus. With a matching wheel, the device
 * input gets that device's index.
 */
using SimuZen.Hardware.SteeringWheel;
using UnityEngine;
using Xunit;

public class SteeringTests
{
    /// <summary>
    /// Devices stay plugged in only for the build and first frame, where the wheel is looked up,
    /// and are unplugged before the test steers.
    /// </summary>
    private static ExampleScene Start(string settingsFile = null, bool deviceComponent = true, params string[] wheelsPluggedIn)
    {
        DIWrapper.UnplugAll();
        foreach (var wheel in wheelsPluggedIn) DIWrapper.PlugIn(wheel, wheel);
        var scene = ExampleScene.Build(new string[0]);
        if (settingsFile != null) scene.Start.settingsFile = settingsFile;
        if (!deviceComponent) Object.DestroyImmediate(scene.Car.GetComponent<JALTALOR_VPWheelDeviceInput>());
        Run.Step();
        DIWrapper.UnplugAll();
        return scene;
    }

    private static int Steer(ExampleScene scene, float input)
    {
        scene.Steering.SetInput(input);
        return scene.VehicleBase.data.Get(0, 0);
    }

    [Fact]
    public void WithoutItsWheelTheShapedSteeringGoesToTheDataBus()
    {
        var scene = Start(null, true, "Simucube 2");
        scene.Steering.Init(0.02f, 0.5f, true);
        Assert.Equal(0, Steer(scene, 0.01f));
        Assert.Equal(0, Steer(scene, -0.019f));
        // Full lock of ±1 gives ±10000 on the bus, and inputs within 0.02 of zero give 0.
        Assert.Equal(5000, Steer(scene, 0.51f));
        Assert.Equal(-10000, Steer(scene, -1f));

        scene.Steering.Init(0.02f, 0.25f, false);
        Assert.Equal(1250, Steer(scene, 0.3f));
        Assert.Equal(-1250, Steer(scene, -0.3f));
        Assert.Equal(0, Steer(scene, 0.01f));
    }

    [Theory]
    [InlineData(null, "Simucube 2 Pro")]
    [InlineData("MOZA R12", "MOZA R12")]
    public void APluggedInWheelGetsTheInputWithItsDeviceIndex(string settingsName, string wheel)
    {
        var settings = settingsName == null ? null : Run.SettingsWith("Simucube 2 Pro", settingsName);
        // The wanted wheel is plugged in second, so its index is 1; the bus gets the input times
        // 10000 with no zone or shaping (0.01 gives 100, -0.3 gives -3000).
        var scene = Start(settings, true, "Other wheel", wheel);
        scene.Steering.Init(0.02f, 0.25f, false);
        Assert.Equal(100, Steer(scene, 0.01f));
        Assert.Equal(-3000, Steer(scene, -0.3f));
        Assert.Equal(1, scene.Car.GetComponent<JALTALOR_VPWheelDeviceInput>().deviceIndex);
    }

    [Fact]
    public void APluggedInWheelWithoutTheDeviceComponentFallsBackToTheDataBus()
    {
        var scene = Start(null, false, "Simucube 2 Pro");
        scene.Steering.Init(0.02f, 0.5f, true);
        Assert.Equal(0, Steer(scene, 0.01f));
        Assert.Equal(5000, Steer(scene, 0.51f));
    }
}
