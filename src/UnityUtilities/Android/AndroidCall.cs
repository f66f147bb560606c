/*
 * Thin helpers for calling Java through Unity's JNI bridge. An instance call reads a static field
 * of a class and calls a method on the object it holds, while a static call invokes the method on
 * the class itself. The short overloads target UnityPlayer.currentActivity. In the Windows editor
 * every helper returns at once, giving default(ReturnType) where a value is expected.
 */
using UnityEngine;

namespace UnityUtilities.Android
{
    public class AndroidCall
    {
        /// <summary>
        /// Only the Windows editor is skipped; any other non-Android platform still reaches
        /// AndroidJavaClass.
        /// </summary>
        public static ReturnType JavaCall<ReturnType>(string className, string objectName, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return default(ReturnType);
            }

            // Both the class and the field object are disposed when the call returns.
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(objectName))
            {
                // A null field value logs an error and yields default(ReturnType) instead of
                // calling on null.
                if (jo == null)
                {
                    Debug.LogError("获得不到Java对象");
                    return default(ReturnType);
                }

                return jo.Call<ReturnType>(methodName, args);
            }
        }

        public static void JavaCall(string className, string objectName, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>(objectName))
            {
                if (jo == null)
                {
                    Debug.LogError("获得不到Java对象");
                    return;
                }

                jo.Call(methodName, args);
            }
        }

        /// <summary>
        /// Calls the named method on the current Unity activity.
        /// </summary>
        public static ReturnType JavaCall<ReturnType>(string methodName, params object[] args)
        {
            return JavaCall<ReturnType>("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }

        public static void JavaCall(string methodName, params object[] args)
        {
            JavaCall("com.unity3d.player.UnityPlayer", "currentActivity", methodName, args);
        }

        /// <summary>
        /// Calls a static Java method; the class wrapper is disposed afterwards.
        /// </summary>
        public static ReturnType JavaStaticCall<ReturnType>(string className, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return default(ReturnType);
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                return jc.CallStatic<ReturnType>(methodName, args);
            }
        }

        public static void JavaStaticCall(string className, string methodName, params object[] args)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return;
            }

            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                jc.CallStatic(methodName, args);
            }
        }
    }
}
