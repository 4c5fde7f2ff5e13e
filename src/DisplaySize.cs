/*
 * Empty subclass that adds nothing, so every member comes from DisplaySizePlugin.
 */
using UnityEngine;

public class DisplaySize : DisplaySizePlugin {

	public DisplaySize () {}

}
