/*
 * Global Debug class that hides UnityEngine.Debug for code in the global namespace. Log,
 * LogWarning and DrawLine do nothing, while LogError still reaches Unity's console.
 */
using UnityEngine;

public class Debug
{
	public static void Log(string strDebug)
	{
		//Do nothing
	}
	
	public static void Log(string strDebug, Object context)
	{
		//Do nothing
	}

	public static void LogWarning(string strDebug)
	{
		//Do nothing
	}
	
	public static void LogWarning(string strDebug, Object context)
	{
		//Do nothing
	}

	public static void LogError(string strDebug)
	{
		// Fully qualified on purpose: an unqualified Debug.LogError here would bind to this class
		// and call itself forever.
		UnityEngine.Debug.LogError(strDebug);
	}
	
	public static void LogError(string strDebug, Object context)
	{
		UnityEngine.Debug.LogError(strDebug, context);
	}
	
	public static void DrawLine (Vector3 start, Vector3 end, Color color)
	{
	}
}
