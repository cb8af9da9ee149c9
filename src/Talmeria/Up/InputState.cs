/*
 * Holds the data of one pointer event: a click, double click, push, drag or release for either
 * button, plus the drag direction, positions and drag measures. Reset returns every field to NONE
 * or zero so one instance can be reused.
 */
using UnityEngine;

namespace Talmeria.Up{
	public class InputState{
		public enum STATE{
			NONE,
			CLICK_LEFT,
			DBCLICK_LEFT,
			PUSHED_LEFT,
			DRAG_LEFT,
			RELEASE_LEFT,
			DRAG_RELEASE_LEFT,
			PUSHED_RELEASE_LEFT,
			CLICK_RIGHT,
			DBCLICK_RIGHT,
			PUSHED_RIGHT,
			DRAG_RIGHT,
			RELEASE_RIGHT,
			DRAG_RELEASE_RIGHT
		}
		
		public enum DRAG_DIRECTION{
			NONE,
			LEFT,
			RIGHT,
			UP,
			DOWN
		}
		
		public STATE state;
		public DRAG_DIRECTION dragDir;
		public Vector2 pos;

		public Vector3 originPos;
		public Vector3 dragStartPos;
		public int dragCount;
		public double dragAccSpeed;
		public float dragAvgSpeed;
		public float eventTime;
		public float dragWeight;
		public float dragDistanceX;
		public float dragDistanceY;

		/// <summary>
		/// One shared instance with public writable fields, so any change to it is seen by every
		/// reader.
		/// </summary>
		public static InputState none = new InputState();
		
		public void Reset()
		{
			state = STATE.NONE;
			dragDir = DRAG_DIRECTION.NONE;
			pos = Vector3.zero;
			originPos = Vector3.zero;
			dragStartPos = Vector3.zero;

			dragCount = 0;
			dragAccSpeed = 0d;
			dragAvgSpeed = 0.0f;
			eventTime = 0.0f;
			dragWeight = 0.0f;
			dragDistanceX = 0.0f;
			dragDistanceY = 0.0f;
		}
	}
}
