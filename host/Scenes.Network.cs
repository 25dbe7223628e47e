using UnityEngine;

public static partial class Scenes
{
    /// <summary>The network test screen: its OnGUI buttons start a server and join it.</summary>
    private static void BuildNetwork()
    {
        var test = new GameObject("NetworkTest");
        test.AddComponent<ServerTest>();
        test.AddComponent<ClientTest>().ship = Engine.CreatePrefab("ship");
        test.AddComponent<sterowanie>();
        new GameObject("Ships");
    }
}
