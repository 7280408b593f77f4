/*
 * Time-unit conversion constants, a width and height pair, and a string key/value storage
 * interface.
 */
using UnityEngine;

public static class PGConsts
{
    public const long SEC_MINUTES = 60;
    public const long SEC_HOUR = 60 * 60;
    public const long SEC_DAY = 60 * 60 * 24;
    public const long SEC_WEEK = 60 * 60 * 24 * 7;
    /// <summary>
    /// Months count as 30 days and years as 365, so SEC_YEAR (31,536,000) differs from 12 ×
    /// SEC_MONTH (31,104,000).
    /// </summary>
    public const long SEC_MONTH = 60 * 60 * 24 * 30;
    public const long SEC_YEAR = 60 * 60 * 24 * 365;
    public const long MIN_HOUR = 60;
    public const long MIN_DAY = 60 * 24;
    public const long MIN_WEEK = 60 * 24 * 7;
    public const long MIN_MONTH = 60 * 24 * 30;
    public const long MIN_YEAR = 60 * 24 * 365;
    public const long HOUR_DAY = 24;
    public const long HOUR_WEEK = 24 * 7;
    public const long HOUR_MONTH = 24 * 30;
    public const long HOUR_YEAR = 24 * 365;
    public const long DAY_WEEK = 7;
    public const long DAY_MONTH = 30;
    public const long DAY_YEAR = 365;
    /// <summary>
    /// Rounded counts: 4 weeks are 28 days rather than DAY_MONTH's 30, and 52 weeks are 364 days.
    /// </summary>
    public const long WEEK_MONTH = 4;
    public const long WEEK_YEAR = 52;
    public const long MONTH_YEAR = 12;
}

public struct UniScreenRes
{
    public int width;
    public int height;
}

/// <summary>
/// Saves and loads string values by string key.
/// </summary>
public interface IPGDataStoreProvider
{
    void Save(string key, string value);
    string Load(string key);
}
