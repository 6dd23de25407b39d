// Stand-in for the Unity engine's inspector attributes (no engine on this machine); they only mark
// fields here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
