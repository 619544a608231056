/*
 * Drives a spreader rig's configurable joints from inspector sliders. Each physics step it pushes
 * every slider into the matching joint target, so edits take effect live. Rotations are Euler
 * angles about each joint's local X axis, extensions set target positions, and the two spreader
 * legs move in opposite directions.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpreaderController : MonoBehaviour
{
	[Header("Pieces")]
	public ConfigurableJoint arm;
	public ConfigurableJoint armExt;
	public ConfigurableJoint rotorA;
	public ConfigurableJoint rotorB;
	public ConfigurableJoint spreaderRight;
	public ConfigurableJoint spreaderLeft;
	public List<ConfigurableJoint> twistLockList;

	[Header("Controllers")]
	[Range(0, 45)]
	public float armRotation;

	[Range(-1, 1)]
	public float armExtension;

	[Range(90, 0)]
	public float spreaderRotorA;

	[Range(0, 1080)]
	public float spreaderRotorB;

	[Range(-0.5f, 0.5f)]
	public float spreaderExtension;

	[Range(0, 90)]
	public float twistLock;

	// Use this for initialization
	void Start()
	{

	}

	void FixedUpdate()
	{
		ArmRotation();
		ArmExtension();
		RotorA();
		RotorB();
		SpreaderExtension();
		TwistLock();
	}

	void ArmRotation()
	{
		Quaternion rotar = new Quaternion();
		rotar.eulerAngles = new Vector3(armRotation, 0, 0);
		arm.targetRotation = rotar;
	}

	void ArmExtension()
	{
		armExt.targetPosition = new Vector3(0, 0, armExtension);

	}

	void RotorA()
	{
		Quaternion rotar = new Quaternion();
		rotar.eulerAngles = new Vector3(spreaderRotorA, 0, 0);
		rotorA.targetRotation = rotar;
	}

	void RotorB()
	{
		Quaternion rotar = new Quaternion();
		// The quaternion keeps only the angle modulo 360, so across the 0..1080 range 90, 450 and
		// 810 give the same target rotation.
		rotar.eulerAngles = new Vector3(spreaderRotorB, 0, 0);
		rotorB.targetRotation = rotar;
	}

	void SpreaderExtension()
	{
		spreaderRight.targetPosition = new Vector3(spreaderExtension, 0, 0);
		// Mirrored on X: an extension of 0.3 sets the right leg to +0.3 and the left leg to -0.3.
		spreaderLeft.targetPosition = new Vector3(spreaderExtension * -1, 0, 0);
	}

	void TwistLock()
	{
		Quaternion rotar = new Quaternion();
		rotar.eulerAngles = new Vector3(twistLock, 0, 0);
		// Every twist lock gets the same rotation; an empty list sets nothing.
		for (int i = 0; i < twistLockList.Count; i++)
		{
			twistLockList[i].targetRotation = rotar;
		}
	}

}
