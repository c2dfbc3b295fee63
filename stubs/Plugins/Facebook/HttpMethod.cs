// Stand-in for the Facebook SDK 5.x request method.
namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST
    }
}
