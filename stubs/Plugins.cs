// Stand-ins for the engine's editor and script plug-ins: TMPro's TextMeshProUGUI (a text label),
// Sirenix.OdinInspector's DrawWithUnity attribute, MovementEffects' Timing (a coroutine runner)
// and MojoSharp's Context (only named by a contract).
using System;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }
}

namespace Sirenix.OdinInspector
{
    public class DrawWithUnityAttribute : Attribute { }
}

namespace MovementEffects
{
    public class Timing : MonoBehaviour { }
}

namespace MojoSharp.Context
{
    public class Context { }
}
