/*
 * Log accepts a message and discards it, so calls have no effect.
 */
using UnityEngine;

public static class _D {

	public static void Log(string s)
    {
    }

}
