/*
 * Writes info and error messages to the Unity console through Debug.Log, tagged "[I]" or "[E]".
 */
using UnityEngine;

public class Log
{
    public static void i(string msg)
    {
        Debug.Log("[I] " + msg);
    }

    public static void e(string msg)
    {
        Debug.Log("[E] " + msg);
    }
}
