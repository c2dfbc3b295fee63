// Stand-in for the Facebook SDK 5.x callback of a request.
public delegate void FacebookDelegate(FBResult result);
