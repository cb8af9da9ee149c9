/*
 * Static helpers that build NGUI objects in code: root and child panels, anchors, sprite buttons
 * wired to a named callback, labels placed on a button, and sprite edge anchors. Most helpers
 * return the object they create, so a button from AddButton can be passed straight into AddLabel
 * and SpriteAnchor.
 */
using UnityEngine;
using System;

namespace Talmeria.Up {
	public class NGUIManager {

		public static UIPanel CreateRoot( string name, bool advanced3D )
		{
			UIPanel panel = NGUITools.CreateUI( advanced3D );
			panel.name = name;
			return panel;
		}
		
		public static UIPanel CreateRoot( string name, bool advanced3D, Transform transform, int layer )
		{
			UIPanel panel = NGUITools.CreateUI( transform, advanced3D, layer );
			panel.name = name;
			return panel;
		}
	
		public static UIPanel CreateRoot( string name, bool advanced3D, int layer )
		{
			UIPanel panel = NGUITools.CreateUI( advanced3D, layer );
			panel.name = name;
			return panel;
		}

		public static UIPanel AddPanel( GameObject parent, string name )
		{
			// AddChild creates the object under parent, so the new panel nests inside the parent's
			// hierarchy.
			GameObject obj = NGUITools.AddChild(parent);
			obj.name = name;
			
			UIPanel panel = obj.AddComponent<UIPanel>();
			return panel;
		}	
		
		public static void AddAnchor( GameObject parent, string name, UIAnchor.Side side )
		{
			GameObject anchor = new GameObject();
			anchor.name = name;
			UIAnchor uiAnchor = anchor.AddComponent<UIAnchor> ();
			uiAnchor.side = side;
			uiAnchor.uiCamera = UICamera.mainCamera;
			// SetParent keeps the anchor's world position, so it is not reset to the parent's
			// origin.
			anchor.transform.SetParent( parent.transform );
		}

		public static GameObject AddButton( UIPanel parent, string name, MonoBehaviour eventTarget, string eventMethod, UIBasicSprite.Type spriteType )
		{
			GameObject obj = NGUITools.AddChild(parent.gameObject);

			obj.name = name;

			// Button
			UIButton but = obj.AddComponent<UIButton>();
			// When clicked, the delegate calls the method with this name on eventTarget, so the
			// name must match a method on that component.
			EventDelegate onClick = new EventDelegate();
			onClick.target		= eventTarget;
			onClick.methodName	= eventMethod;
			but.onClick.Add(onClick);
			
			// Collider 만들기
			BoxCollider col = obj.AddComponent<BoxCollider>();
			
			// SpriteButton 만들기
			UISprite sprButton = obj.AddComponent<UISprite>();
			GameObject atlasObj = Resources.Load<GameObject> ("Atlas/SciFi/SciFi Atlas");//atlasObj UIAtlas 넣어주기
			if( null == atlasObj )
				Debug.Log( "null atlasObj" );
			UIAtlas atlas = atlasObj.GetComponent<UIAtlas>();
			sprButton.type = spriteType;
			sprButton.atlas = atlas;
			sprButton.spriteName = "Button"; //이미지 넣기
			// Resizing comes after the atlas and sprite name are set, so the BoxCollider takes the
			// sprite's actual size.
			sprButton.ResizeCollider(); //collider
			
			return obj;
		}
		public static UILabel AddLabel( GameObject buttonObj, string name, string fontName, float x, float y, int fontSize ) //add label with button
		{
			GameObject newObj = new GameObject();
			newObj.name = "Label";
			// The label starts unparented; copying the button's layer keeps it visible to the same
			// UI camera.
			newObj.layer = buttonObj.layer;
			UILabel	label = newObj.AddComponent<UILabel>();
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			Font f = Resources.Load<Font> (fontName);
			
			label.trueTypeFont = f;
			label.fontSize = fontSize;
			label.depth = 4;
			label.color = Color.white;
			
			
			newObj.transform.SetParent( buttonObj.transform );
			// Scale is reset after parenting because SetParent keeps world scale. x and y are
			// offsets from the button's centre.
			newObj.transform.localScale =  new Vector3(1f, 1f, 1f);
			newObj.transform.localPosition = new Vector3(x, y, 0f);
			
			label.text = name;
			
			
			// Processing now computes the label's size immediately rather than at the next update.
			label.ProcessText();
			
			return label;
		}

		public static void SpriteAnchor( GameObject SpriteObj, GameObject targetObj
										, float top, float bottom, float left, float right )
		{
			UISprite spr = SpriteObj.GetComponent<UISprite>();
			// Without a UISprite, the method only logs and changes nothing.
			if( spr == null ) {
				Debug.Log("sprite == null");
				return;
			}

			UIRect.AnchorPoint ap_top = new UIRect.AnchorPoint();
			UIRect.AnchorPoint ap_bottom = new UIRect.AnchorPoint();
			UIRect.AnchorPoint ap_left = new UIRect.AnchorPoint();
			UIRect.AnchorPoint ap_right = new UIRect.AnchorPoint();

			ap_top.target = targetObj.transform;
			ap_bottom.target = targetObj.transform;
			ap_left.target = targetObj.transform;
			ap_right.target = targetObj.transform;

			// Each value is the relative factor with a zero pixel offset, so top 1, bottom 0, left
			// 0 and right 1 stretch the sprite over the whole target.
			ap_top.Set(top, 0);
			spr.topAnchor = ap_top;
			ap_left.Set(left, 0);
			spr.leftAnchor = ap_left;
			ap_right.Set(right, 0);
			spr.rightAnchor = ap_right;
			ap_bottom.Set(bottom, 0);
			spr.bottomAnchor = ap_bottom;

		}

	}
} // namespace Talmeria.Up
