/*
 * Captures a screen rectangle into a texture on request. GrabScreenShot only sets a flag, and the
 * read happens in the next OnPostRender, after the camera has drawn.
 */
using UnityEngine;

namespace Talmeria.Up {
public class ScreenShot : UpBehaviour
{
	protected Texture2D screenShot;
	protected bool isGrab;
	protected Rect	rc;

	public Texture2D GetLastScreenShot()
	{
		return screenShot;
	}

	public void ClearScreenShot()
	{
		Destroy( screenShot );
		screenShot = null;
	}

	public void GrabScreenShot( Rect r )
	{
		this.isGrab = true;
		rc = r;
	}

	protected void OnPostRender()
	{
		if( this.isGrab==true ) {
			this.CaptureScreen();
			this.isGrab = false;
		}
	}

	protected void CaptureScreen()
	{
		// The previous texture is destroyed before it is replaced, so repeated captures don't pile
		// up textures.
		Destroy( screenShot );
		screenShot = null;
		screenShot = new Texture2D( (int)rc.width, (int)rc.height, TextureFormat.RGB24, false );
		screenShot.ReadPixels( rc, 0, 0, false );
		screenShot.Apply( false );
	}
}

} // namespace Talmeria.Up
