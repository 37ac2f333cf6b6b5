using UnityEngine;
using System;
using Cross;
using Cross.Android;

/// <summary>
/// ユーティリティ
/// </summary>
public class Utility : Singleton<Utility>
{
    /// <summary>
    /// 端末ID用キー
    /// </summary>
    private const string DeviceIdKey = "Utility.DeviceIdKey";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Utility()
    {
    }

    /// <summary>
    /// 日本
    /// </summary>
    /// <value><c>true</c> if japanese; otherwise, <c>false</c>.</value>
    public static bool Japanese
    {
        get
        {
            // The comparison is case-insensitive, so "JP" and "jp" both count as Japan;
            // CountryCode must not be null here.
            return CountryCode.ToLower() == "jp";
        }
    }

    /// <summary>
    /// 広告ID
    /// </summary>
    /// <value>The advertising identifier.</value>
    public static string AdvertisingId
    {
        get
        {
            return UserData.AdvertisingId;
        }
    }

    /// <summary>
    /// 端末ID
    /// </summary>
    /// <value>The device identifier.</value>
    public static string DeviceId
    {
        get
        {
            // Sources are tried in a fixed order: platform device ID, then MAC address, then the
            // value stored in PlayerPrefs.
            string uid = UserData.DeviceId;
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }
            uid = UserData.MacAddress;
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }
            // Reached only when both platform values are null or empty; returns an empty string if
            // nothing was ever stored.
            return PlayerPrefs.GetString(DeviceIdKey, string.Empty);
        }
        // Writes only the PlayerPrefs fallback, so a stored value is read back only while the
        // platform ID and MAC address are both empty.
        set
        {
            PlayerPrefs.SetString(DeviceIdKey, value);
            // Saves straight away so the stored ID is kept even if the app ends before PlayerPrefs
            // would otherwise be written.
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 機種
    /// </summary>
    /// <value>The device model.</value>
    public static string DeviceModel
    {
        get
        {
            return UserData.DeviceModel;
        }
    }

    /// <summary>
    /// ロケール情報
    /// </summary>
    /// <value>The country code.</value>
    public static string CountryCode
    {
        get
        {
            return UserData.CountryCode;
        }
    }

    /// <summary>
    /// ロケール情報
    /// </summary>
    /// <value>The country code from the SIM.</value>
    public static string CountryCodeSim
    {
        get
        {
            return UserData.CountryCodeSim;
        }
    }

    /// <value>The country code sim or language.</value>
    public static string CountryCodeSimOrLanguage
    {
        get
        {
            return UserData.CountryCodeSimOrLanguage;
        }
    }

    /// <summary>
    /// バージョンコード
    /// </summary>
    /// <value>The version code.</value>
    public static int VersionCode
    {
        get
        {
            return UserData.VersionCode;
        }
    }

    /// <summary>
    /// バージョン名
    /// </summary>
    /// <value>The name of the version.</value>
    public static string VersionName
    {
        get
        {
            return UserData.VersionName;
        }
    }
}
