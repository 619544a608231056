/*
 * Integrates an input over time into a normalized value that begins at start, and reports Delta as
 * the change in raw value per unit of dt for the last update.
 */
using UnityEngine;

[System.Serializable]
public class InputControl : NormalizedControl
{
	public float start, rate; //Load curve parameters
	public float Delta { get; protected set; } //Change in value

	private float input, dt, lastValue; //For calculating dependant variables

	public override void Init()
	{
		SetNormalizedValue(start);
	}

	public void Update(float input, float dt)
	{
		this.input = input;
		this.dt = dt;

		lastValue = RawValue;

		base.Update();

		Delta = (RawValue - lastValue) / dt;

	}

	protected override float CalculateNormalizedValue()
	{
		// With value 0.4, input 1, rate 0.1 and dt 0.5 the result is 0.45; results outside 0..1
		// are clamped.
		return Mathf.Clamp01(NormalizedValue + (input * rate * dt));
	}

	public new void Reset()
	{
		base.Reset();

		start = 0;
		rate = 0.1f;
	}
}
