/*
 * Bridges a Unity scene to an Android Java class for local notifications, badge clearing,
 * installed-package checks and image sharing. Start attaches the thread to JNI and runs _Init,
 * which loads the Java class and takes the current activity. The public methods first check those
 * handles and return -1 or false, or do nothing, while the one they need is null. OnDestroy
 * disposes both handles.
 */
using UnityEngine;

public class TapChefPluginMgr : MonoBehaviour {

	////////////////////////////////////////
	////	Private/Protected Variables
	////////////////////////////////////////

	#region Private/Protected Variables

	private AndroidJavaObject _AndroidpluginObj;
	private AndroidJavaClass _AndroidpluginClass;
	
	private const string fullClassName = "com.talbero.tapdish.NotifyActivity";
	private const string mainActivityClassName = "com.unity3d.player.UnityPlayerActivity";
	
	#endregion



	void Start(){
		// Attaching first lets the JNI calls made by _Init run from this thread.
		AndroidJNI.AttachCurrentThread();
		_Init();
	}

	void OnDestroy()
	{
		if(_AndroidpluginClass != null)
		{
			_AndroidpluginClass.Dispose();
		}
		if(_AndroidpluginObj != null)
		{
			_AndroidpluginObj.Dispose();
		}
	}
	
	/**
	*	Initialize plugin instance. Must be called only ONCE!!
	*/
	private int _Init()
	{
		AndroidJavaClass UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		if(UnityPlayerClass != null)
		{
			_AndroidpluginClass = new AndroidJavaClass(fullClassName);
			
			// The current activity is kept as the object handle and passed as the context argument
			// to the later Java calls.
			_AndroidpluginObj		= UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
			
			UnityPlayerClass.Dispose();
			
			// Returning here skips starting the service, but _AndroidpluginClass is already set,
			// so SendNotification and CancelNotification can still reach Java.
			if(_AndroidpluginObj == null) return -1;
				
			if(_AndroidpluginObj != null && _AndroidpluginClass != null)
			{
				_AndroidpluginClass.CallStatic("StartNotifyService",_AndroidpluginObj); 
			}
			return 0;
		} 
		else 
		{
			return -1;
		}
	}
	
	/**
	*	Notification
	*/
	public int SendNotification(long ltick, string ticker, string title, string msg, bool sound=true, bool vibrate=true, bool lights=true, string largeIcon="icon_notice", string smallIcon="icon_notice"){
		if (_AndroidpluginClass != null) {
			// Each flag is sent as 1 or 0, the main activity class name is sent last, and the Java
			// method's int result is returned unchanged.
			return _AndroidpluginClass.CallStatic<int>("SendNotification", ltick, ticker, title, msg, (sound == true) ? 1 : 0, (vibrate == true)? 1 : 0, (lights==true)? 1:0, largeIcon, smallIcon, mainActivityClassName);
		}
		return -1;
	}
	
	public void CancelNotification(int[] arNotifyId){
		// A null or empty id array is skipped without calling Java.
		if(_AndroidpluginClass != null && arNotifyId != null && arNotifyId.Length>0){
			_AndroidpluginClass.CallStatic("CancelNotification", arNotifyId);
		}
	}
	
	public void CancelNotificationAll(){
		if(_AndroidpluginObj != null && _AndroidpluginClass != null)
		{
			_AndroidpluginClass.CallStatic("CancelNotificationAll"); 
			_AndroidpluginClass.CallStatic("ClearBadge", _AndroidpluginObj);
		}
	}
	
	public bool IsAppInstalled(string bundleID) {
		if(_AndroidpluginObj == null)
			return false;
		
		AndroidJavaObject pm = _AndroidpluginObj.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);		
		
		int count  = packages.Call<int>("size");		
		bool isInstalled = false;
		
		// Scans the installed packages in order and stops at the first whose packageName compares
		// equal to bundleID.
		for (int i = 0 ; i < count ; i++) {		
			AndroidJavaObject applicationInfo  = packages.Call<AndroidJavaObject>("get", i);			
			string packageName = applicationInfo.Get<string>("packageName");
			
			if (packageName.CompareTo(bundleID).Equals(0)) {
				isInstalled = true;
				break;
			}
		}
		
		pm.Dispose();
		packages.Dispose();
		
		return isInstalled;
	}

	// [SNS Plugin]
	public bool GetShareAvailable(int iShareType)
	{
		if(_AndroidpluginObj != null)
		{
			bool bRet = _AndroidpluginObj.CallStatic<bool>("isServiceAvailable",_AndroidpluginObj,iShareType);
			return bRet;
		}
		return false;
	}

	public void ShareImageToFacebook(Texture2D tex) {
		byte[] bytes = null;
		
		if (tex != null) {
			bytes = tex.EncodeToPNG();
		}
		
		// A null texture sends length 0 with a null byte array.
		int len = bytes == null ? 0 : bytes.Length;
		
		if(_AndroidpluginObj != null)
		{
			_AndroidpluginObj.Call("sendImageToFacebook",len,bytes);
		}
	}

}
