// Stand-in for Unity's Android bridge (UnityEngine): AndroidJavaClass / AndroidJavaObject stand for the Java side of
// the build's channel (the activity). Every call by name goes through AndroidJavaObject.HandleCall, the one place where
// the stand-in's Java side answers; for now it records nothing and answers the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal readonly string className;

        // The Java side: handles a call of `methodName` (a method, or a static field for GetStatic) on `target`.
        internal static object HandleCall(AndroidJavaObject target, string methodName, object[] args, Type returnType)
        {
            if (returnType == typeof(AndroidJavaObject)) return new AndroidJavaObject(target.className + "." + methodName);
            return returnType != null && returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
        }

        public void Call(string methodName, params object[] args) => HandleCall(this, methodName, args, null);
        public void CallStatic(string methodName, params object[] args) => HandleCall(this, methodName, args, null);
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) =>
            (ReturnType)HandleCall(this, methodName, args, typeof(ReturnType));
        public FieldType GetStatic<FieldType>(string fieldName) => (FieldType)HandleCall(this, fieldName, null, typeof(FieldType));

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
