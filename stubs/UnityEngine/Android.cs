// Stand-in for the Unity engine: the Android bridge. There is no device here: a call does nothing and answers
// null, zero or false. The player's activity (UnityPlayer.currentActivity) is a plain object whose calls do the
// same; what a device would answer to the game's callbacks (the date picker's GetAndroidMsgYear/Month/Day, ...)
// the player's `send` plays.
using System;

namespace UnityEngine
{
    public struct jvalue
    {
        public bool z;
        public byte b;
        public char c;
        public short s;
        public int i;
        public long j;
        public float f;
        public double d;
        public IntPtr l;
    }

    public sealed class AndroidJNI
    {
        public static IntPtr FindClass(string name) { return IntPtr.Zero; }
        public static IntPtr NewGlobalRef(IntPtr obj) { return IntPtr.Zero; }
        public static void DeleteLocalRef(IntPtr obj) { }
        public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public ReturnType GetStatic<ReturnType>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(ReturnType) == typeof(AndroidJavaObject))
                return (ReturnType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            return default(ReturnType);
        }
        public void CallStatic(string methodName, params object[] args) { }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
        public void Dispose() { }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
