/*
 * Adds nothing to AidPlugin and only gives it a name in LanveBex.Aid.
 */
using UnityEngine;

namespace LanveBex.Aid
{
	public class Aid : AidPlugin
	{
	}
}
