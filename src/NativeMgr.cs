/*
 * Sets up one persistent Android dialog-and-toast binding on the singleton object and shows long
 * toasts through it. It also reports curved-display support from the device name.
 */
using UnityEngine;
using System;
using Talmeria.Up;

public class NativeMgr : Singleton<NativeMgr>
{
	public AndroidDialogAndToastBinding AndroidDialog{ get; private set; }
	
	protected override void Awake ()
	{
		base.Awake ();
		// Duplicates still reach this line after base.Awake queues their destruction, so returning
		// here keeps them from adding a second binding or subscribing to the static event.
		if (this != Singleton<NativeMgr>.instance_)
			return;
		
		AndroidDialog = this.gameObject.AddComponent<AndroidDialogAndToastBinding>();
		AndroidDialogAndToastBinding.pressedPositiveEvent += Callback_Positive;
	}
	
	public void ShowNativeToast( string txt )
	{
		AndroidDialog.toastLong( txt );
	}
	
	public void ShowExitPopup()
	{
	}
	
	public void ShowMsgPopup( string title, string msg, string tag )
	{
	}
	
	private void Callback_Positive( string tag )
	{
	}
	
	private void Callback_Negative( string tag )
	{
		
	}
	
	public bool IsCurvedSupported()
	{
		if( SystemInfo.deviceName.Contains("E300") )
			return false;
		else
			return true;
	}
	
}
