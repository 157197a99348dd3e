/*
 * Describes one message call set up in the inspector (a target behaviour, a method name and one
 * optional argument), and ProcessCallbacks sends a list of them through Unity's SendMessage. For
 * each entry only the first argument field that is set gets sent, checked in the order
 * MonoBehaviour, GameObject, string, float, int. If none is set, the method is called with no
 * argument.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CallbackTrigger
{
    public MonoBehaviour targetBehavior; // <-- The MonoBehavior object to run the callback on

    [Space(5f)]
    public string callbackMethod; // <-- The function to call on the callback script component. EG: OnDeath

    /// <summary>
    /// True sends the message through targetBehavior.gameObject and false sends it through
    /// targetBehavior itself. Either way targetBehavior must be assigned.
    /// </summary>
    [Space(5f)]
    public bool useGameObject = true;

    [Space(3f)]
    public GameObject gameObjectParameter; // <-- call a single non-typed parameter on callback function.

    public MonoBehaviour monoParameter;
    /// <summary>
    /// The int and float arguments are stored as text and parsed only when the message is sent, so
    /// "3" goes out as the int 3 and "2.5" as the float 2.5.
    /// </summary>
    public string intParameter;
    public string floatParameter;
    public string stringParameter;

	/// <summary>
	/// callBacks must not be null. An empty list returns without doing anything.
	/// </summary>
	public static void ProcessCallbacks(List<CallbackTrigger> callBacks)
	{
		if(callBacks.Count < 1)
		{
			return;
		}

		// Looping over a copy keeps the foreach valid if a receiver adds to or removes from this
		// same list during dispatch.
		foreach (CallbackTrigger callback in callBacks.ToArray())
		{
			if (callback != null && callback.useGameObject)
			{
				// If monoParameter and stringParameter are both set, only monoParameter is sent.
				// Text that fails to parse throws FormatException, and the entries after it are
				// not dispatched.
				if (callback != null && callback.monoParameter != null)
				    callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod, callback.monoParameter);
			    else if (callback != null && callback.gameObjectParameter != null)
			        callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod, callback.gameObjectParameter);
			    else if (callback != null && !string.IsNullOrEmpty(callback.stringParameter))
			        callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod, callback.stringParameter);
			    else if (callback != null && !string.IsNullOrEmpty(callback.floatParameter))
			        callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod, float.Parse(callback.floatParameter));
			    else if (callback != null && !string.IsNullOrEmpty(callback.intParameter))
			        callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod, int.Parse(callback.intParameter));
			    else
			        callback.targetBehavior.gameObject.SendMessage(callback.callbackMethod);
			}
			else
			{
			    // With the default SendMessageOptions, Unity logs an error when no receiver has a
			    // method named callbackMethod.
			    if (callback != null && callback.monoParameter != null)
			        callback.targetBehavior.SendMessage(callback.callbackMethod, callback.monoParameter);
			    else if (callback != null && callback.gameObjectParameter != null)
			        callback.targetBehavior.SendMessage(callback.callbackMethod, callback.gameObjectParameter);
			    else if (callback != null && !string.IsNullOrEmpty(callback.stringParameter))
			        callback.targetBehavior.SendMessage(callback.callbackMethod, callback.stringParameter);
			    else if (callback != null && !string.IsNullOrEmpty(callback.floatParameter))
			        callback.targetBehavior.SendMessage(callback.callbackMethod, float.Parse(callback.floatParameter));
			    else if (callback != null && !string.IsNullOrEmpty(callback.intParameter))
			        callback.targetBehavior.SendMessage(callback.callbackMethod, int.Parse(callback.intParameter));
			    else
			        callback.targetBehavior.SendMessage(callback.callbackMethod);
			}
		}
	}
}
