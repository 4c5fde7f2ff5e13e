/*
 * Lets an internal type turn itself into a JSON string.
 */
namespace Nex8Tracking.Internal.Serialize {
	internal interface IJsonSerializer
	{
		string ToJsonString();
	}
}
