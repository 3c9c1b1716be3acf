/*
 * Holds a popup's title and message text on an event dispatcher base.
 */
using UnityEngine;
using UnionAssets.FLE;

public class BaseWP8Popup : EventDispatcher {

	public string title;
	public string message;
}
