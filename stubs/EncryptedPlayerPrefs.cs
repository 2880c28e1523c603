// Stand-in for EncryptedPlayerPrefs, a third-party script the game uses and that is not here: each
// value is kept in PlayerPrefs under its own key, beside a keyed checksum of it; a value whose
// checksum does not match (changed by hand, or never set through here) reads as the default.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    static readonly byte[] checksumKey = Encoding.UTF8.GetBytes("EncryptedPlayerPrefs stand-in key");

    static string Checksum(string key, string value)
    {
        using var hmac = new HMACSHA256(checksumKey);
        return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(key + "=" + value)));
    }

    static string ChecksumKey(string key) => key + "_checksum";

    static bool Valid(string key, string value) =>
        PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(ChecksumKey(key), null) == Checksum(key, value);

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(ChecksumKey(key), Checksum(key, value.ToString()));
    }

    public static int GetInt(string key, int defaultValue)
    {
        int value = PlayerPrefs.GetInt(key, defaultValue);
        return Valid(key, value.ToString()) ? value : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        float value = PlayerPrefs.GetFloat(key, defaultValue);
        return Valid(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)) ? value : defaultValue;
    }
}
