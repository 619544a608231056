/*
 * Base for controls that keep a value in 0..1 alongside a raw value mapped between min and max.
 * Subclasses compute the normalized value and call Update, and SetNormalizedValue recomputes
 * RawValue each time it stores a new normalized value.
 */
using UnityEngine;

public abstract class NormalizedControl
{
	public float min, max;

	public float NormalizedValue { get; protected set; }
	
	public float RawValue { get; protected set; }

	public virtual void Init() { }

	protected void Update()
	{
		float newNormalizedValue = CalculateNormalizedValue();

		SetNormalizedValue(newNormalizedValue);
	}

	protected abstract float CalculateNormalizedValue();

	protected void SetNormalizedValue(float newNormalizedValue)
	{
		NormalizedValue = newNormalizedValue;

		RawValue = CalculateRawValue();
	}

	private float CalculateRawValue()
	{
		// With min 10, max 20 and a normalized value of 0.25, RawValue is 12.5.
		return Mathf.Lerp(min, max, NormalizedValue);
	}

	//Uses Reset() instead of constructor for GUI accessibility
	public void Reset()
	{
		min = 0;
		max = 1;

		NormalizedValue = 0;

		RawValue = 0;
	}

	public void ResetValues()
	{
		NormalizedValue = 0;
		RawValue = 0;
	}
}
