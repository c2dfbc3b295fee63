/*
 * Register maps sixteen scene names to their builders through EngineHost.AddScene, and First holds
 * the name of the first one registered.
 */
using UnityEngine;

/// <summary>
/// The scenes in build order: each builder makes the scene's objects and the field links its
/// scripts look up.
/// </summary>
public static class SceneList
{
    /// <summary>
    /// The same name as the first scene registered below.
    /// </summary>
    public static string First = "ApplicationStateManager";

    public static void Register()
    {
        EngineHost.AddScene("ApplicationStateManager", ApplicationStateManagerScene.Build);
        EngineHost.AddScene("Logo", LogoScene.Build);
        EngineHost.AddScene("Menu2", MenuScene.Build);
        EngineHost.AddScene("Loading", LoadingScene.Build);
        EngineHost.AddScene("main", MainScene.Build);
        EngineHost.AddScene("Options", OptionsScene.Build);
        EngineHost.AddScene("HowToPlay", HowToPlayScene.Build);
        EngineHost.AddScene("PopUps", PopUpsScene.Build);
        EngineHost.AddScene("InAppTest", InAppTestScene.Build);
        EngineHost.AddScene("ProFeatures", ProFeaturesScene.Build);
        EngineHost.AddScene("Shop", ShopScene.Build);
        EngineHost.AddScene("LeaderBoards", LeaderBoardsScene.Build);
        EngineHost.AddScene("CountrySelect", CountrySelectScene.Build);
        // LoadingScene gives two scenes: "Loading" through Build and "Loading_Menu" through
        // BuildMenu.
        EngineHost.AddScene("Loading_Menu", LoadingScene.BuildMenu);
        EngineHost.AddScene("PrepareMenu", PrepareMenuScene.Build);
        EngineHost.AddScene("LegacyMenu", LegacyMenuScene.Build);
    }
}
