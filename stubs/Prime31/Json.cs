// Stand-in for Prime31: the P31.Json namespace (JSON helpers), imported by the game but not used;
// it holds one internal placeholder type so that the namespace exists.
using UnityEngine;

namespace P31.Json
{
    internal static class JsonPlaceholder
    {
    }
}
