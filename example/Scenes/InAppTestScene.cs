/// <summary>
/// The debug overlay (a log bar along the bottom) and the in-app test buttons down the top left.
/// </summary>
public static class InAppTestScene
{
    public static void Build()
    {
        SceneObjects.Object("DebugHandler").AddComponent<DebugHandler>();
        SceneObjects.Object("InAppTestGUI").AddComponent<InAppTestGUI>();
    }
}
