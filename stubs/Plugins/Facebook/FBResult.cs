// Stand-in for the Facebook SDK 5.x FBResult: the reply text, or an error.
public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}
