// Stand-in for the steering wheel devices: the DirectInput wrapper (SimuZen.Hardware.SteeringWheel
// DIWrapper), which lists the wheels plugged in, and the wheel's device input component
// (JALTALOR_VPWheelDeviceInput), which passes a device's steering to its vehicle's data bus. No
// wheel is plugged in until PlugIn is called.
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace SimuZen.Hardware.SteeringWheel
{
    public struct DIDEVICEINSTANCE
    {
        public string instanceName;
        public string productName;
    }

    public static class DIWrapper
    {
        private static readonly List<DIDEVICEINSTANCE> devices = new List<DIDEVICEINSTANCE>();

        public static void PlugIn(string instanceName, string productName) =>
            devices.Add(new DIDEVICEINSTANCE { instanceName = instanceName, productName = productName });

        public static void UnplugAll() => devices.Clear();

        public static int GetNumDevices() => devices.Count;

        public static bool GetDeviceInfo(int index, out DIDEVICEINSTANCE device)
        {
            bool found = index >= 0 && index < devices.Count;
            device = found ? devices[index] : default;
            return found;
        }
    }
}

public class JALTALOR_VPWheelDeviceInput : VehicleBehaviour
{
    public int deviceIndex;

    /// <summary>Steering from the device at deviceIndex, -1 to 1, onto data bus channel (0, 0) in ten-thousandths.</summary>
    public void SetInput(float steerWheel)
    {
        int value = (int)System.Math.Round(steerWheel * 10000f);
        GetComponentInParent<VehicleBase>().data.Set(0, 0, value);
        Debug.Log($"[WheelDeviceInput] device {deviceIndex} steer {steerWheel} -> data bus (0,0) = {value}");
    }
}
