// Stand-in for Prime31's AndroidDialogAndToastBinding (a plain stand-in; written from the game's callers): a toast is printed.
using System;
using UnityEngine;

public class AndroidDialogAndToastBinding : MonoBehaviour
{
    /// <summary>Raised with the dialog's tag when its positive button is pressed (no dialog is shown here).</summary>
    public static event Action<string> pressedPositiveEvent;

    public void toastLong(string text) { Debug.Log("Toast: " + text); }
}
