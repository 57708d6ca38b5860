// Plain stand-in for Odin Inspector (Sirenix.OdinInspector), which can't be had here.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject { }
}
