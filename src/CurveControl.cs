/*
 * Turns a normalized time into NormalizedControl's value through an AnimationCurve, clamping both
 * the time and the curve output to 0..1; with no curve assigned the value is 0.
 */
using UnityEngine;

[System.Serializable]
public class CurveControl : NormalizedControl
{
	public AnimationCurve normalizedCurve;

	private float normalizedTime;
	

	public void Update(float normalizedTime)
	{
		this.normalizedTime = normalizedTime;
		
		base.Update();
	}

	protected override float CalculateNormalizedValue()
	{
		return Evaluate(normalizedTime);
	}

	public float Evaluate(float t)
	{
		t = Mathf.Clamp01(t);

		if (normalizedCurve != null) return Mathf.Clamp01(normalizedCurve.Evaluate(t));
		
		return 0;
	}

	public new void Reset()
	{
		base.Reset();

		normalizedCurve = AnimationCurve.Linear(0, 0, 1, 1);

		Update(0);
	}
}
