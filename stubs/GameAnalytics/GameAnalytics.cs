// Stand-in for the GameAnalytics SDK: the field names of its user events and a queue that keeps
// the items added (nothing is sent).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GA : MonoBehaviour
{
    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }
}

public class GA_ServerFieldTypes
{
    public enum FieldType
    {
        Gender,
        Birth_year,
        Friend_Count,
        Ios_id,
        Android_id,
        Platform,
        Device,
        Os,
        OsVersion,
        Sdk
    }

    public static Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>
    {
        { FieldType.Gender, "gender" },
        { FieldType.Birth_year, "birth_year" },
        { FieldType.Friend_Count, "friend_count" },
        { FieldType.Ios_id, "ios_id" },
        { FieldType.Android_id, "android_id" },
        { FieldType.Platform, "platform" },
        { FieldType.Device, "device" },
        { FieldType.Os, "os" },
        { FieldType.OsVersion, "os_version" },
        { FieldType.Sdk, "sdk_version" }
    };
}

public class GA_Submit
{
    public enum CategoryType
    {
        GA_User
    }
}

public static class GA_Queue
{
    /// <summary>Every item added, in order, with its category.</summary>
    public static readonly List<KeyValuePair<GA_Submit.CategoryType, Hashtable>> Items = new List<KeyValuePair<GA_Submit.CategoryType, Hashtable>>();

    public static void AddItem(Hashtable item, GA_Submit.CategoryType type, bool stack)
    {
        Items.Add(new KeyValuePair<GA_Submit.CategoryType, Hashtable>(type, item));
        // The stub records the fields sorted by ordinal key=value text, so the line stays stable
        // across runs; the SDK queues the item for submission instead.
        IEnumerable<string> fields = item.Keys.Cast<object>().Select(key => key + "=" + item[key]).OrderBy(field => field, System.StringComparer.Ordinal);
        EngineHost.Record("GA_Queue.AddItem " + type + " {" + string.Join(", ", fields) + "}" + (stack ? " stacked" : ""));
    }
}
