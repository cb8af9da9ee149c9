/*
 * Counts Update calls in windows of at least one second and draws the last count as an fps label
 * near the top right of the screen. In debug builds the F key toggles the label.
 */
using UnityEngine;
using Talmeria.Up;

namespace Talmeria.Up
{
public class DrawFPS : UpBehaviour {
	public bool bShow = true;
	int count = 0;
	float fps = 0;
	float lastTime = 0.0f;
    string fpsStr = null;
    GUIStyle style = null;

	void Start () {
		count = 0;
		lastTime = Time.time;
		fpsStr = string.Empty;
	}
	
	// Update is called once per frame
	void Update () 
	{   
		if(Debug.isDebugBuild && Input.GetKeyDown("f"))
		{
			if(bShow)
				bShow = false;
			else
				bShow = true;
		}
		// Until the first window closes, the label is empty.
		if( lastTime + 1.0f <= Time.time )
		{
			fps = count;
			count = 0;
			lastTime = Time.time;
			fpsStr = fps + "fps";
		}
		count ++;
	}

	void OnGUI()
	{
        if (bShow)
        {
            if (null == style)
            {
                style = new GUIStyle();
                style.fontSize = 20;
                style.normal.textColor = Color.white;
            }
            GUI.Label(new Rect(Screen.width * 0.7f, 5, 200, 60), fpsStr, style);
        }
        
	}
}
}
