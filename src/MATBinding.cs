/*
 * Gives the game static C# entry points to functions exported by the native mobileapptracker
 * library: setters for user and event attributes, calls that report actions and sessions, and
 * getters for tracker ids. Every public method first checks Application.isEditor, so in the Unity
 * editor no native function is called and the library is never loaded. There the setters and
 * measure calls do nothing, and the getters return fixed values. Most public methods forward their
 * arguments unchanged to the extern with the same name and a lower-case first letter, with no
 * validation or conversion.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class MATBinding
{
	/// <summary>
	/// DllImport binds each extern by name to an exported symbol, and the library is resolved on
	/// the first call. A missing library or symbol therefore surfaces only then, as
	/// DllNotFoundException or EntryPointNotFoundException, from whichever wrapper made the call.
	/// </summary>
	[DllImport("mobileapptracker")]
	static extern void initNativeCode(string advertiserId, string conversionKey);

	/// <summary>
	/// bool arguments use default P/Invoke marshaling as a 4-byte Win32 BOOL, so the native side
	/// must take an int-sized value, not a one-byte bool.
	/// </summary>
	[DllImport("mobileapptracker")]
	static extern void setAllowDuplicates(bool allowDups);

	[DllImport("mobileapptracker")]
	static extern void setDebugMode(bool enable);

	[DllImport("mobileapptracker")]
	static extern void setAge(int age);

	[DllImport("mobileapptracker")]
	static extern void setAppAdTracking(bool enable);

	[DllImport("mobileapptracker")]
	static extern void setCurrencyCode(string currencyCode);

	[DllImport("mobileapptracker")]
	static extern void setEventAttribute1(string value);

	[DllImport("mobileapptracker")]
	static extern void setEventAttribute2(string value);

	[DllImport("mobileapptracker")]
	static extern void setEventAttribute3(string value);

	[DllImport("mobileapptracker")]
	static extern void setEventAttribute4(string value);

	[DllImport("mobileapptracker")]
	static extern void setEventAttribute5(string value);

	[DllImport("mobileapptracker")]
	static extern void setEventContentType(string contentType);

	[DllImport("mobileapptracker")]
	static extern void setEventContentId(string contentId);

	[DllImport("mobileapptracker")]
	static extern void setEventDate1(string dateString);

	[DllImport("mobileapptracker")]
	static extern void setEventDate2(string dateString);

	[DllImport("mobileapptracker")]
	static extern void setEventLevel(int level);

	[DllImport("mobileapptracker")]
	static extern void setEventQuantity(int quantity);

	[DllImport("mobileapptracker")]
	static extern void setEventRating(float rating);

	[DllImport("mobileapptracker")]
	static extern void setEventSearchString(string searchString);

	[DllImport("mobileapptracker")]
	static extern void setExistingUser(bool isExisting);

	[DllImport("mobileapptracker")]
	static extern void setFacebookUserId(string facebookUserId);

	[DllImport("mobileapptracker")]
	static extern void setGender(int gender);

	[DllImport("mobileapptracker")]
	static extern void setGoogleAdvertisingId(string advertisingId, bool limitAdTracking);

	[DllImport("mobileapptracker")]
	static extern void setGoogleUserId(string googleUserId);

	[DllImport("mobileapptracker")]
	static extern void setLocation(double latitude, double longitude, double altitude);

	[DllImport("mobileapptracker")]
	static extern void setPackageName(string packageName);

	[DllImport("mobileapptracker")]
	static extern void setPayingUser(bool isPaying);

	[DllImport("mobileapptracker")]
	static extern void setSiteId(string siteId);

	[DllImport("mobileapptracker")]
	static extern void setTRUSTeId(string trusteId);

	[DllImport("mobileapptracker")]
	static extern void setTwitterUserId(string twitterUserId);

	[DllImport("mobileapptracker")]
	static extern void setUserEmail(string userEmail);

	[DllImport("mobileapptracker")]
	static extern void setUserId(string userId);

	[DllImport("mobileapptracker")]
	static extern void setUserName(string userName);

	[DllImport("mobileapptracker")]
	static extern void startAppToAppTracking(string targetAppId, string advertiserId, string offerId, string publisherId, bool shouldRedirect);

	[DllImport("mobileapptracker")]
	static extern void measureAction(string action);

	[DllImport("mobileapptracker")]
	static extern void measureActionWithRefId(string action, string refId);
	
	[DllImport("mobileapptracker")]
	static extern void measureActionWithRevenue(string action, double revenue, string currencyCode, string refId);
	
	/// <summary>
	/// The items array is marshaled as a pointer with no length attached, which is why
	/// eventItemCount travels separately and has to match items.Length. A null receipt or
	/// receiptSignature marshals as a null pointer.
	/// </summary>
	[DllImport("mobileapptracker")]
	static extern void measureActionWithEventItems(string action, MATItem[] items, int eventItemCount, string refId, double revenue, string currency, int transactionState, string receipt, string receiptSignature);
	
	/// <summary>
	/// Returns an int that MeasureSession ignores.
	/// </summary>
	[DllImport("mobileapptracker")]
	static extern int measureSession();

	[DllImport("mobileapptracker")]
	static extern void setAppleAdvertisingIdentifier(string advertiserIdentifier, bool trackingEnabled);
	
	[DllImport("mobileapptracker")]
	static extern void setAppleVendorIdentifier(string vendorIdentifier);
	
	[DllImport("mobileapptracker")]
	static extern void setDelegate(bool enable);
	
	[DllImport("mobileapptracker")]
	static extern void setJailbroken(bool isJailbroken);
	
	[DllImport("mobileapptracker")]
	static extern void setRedirectUrl(string redirectUrl);
	
	[DllImport("mobileapptracker")]
	static extern void setShouldAutoDetectJailbroken(bool shouldAutoDetect);
	
	[DllImport("mobileapptracker")]
	static extern void setShouldAutoGenerateAppleVendorIdentifier(bool shouldAutoGenerate);
	
	[DllImport("mobileapptracker")]
	static extern void setUseCookieTracking(bool useCookieTracking);
	
	/// <summary>
	/// The bool result is read back as a 4-byte BOOL, so any nonzero value becomes true.
	/// </summary>
	[DllImport("mobileapptracker")]
	static extern bool getIsPayingUser();
	
	/// <summary>
	/// A returned string is copied into a managed string, and standard P/Invoke marshaling then
	/// frees the native buffer. The library must therefore return memory allocated for the caller
	/// to release, not a static or internal pointer.
	/// </summary>
	[DllImport ("mobileapptracker")]
	static extern string getMatId();
	
	[DllImport ("mobileapptracker")]
	static extern string getOpenLogId();

	
	/// <summary>
	/// The advertiser id and conversion key go to the native tracker unchanged; MATTracker calls
	/// this before any other wrapper.
	/// </summary>
	public static void Init(string advertiserId, string conversionKey)
	{
		if (!Application.isEditor){
			initNativeCode(advertiserId, conversionKey);
		}
	}
	
	public static void SetAllowDuplicates(bool allow)
	{
		if (!Application.isEditor)
		{
			setAllowDuplicates(allow);
		}
	}
	
	public static void SetCurrencyCode(string currency_code)
	{
		if (!Application.isEditor)
		{
			setCurrencyCode(currency_code);
		}
	}
	
	public static void SetDebugMode(bool debug)
	{
		if (!Application.isEditor)
		{
			setDebugMode(debug);
		}
    }
	
	public static void SetPackageName(string package_name)
    {
		if (!Application.isEditor)
		{
			setPackageName(package_name);
		}
    }
	
	public static void SetSiteId(string site_id)
    {
		if (!Application.isEditor)
		{
			setSiteId(site_id);
		}
    }
	
	public static void SetTRUSTeId(string tpid)
	{
		if (!Application.isEditor)
		{
			setTRUSTeId(tpid);
		}
	}
	
	public static void SetUserId(string user_id)
	{
		if (!Application.isEditor)
		{
			setUserId(user_id);
		}
	}
	
	/// <summary>
	/// The five values keep the extern's order, and shouldRedirect crosses as a 4-byte BOOL.
	/// </summary>
	public static void StartAppToAppTracking(string targetAppId, string advertiserId, string offerId, string publisherId, bool shouldRedirect)
	{
		if (!Application.isEditor)
		{
			startAppToAppTracking(targetAppId, advertiserId, offerId, publisherId, shouldRedirect);
		}
	}
	
	public static void SetAppAdTracking(bool adTrackingEnabled)
	{
		if (!Application.isEditor)
		{
			setAppAdTracking(adTrackingEnabled);
		}
	}
	
	public static void SetDelegate(bool enable)
	{
		if (!Application.isEditor)
		{
			// not implemented
		}
	}
	
	public static void SetRedirectUrl(string redirectUrl)
	{
		if (!Application.isEditor)
		{
			setRedirectUrl(redirectUrl);
		}
	}
	
	/// <summary>
	/// Age is an int forwarded as is; no range is checked here, so a zero or negative value reaches
	/// the native call unchanged.
	/// </summary>
	public static void SetAge(int age)
	{
		if (!Application.isEditor)
		{
			setAge(age);
		}
	}
	
	/// <summary>
	/// Gender is a raw int code passed through unchanged; this class defines no mapping for its
	/// values.
	/// </summary>
	public static void SetGender(int gender)
	{
		if (!Application.isEditor)
		{
			setGender(gender);
		}
	}
	
	/// <summary>
	/// The three doubles keep the extern's order, latitude then longitude then altitude, and none
	/// is range-checked.
	/// </summary>
	public static void SetLocation(double latitude, double longitude, double altitude)
	{
		if (!Application.isEditor)
		{
			setLocation(latitude, longitude, altitude);
		}
	}
	
	public static void SetShouldAutoGenerateVendorIdentifier(bool shouldAutoGenerate)
	{
		if (!Application.isEditor)
		{
			// not implemented
		}
	}
	
	public static void SetUseCookieTracking(bool useCookieTracking)
	{
		if (!Application.isEditor)
		{
			// not implemented
		}
	}
	
	public static void SetAppleVendorIdentifier(string vendorIdentifier)
	{ 
		if (!Application.isEditor)
		{
			// not implemented
		}
	}

	public static void SetUserEmail(string user_email)
	{
		if (!Application.isEditor)
		{
			setUserEmail(user_email);
		}
	}
	
	public static void SetUserName(string user_name)
	{
		if (!Application.isEditor)
		{
			setUserName(user_name);
		}
	}
	
	public static void SetFacebookUserId(string fb_user_id)
	{
		if (!Application.isEditor)
		{
			setFacebookUserId(fb_user_id);
		}
	}
	
	public static void SetTwitterUserId(string twitter_user_id)
	{
		if (!Application.isEditor)
		{
			setTwitterUserId(twitter_user_id);
		}
	}
	
	public static void SetGoogleUserId(string google_user_id)
	{
		if (!Application.isEditor)
		{
			setGoogleUserId(google_user_id);
		}
	}
	
	public static void SetExistingUser(bool isExistingUser)
	{
		if (!Application.isEditor)
		{
			setExistingUser(isExistingUser);
		}
	}
	
	public static void SetPayingUser(bool isPayingUser)
	{
		if (!Application.isEditor)
		{
			setPayingUser(isPayingUser);
		}
	}
	
	public static void SetJailbroken(bool isJailbroken)
	{
		if (!Application.isEditor)
		{
			// not implemented
		}
	}
	
	public static void SetShouldAutoDetectJailbroken(bool isAutoDetectJailbroken)
	{
		if (!Application.isEditor)
		{
			// not implemented
		}
	}
	
	/// <summary>
	/// The five event attribute setters each forward one string to its own native function,
	/// numbered 1 through 5.
	/// </summary>
	public static void SetEventAttribute1(string eventAttribute)
	{
		if (!Application.isEditor)
		{
			setEventAttribute1(eventAttribute);
		}
	}
	
	public static void SetEventAttribute2(string eventAttribute)
	{
		if (!Application.isEditor)
		{
			setEventAttribute2(eventAttribute);
		}
	}
	
	public static void SetEventAttribute3(string eventAttribute)
	{
		if (!Application.isEditor)
		{
			setEventAttribute3(eventAttribute);
		}
	}
	
	public static void SetEventAttribute4(string eventAttribute)
	{
		if (!Application.isEditor)
		{
			setEventAttribute4(eventAttribute);
		}
	}
	
	public static void SetEventAttribute5(string eventAttribute)
	{
		if (!Application.isEditor)
		{
			setEventAttribute5(eventAttribute);
		}
	}
	
	public static void SetEventContentType(string eventContentType)
	{
		if (!Application.isEditor)
		{
			setEventContentType(eventContentType);
		}
	}
	
	public static void SetEventContentId(string eventContentId)
	{
		if (!Application.isEditor)
		{
			setEventContentId(eventContentId);
		}
	}
	
	public static void SetEventLevel(int eventLevel)
	{
		if (!Application.isEditor)
		{
			setEventLevel(eventLevel);
		}
	}
	
	public static void SetEventQuantity(int eventQuantity)
	{
		if (!Application.isEditor)
		{
			setEventQuantity(eventQuantity);
		}
	}
	
	/// <summary>
	/// The rating is a 32-bit float, passed by value with no conversion.
	/// </summary>
	public static void SetEventRating(float eventRating)
	{
		if (!Application.isEditor)
		{
			setEventRating(eventRating);
		}
	}
	
	public static void SetEventSearchString(string eventSearchString)
	{
		if (!Application.isEditor)
		{
			setEventSearchString(eventSearchString);
		}
	}

	/// <summary>
	/// MATTracker calls SetEventLevel right before this for level_achieved.
	/// </summary>
	public static void MeasureAction(string action)
	{
		if (!Application.isEditor){
			measureAction(action);
		}
	}

	/// <summary>
	/// Like MeasureAction but with a reference id; both strings pass unchanged, and null marshals
	/// as a null pointer.
	/// </summary>
	public static void MeasureActionWithRefId(string action, string refId)
	{
		if (!Application.isEditor)
		{
			measureActionWithRefId(action, refId);
		}
	}

	/// <summary>
	/// Revenue is a double, with its currency code and refId passed alongside; no currency format
	/// is checked here.
	/// </summary>
	public static void MeasureActionWithRevenue(string action, double revenue, string currencyCode, string refId)
	{
		if (!Application.isEditor)
		{
			measureActionWithRevenue(action, revenue, currencyCode, refId);
		}
	}
	
	/// <summary>
	/// MATTracker calls this with a one-item array, a count of 1, an empty refId, transaction state
	/// 0 and null receipt strings.
	/// </summary>
	public static void MeasureActionWithEventItems(string action, MATItem[] items, int eventItemCount, string refId, double revenue, string currency, int transactionState, string receipt, string receiptSignature)
	{
		if (!Application.isEditor)
		{
			measureActionWithEventItems (action, items, eventItemCount, refId, revenue, currency, transactionState, receipt, receiptSignature);
		}
	}
	
	public static void MeasureSession()
	{
		if (!Application.isEditor){
			// The int result of measureSession is discarded, so callers cannot see it.
			measureSession();
		}
	}

	/// <summary>
	/// String here is System.String, the same type as string, so the id marshals like the other
	/// string arguments.
	/// </summary>
	public static void SetGoogleAdvertisingId(String adId, bool isLATEnabled)
	{
		if (!Application.isEditor)
		{
			setGoogleAdvertisingId(adId, isLATEnabled);
		}
	}
	
	public static void SetAppleAdvertisingIdentifier(string advertiserIdentifier, bool trackingEnabled)
	{
		if (!Application.isEditor) {
			// not implemented
		}
	}

	/// <summary>
	/// The date text is forwarded as given; no parsing or formatting happens in this class.
	/// </summary>
	public static void SetEventDate1(string eventDate)
	{
		if (!Application.isEditor) {
			setEventDate1 (eventDate);
		}
    }
    
	public static void SetEventDate2(string eventDate)
	{
		if (!Application.isEditor) {
			setEventDate2 (eventDate);
		}
	}
	
	public static bool GetIsPayingUser()
	{
		if (!Application.isEditor){
			return getIsPayingUser ();
		}
		// In the editor this reports a paying user, so editor runs follow the paying branch of any
		// caller.
		return true;
	}
	
	public static string GetMATId()
	{
		if (!Application.isEditor){
			return getMatId ();
		}
		// In the editor, callers get an empty string rather than null.
		return string.Empty;
	}
	
	public static string GetOpenLogId()
	{
		if (!Application.isEditor){
			return getOpenLogId ();
		}
		// Same editor rule as GetMATId.
		return string.Empty;
	}
}
