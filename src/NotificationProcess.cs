/*
 * Queues NotifyProcess to run five seconds after start and after each resume from pause,
 * cancelling any pending call first so only one is ever queued.
 */
using UnityEngine;

public class NotificationProcess : MonoBehaviour {
	void Start () {
		CancelInvoke("NotifyProcess");
		Invoke("NotifyProcess", 5.0f);
	}
	
	void OnApplicationPause(bool pause)
	{
		if(pause == true)
			return;

		CancelInvoke("NotifyProcess");
		Invoke("NotifyProcess", 5.0f);
	}
	
	public LocaleString	alertAction	= null;
	public LocaleString	alertBody	= null;
	public string		checkItem	= null;

	[Tooltip("1=Sunday,2=Monday,3=Tuesday,4=Wednesday,5=Thursday,6=Friday,7=Saturday")]
	public int[]		notificationDays	= null;

	void NotifyProcess()
	{
	}
}
