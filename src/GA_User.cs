using System;
using System.Collections;

/// <summary>
/// Use this class to track unique players that access your app.
/// </summary>
/// <remarks>
/// A unique user is a unique identifier that distinguishes one user from another. A unique user can typically only be counted once on any given day, although they may go on to use your app multiple times. Another name for a unique user is an "active user".
/// 
/// Game Analytics uses unique users to compute metrics like the Daily Active Users (DAU), the Weekly Active Users (WAU), and the Monthly Active Users (MAU) for your apps. From these metrics, we can also calculate which percentage of your users are "locked in" on a daily (DAU/MAU) and weekly (WAU/MAU) basis.
/// 
/// For all your GA games Game Analytics will automatically keep track of unique users but it can also be usefull to gather demographic data about each user.
/// 
/// The NewUser method allows you to tell us about how many friends the user has, the gender of the user and the birth year of the user.
/// </remarks>
public class GA_User
{
    /// <summary>
    /// Possible Gender types
    /// </summary>
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2
    };

    public GA_User ()
    {
    }
    
    /// <summary>
    /// This method should be called once when your app is first started and has a new unique user.
    /// </summary>
    /// <param name="gender">
    /// A <see cref="Gender"/>
    /// </param>
    /// <param name="birth_year">
    /// A <see cref="System.Nullable<System.Int32>"/>
    /// </param>
    /// <param name="friend_count">
    /// A <see cref="System.Nullable<System.Int32>"/>
    /// </param>
    public void NewUser(Gender gender, Nullable<int> birth_year, Nullable<int> friend_count)
    {
        // Null for the platform and device fields leaves them out of the event, so only
        // demographics are sent.
        this.CreateNewUser(gender, birth_year, friend_count, null, null,	//IOS/Android
						   null, null, null, null, null);	//Device info
    }

    /// <summary>
    /// Each null string argument is left out of the event rather than sent empty.
    /// </summary>
    public void NewUser(	Gender gender, Nullable<int> birth_year, Nullable<int> friend_count,
							string ios_id, string android_id, 
							string platform, string device, string os, string osVersion, string sdk)
	{
		this.CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, 
						   platform, device, os, osVersion, sdk);
	}	
	
	/// <summary>
	/// Builds one table of only the fields that carry a value and queues it as a user event. If
	/// nothing qualifies, nothing is queued.
	/// </summary>
	private void CreateNewUser(	Gender gender, Nullable<int> birth_year, Nullable<int> friend_count, 
							string ios_id, string android_id, 
							string platform, string device, string os, string osVersion, string sdk)
    {
        //event info
        Hashtable eData = new Hashtable();

        //params
        if (gender == Gender.Male)
        {
            // Gender goes in as a char, unlike the string values used for the other fields.
            eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
        }
        else if (gender == Gender.Female)
        {
            eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
        }

        // A birth year of 0 counts as not given, the same as null.
        if (birth_year.HasValue && birth_year.Value != 0)
        {
            eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
        }

        // A friend count of 0 is still sent; only null is skipped.
        if (friend_count.HasValue)
        {
            eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());
        }
		
		if (ios_id != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);
		}
		
		if (android_id != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);
		}
		
		if (platform != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);
		}
		
		if (device != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);
		}
		
		if (os != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);
		}
		
		if (osVersion != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);
		}
		
		if (sdk != null)
		{
			eData.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		}
        
        // With every argument null or Unknown, the table is empty and the event is dropped with a
        // warning.
        if (eData.Count == 0)
        {
            GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
            return;
        }

        GA_Queue.AddItem(eData, GA_Submit.CategoryType.GA_User, false);
    }
}
