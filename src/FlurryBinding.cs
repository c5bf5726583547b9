/// <summary>
/// Forwards analytics calls from C# to static methods of one Java plugin class through Unity's
/// Android Java bridge, and does nothing on any other platform. Each method opens a handle to that
/// Java class, calls the static method of the same purpose with its arguments, and releases the
/// handle when its using block ends. Only the two session methods also fetch the current Android
/// activity and pass it along. No state is kept on the C# side between calls.
/// </summary>
public class FlurryBinding
{
    public static void startSession(string apiKey)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            // The activity comes from UnityPlayer's static currentActivity field. The nested using
            // blocks dispose the three handles in reverse order, each releasing its Java
            // reference.
            using (UnityEngine.AndroidJavaClass UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (UnityEngine.AndroidJavaObject activity = UnityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity"))
                {
                    using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
                    {
                        // The API key goes first and the activity second, so this order must match
                        // the Java method's parameter list or the call will fail to find the
                        // method.
                        pluginClass.CallStatic("startSession", apiKey, activity);
                    }
                }
            }
        }
    }

    public static void endSession()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass UnityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (UnityEngine.AndroidJavaObject activity = UnityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity"))
                {
                    using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
                    {
                        // Unlike startSession, only the activity is passed here, with no key.
                        pluginClass.CallStatic("endSession", activity);
                    }
                }
            }
        }
    }

    public static void setContinueSessionMillis(long milliseconds)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                // The C# long is passed as a Java long, and the bridge chooses the Java signature
                // from the runtime types of the arguments.
                pluginClass.CallStatic("setContinueSessionMillis", milliseconds);
            }
        }
    }

    public static void logEvent(string eventName)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                pluginClass.CallStatic("logEvent", eventName);
            }
        }
    }

    public static void logTimedEvent(string eventName)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                pluginClass.CallStatic("logTimedEvent", eventName);
            }
        }
    }

    public static void endTimedEvent(string eventName)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                pluginClass.CallStatic("endTimedEvent", eventName);
            }
        }
    }

    public static void setUserId(string userId)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                // The Java method is named setUserID, with a capital ID, unlike this C# name, so a
                // rename on either side must keep this string in step.
                pluginClass.CallStatic("setUserID", userId);
            }
        }
    }

    public static void setAge(int age)
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            using (UnityEngine.AndroidJavaClass pluginClass = new UnityEngine.AndroidJavaClass("com.brinotec.binding.FlurryToolkit"))
            {
                // The int goes across unchanged, and no range check is made on this side.
                pluginClass.CallStatic("setAge", age);
            }
        }
    }
}
