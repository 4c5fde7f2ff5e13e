/*
 * Implements ITracking on iOS by forwarding each call, unchanged, to a native C function through
 * DllImport. Only GetOptOutUrl returns data: it parks the caller's Action<string> in a static
 * field and hands the native side a static callback, which passes the URL on and clears the field.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace Nex8Tracking.Internal.Native.IOS
{
	class IOSTracking : ITracking
	{
		#region Native Functions

		/// <summary>
		/// __Internal binds these to symbols linked into the iOS app itself rather than a separate
		/// library.
		/// </summary>
		[DllImport("__Internal")]
		static extern void nex8_initializeTracker (string key);

		[DllImport("__Internal")]
		static extern void nex8_setTrackingMode (int trackingMode);

		[DllImport("__Internal")]
		static extern void nex8_optOutTracking ();

		[DllImport ("__Internal")]
		static extern void nex8_getOptOutUrl (NativeCallback callback);

		[DllImport ("__Internal")]
		static extern void nex8_openedApp ();

		[DllImport("__Internal")]
		static extern void nex8_startSession ();

		[DllImport("__Internal")]
		static extern void nex8_endSession ();

		[DllImport ("__Internal")]
		static extern void nex8_displayedItems (string jsonString);

		[DllImport ("__Internal")]
		static extern void nex8_addedToShippingCart (string jsonString);

		[DllImport ("__Internal")]
		static extern void nex8_boughtItems (string jsonString);

		[DllImport ("__Internal")]
		static extern void nex8_registeredMember (string jsonString);

		[DllImport ("__Internal")]
		static extern void nex8_loggedIn (string jsonString);

		[DllImport ("__Internal")]
		static extern void nex8_pageView (string urlScheme);

		[DllImport ("__Internal")]
		static extern void nex8_searchedItems (string keyWord);

		[DllImport ("__Internal")]
		static extern void nex8_customEvent (string eventKey, string jsonString);

		#endregion Native Functions

		/// <summary>
		/// Static because the native callback is a static method and cannot reach an instance. Only
		/// one request is held, so a second GetOptOutUrl before the reply overwrites the first
		/// callback.
		/// </summary>
		private static Action<string> callback = null;

		/// <summary>
		/// Matches the native signature: one string argument and no return value.
		/// </summary>
		internal delegate void NativeCallback (string url);

		public void InitializeTracker (string sdkKey)
		{
			IOSTracking.nex8_initializeTracker (sdkKey);
		}

		public void SetTrackingMode (int trackingMode)
		{
			IOSTracking.nex8_setTrackingMode (trackingMode);
		}

		public void OpenedApp ()
		{
			IOSTracking.nex8_openedApp ();
		}

		public void OptOutTracking ()
		{
			IOSTracking.nex8_optOutTracking ();
		}

		public void GetOptOutUrl (Action<string> callback)
		{
			IOSTracking.callback = callback;
			IOSTracking.nex8_getOptOutUrl(OptOutUrlCallback);
		}

		public void StartSession ()
		{
			IOSTracking.nex8_startSession ();
		}

		public void EndSession ()
		{
			IOSTracking.nex8_endSession ();
		}

		public void DisplayedItems (string jsonString)
		{
			IOSTracking.nex8_displayedItems (jsonString);
		}

		public void AddedToShippingCart (string jsonString)
		{
			IOSTracking.nex8_addedToShippingCart (jsonString);
		}

		public void BoughtItems (string jsonString)
		{
			IOSTracking.nex8_boughtItems (jsonString);
		}

		public void RegisteredMember (string jsonString)
		{
			IOSTracking.nex8_registeredMember (jsonString);
		}

		public void LoggedIn (string jsonString)
		{
			IOSTracking.nex8_loggedIn (jsonString);
		}

		public void PageView (string urlScheme)
		{
			IOSTracking.nex8_pageView (urlScheme);
		}

		public void SearchedItems (string keyWord)
		{
			IOSTracking.nex8_searchedItems (keyWord);
		}

		public void CustomEvent (string eventKey, string jsonString)
		{
			IOSTracking.nex8_customEvent (eventKey, jsonString);
		}

		/// <summary>
		/// MonoPInvokeCallback lets native code call this method on iOS, where only static methods
		/// marked this way can be passed as callbacks. Clearing after one use makes a repeated
		/// native call do nothing.
		/// </summary>
		[AOT.MonoPInvokeCallback(typeof(NativeCallback))]
		private static void OptOutUrlCallback (string url)
		{
			if (callback != null) {
				callback (url);
				callback = null;
			}
		}
	}
}
