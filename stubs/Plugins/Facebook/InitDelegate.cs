// Stand-in for the Facebook SDK 5.x callback of FB.Init.
public delegate void InitDelegate();
