/// <summary>
/// Build index 0: the object that runs the start-up, stays, and loads build index 1.
/// </summary>
public static class ApplicationStateManagerScene
{
    public static void Build()
    {
        SceneObjects.Object("ApplicationStateManager").AddComponent<Managers.ApplicationStateManager>();
    }
}
