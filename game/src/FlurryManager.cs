/*
 * Keeps a single persistent FlurryManager and routes analytics calls into the Unity_ methods, each
 * of which writes the call to the Unity debug log. The static LogEvent overloads flatten parameter
 * dictionaries with DictToString before forwarding. ChangeState and HandleOnApplicationPause share
 * hasTimedEventState and lastTimedEventState to track the timed state event opened last. Pausing
 * and quitting both report GameManager's run count as session data.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject.
	/// </summary>
	private static FlurryManager instance;
	/// <summary>
	/// True from a ChangeState until the next pause or resume clears it.
	/// </summary>
	private static bool hasTimedEventState;
	private static State lastTimedEventState = State.AppStartup;
	/// <summary>
	/// While this is empty, HandleOnApplicationPause returns at once, but Start and
	/// OnApplicationQuit still pass it on.
	/// </summary>
	private string flurryId = string.Empty;
	
	#region External flurry calls
	private static void Unity_Init(string key)
	{
		UnityEngine.Debug.Log("Flurry Init: " + key);
	}
	
	private static void Unity_End()
	{
		UnityEngine.Debug.Log("Flurry End");
	}
	
	private static void Unity_LogEvent(string logEvent)
	{
		UnityEngine.Debug.Log("Flurry LogEvent: " + logEvent);
	}
	
	private static void Unity_LogEventTimed(string logEvent, bool timed)
	{
		UnityEngine.Debug.Log("Flurry LogEvent: " + logEvent + " timed: " + timed);
	}
	
	private static void Unity_LogEventParams(string logEvent, string paramenters)
	{
		UnityEngine.Debug.Log("Flurry LogEvent: " + logEvent + " paramenters: " + paramenters);
	}
	
	private static void Unity_LogEventParamsTimed(string logEvent, string paramenters, bool timed)
	{
		UnityEngine.Debug.Log("Flurry LogEvent: " + logEvent + " paramenters: " + paramenters + " timed: " + timed);
	
	}
	
	private static void Unity_EndTimedEvent(string logEvent, string paramenters)
	{
		UnityEngine.Debug.Log("Flurry EndTimedEvent: " + logEvent + " paramenters: " + paramenters);
	}
	#endregion
	
	
	
	public static FlurryManager Instance
	{
		get 
		{
			return instance;
		}
	}
	
	private void Awake() 
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		// Keeps this instance alive across scene loads so the session spans scenes.
		DontDestroyOnLoad(this);
	}
	
	private void Start() 
	{		
		Unity_Init(flurryId);
	}
	
	/// <summary>
	/// Closes any open state event, then either ends the session on pause or starts it again on
	/// resume. Both branches clear the timed state, so the next ChangeState won't try to end an
	/// event that is already closed.
	/// </summary>
	public void HandleOnApplicationPause(bool pauseStatus)
	{
		if (flurryId.Equals(string.Empty))
		{
			return;
		}
		
		if (hasTimedEventState)
		{
			EndTimedEvent("State - " + lastTimedEventState, null);
		}
		
		if (pauseStatus)
		{
			Dictionary<string, string> sessionData = new Dictionary<string, string>();
			// Runs is read before ResetRuns, so each report counts the runs since the previous
			// report.
			sessionData.Add("Runs", GameManager.Instance.Runs.ToString());
			LogEvent("Session data", sessionData);
			GameManager.Instance.ResetRuns();
			
			Unity_End();
		}
		else
		{
			Unity_Init(flurryId);
		}
		
		lastTimedEventState = State.AppStartup;
		hasTimedEventState = false;
	}
	
	private void OnApplicationQuit() 
	{
		Dictionary<string, string> sessionData = new Dictionary<string, string>();
		sessionData.Add("Runs", GameManager.Instance.Runs.ToString());
		LogEvent("Session data", sessionData);
		
		Unity_End();
	}
	#region Public methods
	/// <summary>
	/// Example: ChangeState(A, B) ends "State - A" if a state event is open, then opens a timed
	/// "State - B". With from equal to to, nothing is ended or opened.
	/// </summary>
	public static void ChangeState(State from, State to)
	{
		if (from == to)
		{
			return;
		}
		
		if (hasTimedEventState)
		{
			// The event name comes from from, not lastTimedEventState, so from has to match the
			// previous to for the start and end names to pair up.
			EndTimedEvent("State - " + from, null);
		}
		
		lastTimedEventState = to;
		hasTimedEventState = true;
		LogEvent("State - " + to, true);
	}
	
	public static void LogEvent(string logEvent)
	{
		Unity_LogEvent(logEvent);
	}
	
	public static void LogEvent(string logEvent, bool timed)
	{
		Unity_LogEventTimed(logEvent, timed);
	}
	
	public static void LogEvent(string logEvent, Dictionary<string, string> paramenters)
	{
		string parameterString = DictToString(paramenters);
		Unity_LogEventParams(logEvent, parameterString);
	}
	
	public static void LogEvent(string logEvent, Dictionary<string, string> paramenters, bool timed)
	{
		string parameterString = DictToString(paramenters);
		Unity_LogEventParamsTimed(logEvent, parameterString, timed);
	}
	
	public static void EndTimedEvent(string logEvent, Dictionary<string, string> paramenters)
	{
		string parameterString = DictToString(paramenters);
		Unity_EndTimedEvent(logEvent, parameterString);
	}
	#endregion
	
	/// <summary>
	/// A null or empty dictionary gives an empty string. {"Runs":"3"} gives "Runs:3", and two pairs
	/// give "a:1;b:2" in enumeration order.
	/// </summary>
	private static string DictToString(Dictionary<string, string> parameters)
	{
		if (parameters == null)
		{
			return string.Empty;
		}
		
		string result = string.Empty;
		bool first = true;
		foreach(KeyValuePair<string, string> keypair in parameters)
		{
			// The first flag puts ";" only between pairs, never at the start.
			if (!first)
			{
				result += ";";
			}
			result += (keypair.Key + ":" + keypair.Value);
			first = false;
		}
		return result;
	}
}
