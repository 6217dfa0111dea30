// Stand-in for Unity Standard Assets' WaterBase: the component type that Displace requires.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class WaterBase : MonoBehaviour { }
}
