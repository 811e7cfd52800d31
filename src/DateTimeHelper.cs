/*
 * Reads the current local time through one static method.
 */
using System;

public static class DateTimeHelper
{
    public static DateTime GetTimeNow()
    {
        return DateTime.Now;
    }
}
