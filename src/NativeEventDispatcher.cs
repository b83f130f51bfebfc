using UnityEngine;

/// <summary>
/// Native code allows this class to emit events that can be consumed by
/// a any number of Monobehaviors for handling some vital call
/// </summary>
public static class NativeEventDispatcher {
	/// <summary>
	/// Used simply by emiting events to all listeners
	/// </summary>
	public delegate void EventDelegate();

	/// <summary>
	/// All interested callbacks get registered to this field
	/// </summary>
	public static EventDelegate NewABTag = () => {};

	/// <summary>
	/// Only native code can call this method
	/// </summary>
    public static void FireNewABTag()
    {
        // Safe to invoke with no subscribers because the field starts as an empty lambda, as long
        // as nobody assigns null to it.
        NewABTag();
    }
}
