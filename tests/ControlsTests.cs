/*
 * Checks, with worked numbers, an input control that integrates input over time and a curve
 * control that maps its input through a curve, both clamped to their min and max.
 */
using UnityEngine;
using Xunit;

public class ControlsTests
{
    [Fact]
    public void InputControlIntegratesInputOverTimeWithinItsRange()
    {
        // Start 0.5 on the range 10 to 30 gives raw 20; the later 0.55 fits 0.5 + input 1 × rate
        // 0.1 × 0.5 s, and Delta 2 is that raw rise of 1 over 0.5 s.
        var control = new InputControl { min = 10f, max = 30f, start = 0.5f, rate = 0.1f };
        control.Init();
        Assert.Equal(20f, control.RawValue);

        control.Update(0f, 0.5f);
        Assert.Equal(0f, control.Delta);

        control.Update(1f, 0.5f);
        Assert.Equal(0.55f, control.NormalizedValue, 4);
        Assert.Equal(21f, control.RawValue, 3);
        Assert.Equal(2f, control.Delta, 3);

        for (int i = 0; i < 10; i++) control.Update(1f, 1f);
        Assert.Equal(30f, control.RawValue);
        Assert.Equal(0f, control.Delta);

        // From the top at 30, input -20 is expected to stop at 10, and Delta -20 is that drop of
        // 20 over one second.
        control.Update(-20f, 1f);
        Assert.Equal(0f, control.NormalizedValue);
        Assert.Equal(10f, control.RawValue);
        Assert.Equal(-20f, control.Delta, 3);
    }

    [Fact]
    public void CurveControlFollowsItsCurveClampedToItsRange()
    {
        var control = new CurveControl();
        control.Reset();
        control.min = 10f;
        control.max = 30f;
        control.Update(0.25f);
        Assert.Equal(0.25f, control.NormalizedValue, 4);
        Assert.Equal(15f, control.RawValue, 3);
        control.Update(2f);
        Assert.Equal(30f, control.RawValue);

        // This curve reaches 2 at 1, so 0.4 maps to 0.8, while 0.75 would give 1.5 and is expected
        // clamped to 1.
        control.normalizedCurve = AnimationCurve.Linear(0f, 0f, 1f, 2f);
        Assert.Equal(0.8f, control.Evaluate(0.4f), 4);
        Assert.Equal(1f, control.Evaluate(0.75f));

        control.normalizedCurve = null;
        control.Update(0.5f);
        Assert.Equal(10f, control.RawValue);
    }
}
