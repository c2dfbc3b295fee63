// Stand-in for UnityEngine.AndroidJavaObject: a handle on a Java object. The only Java object here
// is the game's activity (UnityPlayerActivity), so every instance call goes to it.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            UnityPlayerActivity.Call(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)UnityPlayerActivity.Call(methodName, args);
        }
    }
}
