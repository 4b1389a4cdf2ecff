/*
 * Base for clickable scene UI elements; each subclass defines its own Click reaction.
 */
using UnityEngine;

public abstract class UIElement : MonoBehaviour {

    public abstract void Click();
}
