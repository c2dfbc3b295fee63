// Stand-in for the Facebook SDK 5.x callback that shows or hides the game behind a dialog.
public delegate void HideUnityDelegate(bool isGameShown);
