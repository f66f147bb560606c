// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass / AndroidJavaObject): there is no
// Android device, so the static field "currentActivity" is null and every other Java call throws
// UnityException.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }

        public void Call(string methodName, params object[] args) => throw NoDevice(methodName);

        public T Call<T>(string methodName, params object[] args) => throw NoDevice(methodName);

        public void CallStatic(string methodName, params object[] args) => throw NoDevice(methodName);

        public T CallStatic<T>(string methodName, params object[] args) => throw NoDevice(methodName);

        public void Dispose() { }

        internal static UnityException NoDevice(string member) =>
            new UnityException("No Android device: Java member '" + member + "' is not reachable.");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? default(T) : throw NoDevice(fieldName);
    }
}
