using System;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// This class is the Unity-MD5Wrapper class.
/// </summary>
[UnityEngine.NotConvertedAttribute, UnityEngine.NotRenamedAttribute]
public static class MD5Wrapper
{
    /// <summary>
    /// This method hashes a string with MD5.
    /// </summary>
    /// <example>
    /// string value = "string_to_hash";
    /// MD5Wrapper.Md5Sum(value);
    /// </example>
    /// <param name="strToEncrypt"> Gets the string value to be converted.</param>
    /// <returns>Returns the hash as a lowercase hexadecimal string.</returns> 
    [UnityEngine.NotRenamedAttribute]
    public static string Md5Sum(string strToEncrypt)
    {
        //Declare an object of UTF8Encoding Class
        UTF8Encoding ue = new UTF8Encoding();

        //Convert the value 'strToEncrypt' to byte array
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // Create a MD5CryptoServiceProvider Object.
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        //Calculate the MD5 hash value
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Create an empty string.
        string hashString = string.Empty;

        //Iterate through the hash value and PadLeft String and Return String Value.
        foreach (byte hashByte in hashBytes)
        {
            // Pads each byte to two hex digits, so 0x0A gives "0a" rather than "a". Sixteen bytes
            // give 32 characters.
            hashString += Convert.ToString(hashByte, 16).PadLeft(2, '0');
        }


        // With two digits per byte the string is already 32 characters, so this pad does not
        // change it.
        return (hashString.PadLeft(32, '0'));
    }

}
