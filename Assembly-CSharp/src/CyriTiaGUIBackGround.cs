/*
 * Draws a GUI background from one atlas entry as two sprite slices, its left and right border
 * pieces, pushed to either edge of the element's scaled width. The atlas entry is found lazily by
 * SpriteName and feeds the choice of sprite manager, the hit rectangle and the pixel rectangles of
 * the slices. Paint creates each slice sprite on its first call and updates it in place after
 * that. Position is rebuilt from the transform on every read, so hit tests follow the current
 * world position and scale. SetTexture, SetColor, SetPercentage and SetVisible have empty bodies
 * in this class.
 */
using RalroRo.Managers;
using UnityEngine;
using LitJson;
using System;
using RalroRo.Extensions;
public class CyriTiaGUIBackGround : CyriTiaGUIBase
{
	public string SpriteName;
	/// <summary>
	/// Cached result of the atlas lookup; it is not serialized, so it is looked up again by
	/// SpriteName at runtime.
	/// </summary>
	[System.NonSerialized] protected AtlasItem atlasItem;
	
	Vector2 llUV;
	Vector2 UV;
	Rect position;
	/// <summary>
	/// Slot per slice sprite; Paint only fills indices 0 (left) and 1 (right).
	/// </summary>
	Sprite[] Sprites = new Sprite[9];
	public override SpriteManager AssignedSpriteManager
	{
		get
		{
			if (assignedSpriteManager == null )
			{
				// Resolved once from the current Depth and atlas item; later Depth changes do not
				// pick a different manager because the cached value is kept.
				assignedSpriteManager = CyriTiaGUIManager.GetSpriteManager(Depth,AtlasItem);
			}
			return assignedSpriteManager;
		}
	}
	public AtlasItem AtlasItem
	{
		get
		{
			// A failed lookup logs the name and leaves the field null, so the next read tries the
			// dictionary again.
			if (atlasItem == null) if(!AtlasManager.Elements.TryGetValue(SpriteName,out atlasItem)) Debug.Log("Missing: "+SpriteName);
			return atlasItem;
		}
	}
	public Rect Position { get { CalculatePosition(); return position; } }
	/// <summary>
	/// Fits the atlas aspect into the transform's world scale and centres the rect on the
	/// transform; e.g. a 200x100 entry (aspect 2) with scale (1,1) gives width 2 and height 1,
	/// while aspect 0.5 gives width 1 and height 2.
	/// </summary>
	public void CalculatePosition()
	{
		cachedTransform = transform;
		float aspect = AtlasItem.rect.width/AtlasItem.rect.height;
		float width = aspect > 1f ? aspect*cachedTransform.lossyScale.x : cachedTransform.lossyScale.x;
		float height = aspect > 1f ? cachedTransform.lossyScale.y : cachedTransform.lossyScale.y/aspect;
		position = new Rect(cachedTransform.position.x-width/2f,cachedTransform.position.y-height/2f,width,height);
	}
	/// <summary>
	/// Outlines the hit rectangle in the editor scene view, using the same calculation HitTest
	/// uses.
	/// </summary>
	void OnDrawGizmos()
	{
		CalculatePosition();
		Vector2 topLeft = new Vector2(position.xMin,position.yMin);
		Vector2 bottomLeft = new Vector2(position.xMin,position.yMax);
		Vector2 topRight = new Vector2(position.xMax,position.yMin);
		Vector2 bottomRight = new Vector2(position.xMax,position.yMax);
		Gizmos.DrawLine(topLeft,topRight);
		Gizmos.DrawLine(topLeft,bottomLeft);
		Gizmos.DrawLine(bottomLeft,bottomRight);
		Gizmos.DrawLine(topRight,bottomRight);
	}
	
	/// <summary>
	/// Determines whether this GUI item hit the specified mousePos callback.
	/// </summary>
	/// <returns><c>true</c> if this instance hit the specified mousePos callback; otherwise, <c>false</c>.</returns>
	/// <param name="mousePos">Mouse position.</param>
	/// <param name="callback">Callback.</param>
	public override bool HitTest(Vector2 mousePos,OnButtonHit callback=null)
	{
		// Invisible or non-button elements never hit, and while InputManager reports a button
		// pressed this overload returns false even over the element; a hit calls Pop only when a
		// callback is given.
		if (!visible) return false;
		if (!isButton) return false;
		if (InputManager.IsButtonPressed) return false;
		
		if (Position.Contains(mousePos))
		{
			if(callback!=null) Pop (callback,true);
			return true;
		}
		return false;
	}
	/// <summary>
	/// Event-driven hit test: MouseDown inside arms the button but returns false, MouseUp inside
	/// fires OnButtonUp with the callback and returns true, and a drag keeps the button pressed
	/// while inside and releases it without a callback once the pointer leaves.
	/// </summary>
	public override bool HitTest (Vector2 mousePos, EventType mouseevent, OnButtonHit callback = null)
	{
		if (!visible) return false;
		if (!isButton) return false;
		
		if(mouseevent == EventType.MouseDown)
		{
			if (Position.Contains(mousePos)) 
			{
				OnButtonDown();
				return false;
			}
		}
		if(mouseevent == EventType.MouseUp)
		{
			if (Position.Contains(mousePos)) 
			{
				OnButtonUp(callback);
				return true;
			}
		}
		if(mouseevent == EventType.MouseDrag)
		{
			if (Position.Contains(mousePos)) 
			{
				OnButtonDown();
			}
			else
			{
				OnButtonUp(null);
			}
			return false;
		}
		return false;
	}
	public override void SetTexture(string spriteName)
	{
	}
	public override void CalculateDepth()
	{
		// E.g. a hierarchy depth of 3 with a panel BaseDepth of 10 gives Depth 16.
		Depth = (gameObject.Depth()*2)+Panel.BaseDepth;
	}
	public override void Paint(bool affectChildrens)
	{
		base.Paint(affectChildrens);
		// Full element width in panel units; each slice is shifted by half of it, so the left
		// slice sits at -xScale/2 and the right one at +xScale/2.
		float xScale = MaxScale.x*Panel.Columns;
		// Left slice: the atlas rect's bottom-left pixel, border.x wide and border.height tall.
		Rect leftRect = new Rect(
			AtlasItem.rect.x,
			AtlasItem.rect.y,
			AtlasItem.border.x,
			AtlasItem.border.height
		);
		Vector3 leftOffset = new Vector3(
			-xScale/2f,
			0,
			0
		);
		PaintSlice(0,leftOffset,leftRect);
		// Right slice starts border.width pixels before the atlas rect's right edge, so it covers
		// the last border.width columns.
		Rect rightRect = new Rect(
			AtlasItem.rect.x+AtlasItem.rect.width-AtlasItem.border.width,
			AtlasItem.rect.y,
			AtlasItem.border.width,
			AtlasItem.border.height
		);
		Vector3 rightOffset = new Vector3(
			xScale/2f,
			 0,
			 0
		);
		PaintSlice(1,rightOffset,rightRect);
		// Reapplies the transform position after painting.
		SetWorldPosition();
	}
	
	public void PaintSlice(int index, Vector3 offset, Rect sliceRect)
	{
		Debug.Log(offset);
		// Turns the world offset into the sprite's local units; e.g. -3 with a lossy x scale of 2
		// becomes -1.5.
		offset /= cachedTransform.lossyScale.x;
		// First paint adds a sprite sized (slice aspect, 1); later paints rebind the client and
		// rewrite size, UVs and offset on the same sprite instead of adding another.
		if (Sprites[index] == null) {
			Sprites[index] = AssignedSpriteManager.AddSprite(gameObject, sliceRect.width / sliceRect.height, 1,sliceRect, offset, false);
		} else {
			Sprites[index].client = cachedGameObject;
			Sprites[index].SetSizeXY(sliceRect.width / sliceRect.height, 1);
			Vector2 lowerLeftPixelCoord = new Vector2(sliceRect.x, sliceRect.y);
			Vector2 dimensionsPixelCoord = new Vector2(sliceRect.width, sliceRect.height);
			// Both the corner and the size go through PixelCoordToUVCoord, turning atlas pixels
			// into UV space.
			Sprites[index].lowerLeftUV = AssignedSpriteManager.PixelCoordToUVCoord(lowerLeftPixelCoord);
			Sprites[index].uvDimensions = AssignedSpriteManager.PixelCoordToUVCoord(dimensionsPixelCoord);
			Sprites[index].offset = offset;
		}
	}
	public override void SetWorldPosition()
	{
		// An element that is itself a panel is not repositioned here.
		if( GetCachedComponent<CyriTiaGUIPanel>() ) return;
		if(!FixedPosition)
		{
			// Plain case: the grid point is MatrixPosition scaled by the panel's columns and rows,
			// with z = -Depth.
			if(!RatioDependent)
				cachedTransform.position	= new Vector3 (Panel.Columns*MatrixPosition.x,Panel.Rows*MatrixPosition.y,-Depth);
			else
			{
				// Compares the atlas aspect to the panel aspect; e.g. a 2:1 entry on a panel of
				// aspect 1 gives ratio 2 and shifts along Y, while a ratio at or below 1 is
				// inverted and shifts along X instead.
				float ratio		= (AtlasItem.rect.width/AtlasItem.rect.height)/Panel.AspectRatio;
				if(ratio>1)
					cachedTransform.position = new Vector3 (
																Panel.Columns*MatrixPosition.x,
																Panel.Rows*MatrixPosition.y,
																-Depth).AddY((ratio-1)*(cachedTransform.localScale.y*(MatrixPosition.y-0.5f+(MaxScale.x/(ratio*((MatrixPosition.y-0.5f)>0?1:-1))))));
				else
				{
					ratio		= 1/ratio;
					cachedTransform.position = new Vector3(
																Panel.Columns*MatrixPosition.x,
																Panel.Rows*MatrixPosition.y,
																-Depth).AddX((ratio-1)*(cachedTransform.localScale.x*(MatrixPosition.x-0.5f+(MaxScale.y/(ratio*((MatrixPosition.x-0.5f)>0?1:-1))))));
				}
			}
		}
		else
		{
			float ratio		= AtlasItem.rect.height/AtlasItem.rect.width;
			// Fixed elements are placed at the same grid point in both branches, whatever the
			// aspect.
			if (Panel.AspectRatio>1)
				cachedTransform.position	= new Vector3 (
																Panel.Columns*MatrixPosition.x,
																Panel.Rows*MatrixPosition.y,
																-Depth);
			else
			{
				ratio		= 1/ratio;
				cachedTransform.position = new Vector3 (
																Panel.Columns*MatrixPosition.x,
																Panel.Rows*MatrixPosition.y,
																-Depth);
			}
		}
	}
	public override void SetWorldScale()
	{
		if( GetCachedComponent<CyriTiaGUIPanel>() ) return;
		// Dividing by the parent's lossy scale (z forced to 1) makes the world scale come out as
		// Columns*MaxScale.x by Rows*MaxScale.y.
		cachedTransform.localScale = new Vector3(Panel.Columns*MaxScale.x,Panel.Rows*MaxScale.y,-Depth).Div(cachedTransform.parent.lossyScale.SetZ(1));
	}
	
	public virtual void RefreshSpriteFromAtlas()
	{
		CalculatePosition();
	}
	public override void SetColor(Color c)
	{
	}
	public override void SetPercentage(float percentage, SpriteAlignment alignment)
	{
		
	}
	public override void SetVisible(bool enable, bool affectChildrens=false)
	{
	}
	public override void SetAlpha(float alpha, bool affectChildrens=false)
	{
		// Keeps ColorTint's RGB and hands it to SetColor, whose body in this class is empty.
		SetColor(ColorTint.SetAlpha(alpha));
	}
}
