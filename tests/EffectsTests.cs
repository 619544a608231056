/*
 * Checks the vehicle effects in the example scene. Dust emits or not by speed, daytime and
 * weather, and some setups remove the dust component. Overheating smoke is spawned on the car,
 * played, stopped and played again.
 */
using System.Linq;
using SimuZen.Services;
using SimuZen.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics.Descriptors;
using Xunit;
using static EnvironmentParams;

public class EffectsTests
{
    [Fact]
    public void DustEmitsAboveTheSpeedLimitByDayInClearOrCloudyWeather()
    {
        var scene = ExampleScene.Build(new string[0]);
        Run.Step();
        var dust = scene.Car.GetComponentInChildren<ParticleSystem>();
        Assert.Equal("DustPivot", dust.transform.parent.name);
        // The dust sits under its pivot, 0.2 m up and 2 m behind the car's position.
        Assert.Equal(scene.Car.transform.position + new Vector3(0, 0.2f, -2f), dust.transform.position);
        var environment = (EnvironmentService)scene.Start.Container.Resolve<IEnvironmentService>();

        // Sets the vehicle's speed, steps one frame and reports whether dust emission is on.
        bool EmitsAt(float speed)
        {
            scene.VehicleBase.speed = speed;
            Run.Step();
            return dust.emission.enabled;
        }

        // The scene's starting environment gives no dust even at 5; in clear weather by day, the
        // threshold lies between 0.8333 and 0.84.
        Assert.False(EmitsAt(5f));
        environment.Configure(TDaytime.DAY, TWeather.CLEAR_SKIES);
        Assert.False(EmitsAt(0.8333f));
        Assert.True(EmitsAt(0.84f));
        environment.Configure(TDaytime.DAY, TWeather.CLOUDY);
        Assert.True(EmitsAt(5f));
        environment.Configure(TDaytime.NIGHT, TWeather.CLEAR_SKIES);
        // Switching to night turns emission off as soon as Configure returns, before any frame is
        // stepped.
        Assert.False(dust.emission.enabled);
        Assert.False(EmitsAt(5f));
        environment.Configure(TDaytime.DAY, TWeather.RAIN);
        Assert.False(EmitsAt(5f));
    }

    [Theory]
    [InlineData("\"asphaltGround\": \"NONE\"", "\"asphaltGround\": \"ASPHALT\"")]
    [InlineData("[ \"DIRT\", \"GRAVEL\" ]", "[ ]")]
    [InlineData(null, null)]
    public void DustIsRemovedOnAsphaltSceneryWithoutAllowedGroundsOrWithoutItsDescriptor(string setting, string replacement)
    {
        var scene = ExampleScene.Build(new string[0]);
        // The first two rows edit a copy of the settings file, giving asphalt scenery or then an
        // empty list of allowed grounds; the null row removes the dust descriptor from the car
        // instead.
        if (setting != null) scene.Start.settingsFile = Run.SettingsWith(setting, replacement);
        else Object.DestroyImmediate(scene.Car.GetComponent<DustParticleDescriptor>());
        Run.Step();
        Assert.Null(scene.Car.GetComponent<DustParticleComponent>());
        Assert.Null(scene.Car.GetComponentInChildren<ParticleSystem>());
    }

    [Fact]
    public void OverheatingSmokeSpawnsOnceAtItsPlaceOnTheVehiclePlaysAndStops()
    {
        var scene = ExampleScene.Build(new string[0]);
        Run.Step();
        var descriptor = scene.Car.GetComponent<OverHeatSmokeDescriptor>();
        var overheating = new OverHeatingEvent();
        overheating.Init(descriptor, scene.Car.transform, scene.Start.Container.Resolve<IGameObjectCreationService>());
        ParticleSystem[] Smoke() => scene.Car.GetComponentsInChildren<ParticleSystem>().Where(p => p.name == "Smoke").ToArray();

        overheating.FireSmokeEvent();
        var smoke = Smoke().Single();
        Assert.Equal(scene.Car.transform, smoke.transform.parent.parent);
        Assert.Equal(descriptor.smokePosition, smoke.transform.parent.localPosition);
        Assert.True(smoke.isEmitting);

        overheating.StopSmokeEvent();
        Assert.False(smoke.isPlaying);
        Assert.False(smoke.isEmitting);

        // Firing again reuses the same smoke system rather than spawning a second one.
        overheating.FireSmokeEvent();
        Assert.Same(smoke, Smoke().Single());
        Assert.True(smoke.isEmitting);
    }
}
