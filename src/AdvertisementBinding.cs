/*
 * Bridges game code to an Android Java class named in the code, so the game can set up ad networks
 * and drive ad and lifecycle events. Each public method first checks that the player runs on
 * Android or iPhone and then calls a private Internal_ twin. Only the twin's Android branch opens
 * the Java class and calls a static method of the same name there. Set-up data crosses the bridge
 * as colon-terminated strings. Initialize and Register build these strings before any later calls,
 * such as SelectActiveNetworkByName or ShowInterstitial, use the networks.
 */
using System;
using UnityEngine;

public class AdvertisementBinding
{
    /// <summary>
    /// Members reach Java through ToString(), so a network's identity on the Java side is its exact
    /// member name, lower-case admob included, and renaming a member changes the string sent.
    /// </summary>
    public enum AvailableNetworkNames { ChartboostNetwork, RevmobNetwork, KiipNetwork, admob };

    /// <summary>
    /// Holds no state; every other member is static, so an instance has no use in the shown code.
    /// </summary>
    public AdvertisementBinding() {}

    /// <summary>
    /// Receives the colon-terminated list built by Initialize and passes it unchanged to the Java
    /// Internal_Init.
    /// </summary>
    static void Internal_Init(string networkNames)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Opens a fresh handle to the Java class on every call, and the using block releases
            // it when the call returns, so no handle outlives a call.
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                // Wraps the C# text in a java.lang.String object so the static call receives a
                // Java string argument.
                AndroidJavaObject jNetworkNames = new AndroidJavaObject("java.lang.String", networkNames);
                cls.CallStatic("Internal_Init", jNetworkNames);
            }
        }
    }
    
    /// <summary>
    /// Both arguments go across as Java strings, with the name first and the joined parameters
    /// second, matching the order Register supplies.
    /// </summary>
    static void Internal_Register(string networkName, string networkParams)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                AndroidJavaObject jNetworkName  = new AndroidJavaObject("java.lang.String", networkName);
                AndroidJavaObject jNetworkParams = new AndroidJavaObject("java.lang.String", networkParams);
                cls.CallStatic("Internal_Register", jNetworkName, jNetworkParams);
            }
        }
    }
    
    /// <summary>
    /// Passes the enum member's name text to the Java method of the same name.
    /// </summary>
    static void Internal_SelectActiveNetworkByName(string name)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                AndroidJavaObject jName = new AndroidJavaObject("java.lang.String", name);
                cls.CallStatic("Internal_SelectActiveNetworkByName", jName);
            }
        }
    }
    
    /// <summary>
    /// Like the other argument-free Internal_ methods below, it only names a static Java method and
    /// calls it on Android.
    /// </summary>
    static void Internal_ShowInterstitial()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_ShowInterstitial");
            }
        }
    }
    
    /// <summary>
    /// Forwards the caller's moment text as it stands, with no check for null or empty.
    /// </summary>
    static void Internal_ShowReward(string momentName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                AndroidJavaObject jMomentName = new AndroidJavaObject("java.lang.String", momentName);
                cls.CallStatic("Internal_ShowReward", jMomentName);
            }
        }
    }
    
    static void Internal_Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Start");
            }
        }
    }
    
    static void Internal_Stop()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Stop");
            }
        }
    }
    
    static void Internal_Restart()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Restart");
            }
        }
    }
    
    static void Internal_Pause()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Pause");
            }
        }
    }
    
    static void Internal_Resume()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Resume");
            }
        }
    }
    
    static void Internal_Destroy()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_Destroy");
            }
        }
    }
    
    static void Internal_PressBack()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_PressBack");
            }
        }
    }

    static void Internal_CacheInterstitial()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (var cls = new AndroidJavaClass("com.brinotec.binding.AdvertisementWrapperBinding"))
            {
                cls.CallStatic("Internal_CacheInterstitial");
            }
        }
    }
    
    /// <summary>
    /// Joins the chosen networks into one string, each name followed by a colon. For example,
    /// {ChartboostNetwork, admob} gives "ChartboostNetwork:admob:". An empty array sends an empty
    /// string, and a null array throws in the foreach before anything is sent.
    /// </summary>
    public static void Initialize(AvailableNetworkNames[] names)
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            // Starts from empty so the first name gets no leading colon; only trailing colons mark
            // the ends of names.
            string networkNames = string.Empty;
            
            foreach( AvailableNetworkNames name in names)
                networkNames+= name.ToString()+":";

            Internal_Init(networkNames);
        }
    }
    
    /// <summary>
    /// Joins the parameters the same way as Initialize does. For example, {"a","b"} becomes "a:b:"
    /// and goes out beside the network name. A colon inside a parameter looks the same as a
    /// separator in the joined text.
    /// </summary>
    public static void Register(AvailableNetworkNames networkName, string[] networkParams)
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            string networkParamsString = string.Empty;
            
            // A null entry adds nothing before its colon, so {null,"x"} yields ":x:". A null array
            // throws before the native call.
            foreach( string networkParam in networkParams)
                 networkParamsString+= networkParam+":";
            
            Internal_Register( networkName.ToString(), networkParamsString);
        }
    }
    
    /// <summary>
    /// Sends only the member name, so the Java side must already know the network, presumably
    /// through Initialize and Register.
    /// </summary>
    public static void SelectActiveNetworkByName(AvailableNetworkNames name)
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_SelectActiveNetworkByName( name.ToString() );
        }
    }
    
    /// <summary>
    /// Shows an interstitial; CacheInterstitial is the separate call that asks the Java side to
    /// cache one.
    /// </summary>
    public static void ShowInterstitial()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_ShowInterstitial();
        }
    }
    
    /// <summary>
    /// The moment name is free text, unlike the network names, which come from the enum.
    /// </summary>
    public static void ShowReward(string momentName)
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_ShowReward(momentName);
        }
    }
    
    /// <summary>
    /// Start through Destroy only relay lifecycle events; the Java side decides what each one does.
    /// </summary>
    public static void Start()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Start();
        }
    }
    
    public static void Stop()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Stop();
        }
    }
    
    public static void Restart()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Restart();
        }
    }
    
    public static void Pause()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Pause();
        }
    }
    
    public static void Resume()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Resume();
        }
    }
    
    public static void Destroy()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_Destroy();
        }
    }
    
    /// <summary>
    /// Relays a back-button press so the Java side can react to it.
    /// </summary>
    public static void PressBack()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_PressBack();
        }
    }
    
    /// <summary>
    /// Asks the Java side to cache an interstitial; nothing in this class ties it to
    /// ShowInterstitial or enforces any order.
    /// </summary>
    public static void CacheInterstitial()
    {
        if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer )
        {
            Internal_CacheInterstitial();
        }
    }
}
