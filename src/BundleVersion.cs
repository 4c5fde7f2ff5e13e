/*
 * Empty subclass that adds nothing, so every member comes from BundleVersionPlugin.
 */
using UnityEngine;

public class BundleVersion : BundleVersionPlugin{

	public BundleVersion () {}
}
