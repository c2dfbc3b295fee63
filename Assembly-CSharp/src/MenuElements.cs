/*
 * Start caps the frame rate at 60, subscribes to the leaderboard-loaded event and shows the
 * selected team's flag. When the leaderboard loads, the first three entry titles are set to 1, 2
 * and 3.
 */
using System;
using RalroRo.Helpers;
using UnityEngine;

public class MenuElements : MonoBehaviour {
  public GUITexture CountryChangeBlock;
  public GameObject DownBlock;
  public GUITexture FacebookText;
  public GUITexture HowToButton;
  public ResultMenuElement LatestResult;
  public LeaderBoardMenuElement LeaderBoard1;
  public LeaderBoardMenuElement LeaderBoard2;
  public LeaderBoardMenuElement LeaderBoard3;
  public GUITexture LeaderBoardBlock;
  public LeaderBoardMenuElement LeaderBoardOwn;
  public GUITexture OptionsButton;
  public ExtendedGUITexture SelectedTeamFlag;
  public GUITexture SettingsButton;
  public GUITexture ShopButton;
  public GameObject UpperBlock;
  public CyriTiaGUIPanel GUIPanel;
  public CyriTiaGUIBase CountryChangeFlag;
  public CyriTiaGUIBase LeaderBoard;

  private void Start() {
    Application.targetFrameRate = 60;
    LeaderBoardManager.OnLeaderBoardLoaded += OnLeaderBoardLoaded;
    Refresh();
  }

  private void Refresh() {
    
    // The flag comes from the team keyed by the stored SelectedTeam, so that key must be present
    // in TeamsDictionary.
    CountryChangeFlag.SetTexture(Teams.Instance.TeamsDictionary[StorageManager.Data<UserData>().SelectedTeam].Flag);
  }

  private void OnLeaderBoardLoaded() {
    FillLeaderBoard();
    RefreshLatestResult();
  }

  private void OnDataLoaded(Type type) {
    RefreshLatestResult();
  }

  private void Update() {

  }

  private void StartGame() {
    StorageManager.Data<UserData>().EnemyTeam = Teams.RandomKey();
    // EnemyTeam is set before Play starts, and the coroutine runs on GameControl's instance, so
    // that object owns it rather than this menu.
    GameControl.instance.StartCoroutine(GameControl.instance.Play());
  }

  private void FillLeaderBoard() {
    LeaderBoard["LeaderBoardElement"]["Title"].SetText("1");
    LeaderBoard["LeaderBoardElement1"]["Title1"].SetText("2");
    LeaderBoard["LeaderBoardElement2"]["Title2"].SetText("3");
  }

  private void RefreshLatestResult() {
  }

  private void OnDestroy() {
    // Removes the handler added in Start, so the event no longer calls into this destroyed
    // component.
    LeaderBoardManager.OnLeaderBoardLoaded -= OnLeaderBoardLoaded;
  }
}
