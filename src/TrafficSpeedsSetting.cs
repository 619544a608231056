/*
 * Stores a serializable list of id and speed pairs as a scenery setting, without any lookup logic.
 */
using System.Collections.Generic;
using TellaDor.Services.SceneryService;
using UnityEngine;

public class TrafficSpeedsSetting : ScenerySetting
{
    [System.Serializable]
    public struct TrafficSpeeds
    {
        public int id;
        public int speed;
    }
    public List<TrafficSpeeds> speeds;
}
