/// <summary>
/// The debug overlay (a log bar along the bottom), the in-app test buttons down the top left, the
/// garbage collector's pacer and the empty unit test.
/// </summary>
public static class InAppTestScene
{
    public static void Build()
    {
        SceneObjects.Object("DebugHandler").AddComponent<DebugHandler>();
        SceneObjects.Object("InAppTestGUI").AddComponent<InAppTestGUI>();
        SceneObjects.Object("GarbageCollectManager").AddComponent<GarbageCollectManager>();
        SceneObjects.Object("UnitTest").AddComponent<UnitTest>();
    }
}
