// Stand-in for Google Play services' Status (com.google.android.gms.common.api.Status): the result
// status that Result.getStatus () names. The game reads none of its members.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}
}
