// Stand-in for UnityEngine.AndroidJavaClass: a handle on a Java class. Static calls and fields are
// answered by the stand-in device (UnityPlayerActivity); a class it does not know throws on use.
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            UnityPlayerActivity.CallStatic(className, methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)UnityPlayerActivity.GetStatic(className, fieldName);
        }
    }
}
