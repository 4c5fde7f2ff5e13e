namespace Kayac.Lobi.SDK
{
	/// <summary>
	/// API status code.
	/// </summary>
	public enum APIStatusCode
	{
		/// <summary>
		/// Success.
		/// </summary>
		Success			= 0,
		/// <summary>
		/// Network error.
		/// </summary>
		NetworkError	= 100,
		/// <summary>
		/// Response error.
		/// </summary>
		ResponseError	= 101,
		/// <summary>
		/// Fatal error.
		/// </summary>
		FatalError		= 102,
	}
}
