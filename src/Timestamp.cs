using System;

public class Timestamp
{
    // Unix time in milliseconds.
    public static long getTimestamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
