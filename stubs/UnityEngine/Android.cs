// Stand-in for Unity's Android bridge (UnityEngine): AndroidJavaClass / AndroidJavaObject stand for the Java side of
// the build's channel (the activity). Every call by name goes through AndroidJavaObject.HandleCall, the one place where
// the stand-in's Java side answers: `login` signs in the user named by SignInUserId, answering on the next frame with
// OnAndroidMessageNew("AndLog_<id>") sent to the scene's objects, as the activity's UnitySendMessage would; `logout`
// answers OnAndroidMessageNew("AndLogout_<id>") the same way; `onBackPressed` ends the program as the activity's back
// does (Application.Quit); a payment (`buy`) is never made, so it never answers paid; every other call does nothing
// and answers the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        internal readonly string className;

        /// <summary>The channel's user that `login` signs in (a setting of the host); null: the sign-in never answers.</summary>
        public static string SignInUserId;

        static readonly List<string> answers = new List<string>();

        // Sends the activity's answers to the scene's objects; PlayerLoop calls it at the start of each frame.
        internal static void DeliverAnswers()
        {
            string[] pending;
            lock (answers)
            {
                pending = answers.ToArray();
                answers.Clear();
            }
            foreach (string answer in pending)
                foreach (GameObject go in PlayerLoop.liveObjects.ToArray())
                    go.SendMessage("OnAndroidMessageNew", answer, SendMessageOptions.DontRequireReceiver);
        }

        // The Java side: handles a call of `methodName` (a method, or a static field for GetStatic) on `target`.
        internal static object HandleCall(AndroidJavaObject target, string methodName, object[] args, Type returnType)
        {
            if (methodName == "login" && SignInUserId != null)
                lock (answers) answers.Add("AndLog_" + SignInUserId);
            if (methodName == "logout" && SignInUserId != null)
                lock (answers) answers.Add("AndLogout_" + SignInUserId);
            if (methodName == "onBackPressed") Application.Quit();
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
