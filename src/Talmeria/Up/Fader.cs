/*
 * Draws a full-screen, single-color overlay with IMGUI to fade the screen in or out. StartFadeIn
 * and StartFadeOut set the state, duration and color, reset the timer and optionally register an
 * IFaderEvent callback. Each frame OnGUI lerps the overlay alpha from curTime / fadeTime and
 * raises the completed flag once time is up. Update then switches state, calls the callback and
 * advances curTime. FillFaderColor shows a solid overlay until the next fade starts, and textures
 * come from a per-color cache.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Talmeria.Up
{
	public class Fader : Singleton<Fader>
	{
		public enum FadeState
		{
			FADE_STATE_FADEIN,
			FADE_STATE_FADEOUT,
			FADE_STATE_FADEOUT_STAY,
			FADE_STATE_PREPARE_FADEIN,
			FADE_STATE_NOTHING,
		};
		
		public enum ColorType
		{
			BLACK,
			WHITE
		};
		
		/// <summary>
		/// The overlay is a 1x1 texture stretched over the whole screen and tinted through
		/// GUI.color.
		/// </summary>
		const int TEXTURE_SIZE = 1;
		
		float curTime;
		FadeState curState = FadeState.FADE_STATE_NOTHING;
		float fadeTime = 1.3f;
		
		/// <summary>
		/// One texture per distinct color; entries are added by CreateColorMap and never removed.
		/// </summary>
		Dictionary<Color, Texture2D> colorMap= new Dictionary<Color, Texture2D>();
		
		/// <summary>
		/// Set by OnGUI when the timer reaches fadeTime and consumed by Update, so the callback
		/// fires on the following Update.
		/// </summary>
		bool completed = false;
		/// <summary>
		/// After a fade-out, true keeps the overlay drawn in FADE_STATE_FADEOUT_STAY; false removes
		/// it (FADE_STATE_NOTHING).
		/// </summary>
		bool isKeepColor = false;
		
		private IFaderEvent callbackTarget;
		private object callbackParameter;
		
		
		Color colorLerp;
		Color curColor;
		Texture2D curTex;
		
		
		void Update()
		{
			// The state is changed before the callback runs, so a callback that starts a new fade
			// is not overwritten here.
			if(completed) {
				switch(curState) {
				case FadeState.FADE_STATE_FADEIN:
					curState = FadeState.FADE_STATE_NOTHING;
					if(callbackTarget != null)
						callbackTarget.OnFadeIn(callbackParameter);
					break;
				case FadeState.FADE_STATE_FADEOUT:
					if(curState == FadeState.FADE_STATE_FADEOUT)
					{
						if(isKeepColor)
							curState = FadeState.FADE_STATE_FADEOUT_STAY;
						else
							curState = FadeState.FADE_STATE_NOTHING;
					}
					
					if(callbackTarget != null)
						callbackTarget.OnFadeOut(callbackParameter);
					break;
				}
				completed = false;
			}
			// curTime keeps growing while idle; each Start* call resets it to zero.
			curTime += Time.deltaTime;
		}
		
		/// <summary>
		/// Any value other than WHITE yields black.
		/// </summary>
		protected Color ColorType2Color(ColorType t)
		{
			Color color = Color.black;
			switch(t) {
			case ColorType.BLACK:
				color = Color.black;
				break;
			case ColorType.WHITE:
				color = Color.white;
				break;
			}
			
			return color;
		}
		
		/// <summary>
		/// Returns the cached texture for the color; otherwise it builds a 1x1 RGB24 texture
		/// without mipmaps, uploads it with Apply and caches it.
		/// </summary>
		public Texture2D CreateColorMap(Color color)
		{
			if(colorMap.ContainsKey(color)) {
				return colorMap[color];
			}
			
			Texture2D texture;
			texture = new Texture2D(TEXTURE_SIZE, TEXTURE_SIZE, TextureFormat.RGB24, false);
			for(int y = 0; y < TEXTURE_SIZE; y++)
				for(int x = 0; x < TEXTURE_SIZE; x++)
					texture.SetPixel(x, y, color);
			texture.Apply(false);
			colorMap.Add(color, texture);
			return texture;
		}
		
		public void FillFaderColor(ColorType fadeColor = ColorType.BLACK)
		{
			// Draws a solid overlay without touching the timer or the callback, so a black screen
			// can be held before a fade-in.
			curState = FadeState.FADE_STATE_PREPARE_FADEIN;
			
			curColor = ColorType2Color(fadeColor);
			curTex = CreateColorMap(curColor);
		}
		
		public void StartFadeIn(float t, ColorType color = ColorType.BLACK)
		{
			// The plain overload clears any earlier callback; the callback overload calls this
			// first and sets its target afterwards.
			callbackTarget = null;
			curState = FadeState.FADE_STATE_FADEIN;
			fadeTime = t;
			curTime = 0;
			completed = false;
			
			colorLerp = ColorType2Color(color);
			curColor = ColorType2Color(color);
			curTex = CreateColorMap(curColor);
		}
		
		public void StartFadeIn(IFaderEvent callbackTarget, object callbackParameter, float t, ColorType color = ColorType.BLACK)
		{
			StartFadeIn(t, color);
			
			this.callbackTarget = callbackTarget;
			this.callbackParameter = callbackParameter;
		}
		
		public void StartFadeOut(float t, ColorType color = ColorType.BLACK, bool isKeepColor = true)
		{
			callbackTarget = null;
			curState = FadeState.FADE_STATE_FADEOUT;
			fadeTime = t;
			curTime = 0;
			completed = false;
			this.isKeepColor = isKeepColor;
			
			// colorLerp starts fully transparent.
			colorLerp = Color.clear;
			curColor = ColorType2Color(color);
			curTex = CreateColorMap(curColor);
		}
		public void StartFadeOut(IFaderEvent callbackTarget, object callbackParameter, float t, ColorType color = ColorType.BLACK, bool isKeepColor = true)
		{
			StartFadeOut(t, color, isKeepColor);
			
			this.callbackTarget = callbackTarget;
			this.callbackParameter = callbackParameter;
		}
		void OnGUI()
		{
			// Negative depth draws the overlay above IMGUI elements that use a higher depth;
			// GUI.color is restored at the end.
			GUI.depth = -1;
			
			Color prevColor = GUI.color;
			
			switch(curState) {
			case FadeState.FADE_STATE_PREPARE_FADEIN:
				GUI.color = curColor;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
				break;
			case FadeState.FADE_STATE_FADEIN:
				// Example: fadeTime 1.3 and curTime 0.65 give t 0.5, so black becomes (0,0,0,0.5);
				// Color.Lerp clamps t, so overshooting stays fully clear.
				colorLerp = Color.Lerp(curColor, Color.clear, curTime / fadeTime);
				GUI.color = colorLerp;
				
				if(curTime >= fadeTime) {
					completed = true;
				}
				
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
				break;
			case FadeState.FADE_STATE_FADEOUT:
				// The reverse ramp, from clear to the fade color; at t 1 the screen is fully
				// covered.
				colorLerp = Color.Lerp(Color.clear, curColor, curTime / fadeTime);
				GUI.color = colorLerp;
				
				if(curTime >= fadeTime) {
					completed = true;
				}
				
				if(isKeepColor)
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
				else
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
				break;
			// Keeps the screen covered after a fade-out with isKeepColor until a new fade or
			// FillFaderColor changes the state.
			case FadeState.FADE_STATE_FADEOUT_STAY:
				GUI.color = curColor;
				GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), curTex);
				break;
				
			}
			GUI.color = prevColor;
		}
		
	}
}
