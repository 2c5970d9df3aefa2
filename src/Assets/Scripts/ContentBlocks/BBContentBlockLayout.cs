/*
 * Stacks content blocks in a vertical column under this transform and scrolls the whole column by
 * animating its local y. placeBlock puts a block below those already in blocks, appends it, then
 * scrolls so the column is centred or its newest part is in view. Positions, total height and the
 * collider size are all sums of block heights plus a configured gutter. They agree only while
 * blocks holds what is on screen, in order. Every animated move broadcasts MarkAsChanged each
 * frame so NGUI widgets underneath rebuild at the new position.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBContentBlockLayout : ResolutionAdjustment
{
	#region properties
	/// <summary>
	/// When true, placeBlock always centres the column instead of scrolling toward its bottom.
	/// </summary>
	public bool forceCenter = false;
	private List<BBContentArea> blocks = new List<BBContentArea>();
	private List<BBContentArea> backLayerBlocks = new List<BBContentArea>();
	/// <summary>
	/// When false, placeBlock only positions the block and does no scrolling.
	/// </summary>
	public bool autoScroll = true;
	#endregion

	public void relayout ()
	{
		List<BBContentArea> placeBlocks = new List<BBContentArea>();
		placeBlocks.AddRange(blocks);
		// Clearing first matters because positionForBlock sums the blocks already listed, so
		// re-adding them one at a time rebuilds the column from the top down.
		blocks.Clear();
		moveToZero ();
		for (int i=0; i<placeBlocks.Count; i++) {
			placeBlock (placeBlocks[i]);
		}
	}

	public void moveToZero ()
	{
		for (int i=0; i<blocks.Count; i++) {
			layoutBlock (blocks [i]);
		}
	}

	public void placeBlock (BBContentArea block)
	{
		// The block is laid out before it joins the list, so positionForBlock puts it below the
		// whole existing column.
		layoutBlock (block);
		blocks.Add (block);
		
		if (!autoScroll) {
			return;
		}
		float totalHeight = totalContentHeight ();
		float effectiveHeight = ResolutionAdjustment.effectiveScreenHeight (this.transform);
		// For short content (under 95% of the effective height) or with forceCenter set, the
		// target y is half the total height; for example, a total of 400 scrolls to y = 200.
		if (forceCenter || totalHeight < effectiveHeight * 0.95f) {
			Vector3 start = transform.localPosition;
			Vector3 end = start;
			end.y = totalHeight / 2;
			BBAnimationHelper.lerpMe (this, 0.25f, 
			                          (lerpValue) => {
				transform.localPosition = Vector3.Lerp (start, end, lerpValue);
				BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			},
			                          () => {
				transform.localPosition = end;
				BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			});

		} else {
			Vector3 start = transform.localPosition;
			Vector3 end = start;
			// Otherwise the target y is the total height minus a quarter of the screen; for
			// example, a total of 1500 on an effective height of 1000 gives 1250.
			end.y = totalHeight - effectiveHeight * 0.25f;
			BBAnimationHelper.lerpMe (this, 0.25f, 
			                          (lerpValue) => {
				transform.localPosition = Vector3.Lerp (start, end, lerpValue);
				BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			},
			                          () => {
				transform.localPosition = end;
				BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			});
		}
	}
	
	/// <summary>
	/// Returns the lower of the last main block's and last back-layer block's bottom edges. The
	/// result is Vector3.zero whenever blocks is empty, even if back-layer blocks exist.
	/// </summary>
	public Vector3 bottomEdge () 
	{
		if (blocks.Count == 0) {
			return Vector3.zero;
		}
		BBContentArea lastBlock = blocks [blocks.Count - 1];
		Vector3 layerEdge = bottomEdge (lastBlock);
		if (backLayerBlocks.Count == 0) {
			return layerEdge;
		}
		BBContentArea backLast = backLayerBlocks [backLayerBlocks.Count-1];
		Vector3 backEdge = bottomEdge (backLast);
		if (backEdge.y < layerEdge.y) {
			return backEdge;
		}
		return layerEdge;
	}
	
	/// <summary>
	/// Scrolls so the selected button's block bottom lands at y 0. This happens only when content
	/// is taller than the screen and that edge is below -87% or above +75% of half the screen. For
	/// example, with an effective height of 1000 it scrolls when the edge is under -435 or over
	/// 375.
	/// </summary>
	public void buttonWasSelectedByGamepad (GameObject theObject)
	{
		BBBelreLinPrefab mm = theObject.GetComponent <BBBelreLinPrefab> ();
		if (mm == null) {
			return;
		}
		Vector3 blockBottom = bottomEdge (mm.parentContentArea ());
		
		float totalHeight = totalContentHeight ();
		float effectiveHeight = ResolutionAdjustment.effectiveScreenHeight (this.transform);
		if (totalHeight < effectiveHeight) {
			return;
		}
		
		float halfEffectiveHeight = effectiveHeight / 2;
		
		bool goAhead = false;
		if (blockBottom.y < (halfEffectiveHeight * -0.87)) {
			goAhead = true;
		}
		if (blockBottom.y > (halfEffectiveHeight * 0.75)) {
			goAhead = true;
		}
		
		if (!goAhead) {
			return;
		}
		
		Vector3 start = transform.localPosition;
		Vector3 end = start;
		// Subtracting the edge's y shifts the layout so that edge ends at zero in the parent's
		// space.
		end.y -= blockBottom.y;
		BBAnimationHelper.lerpMe (this, 0.35f, 
		                          (lerpValue) => {
			transform.localPosition = Vector3.Lerp (start, end, lerpValue);
			BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		},
		                          () => {
			transform.localPosition = end;
			BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		});
	}
	
	/// <summary>
	/// The block's bottom in the layout's parent space is layout y plus block local y minus block
	/// height. For example, a layout at 200 and a block at -170 with height 50 give -20.
	/// </summary>
	public Vector3 bottomEdge (BBContentArea block)
	{
		float blockHeight = block.mmPrefabObject.blockHeight ();
		Vector3 blockPosition = block.gameObject.transform.localPosition;
		Vector3 layoutPosition = transform.localPosition;
		layoutPosition.y = layoutPosition.y + blockPosition.y - blockHeight;
		return layoutPosition;
	}
	
	/// <summary>
	/// Brings the bottom of the whole column to y 0; with no blocks the edge is zero and nothing
	/// moves.
	/// </summary>
	public void scrollToCenter ()
	{
		Vector3 bottomEdge = this.bottomEdge ();
		Vector3 start = transform.localPosition;
		Vector3 end = start;
		end.y -= bottomEdge.y;
		BBAnimationHelper.lerpMe (this, 0.35f, 
		                          (lerpValue) => {
			transform.localPosition = Vector3.Lerp (start, end, lerpValue);
			BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		},
		                          () => {
			transform.localPosition = end;
			BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		});
	}

	/// <summary>
	/// Zero-height blocks are skipped, and each counted block adds one gutter, including the last.
	/// For example, heights 100, 0 and 50 with a gutter of 10 total 170.
	/// </summary>
	public float totalContentHeight ()
	{
		float theHeight = 0;

		float defaultBlockGutter = BBConfigManager.instance.floatForKey ("default block gutter");
		
		for (int i=0; i<blocks.Count; i++) {
			float currentHeight = blocks[i].mmPrefabObject.blockHeight ();
			if (currentHeight != 0) {
				theHeight += currentHeight + defaultBlockGutter;
			}
		}
		return theHeight;
	}

	/// <summary>
	/// Reparenting first makes the localPosition set next relative to this layout.
	/// </summary>
	public void layoutBlock (BBContentArea block)
	{
		block.transform.parent = this.transform;
		Vector3 position = positionForBlock (block);
		block.transform.localPosition = position;
		block.gameObject.SetActive (true);
		block.mmPrefabObject.resetOrientationValues ();
		block.blockShouldShow ();
		block.BroadcastMessage ("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		
		resetCollider ();
	}
	
	/// <summary>
	/// The collider spans the content plus two screen heights plus 100, with its top one screen
	/// height above this origin. For example, content 500 on an 800-pixel screen gives a height of
	/// 2200 centred at y -300, covering +800 to -1400. Without a BoxCollider nothing changes.
	/// </summary>
	public void resetCollider ()
	{
		BoxCollider collider = GetComponent<BoxCollider>();
		if (collider == null) {
			return;
		}
		float height = totalContentHeight () + Screen.height * 2 + 100;
		collider.center = new Vector3 (0, (-height / 2) + Screen.height, collider.center.z);
		collider.size = new Vector3 (Screen.width * 1.5f, height, 1);
	}

	/// <summary>
	/// Returns how far the block's bottom lies below the screen's lower edge (minus half the screen
	/// height over the y scale), or 0 when it is above. For example, screen 800, scale 1 and a
	/// bottom at -500 give 100.
	/// </summary>
	public float blockOffscreenOffset (BBContentArea block)
	{
		Vector3 bottomEdge = this.bottomEdge (block);

		Vector3 scale = ResolutionAdjustment.resolutionScale (this.transform);
		if (bottomEdge.y > Screen.height / scale.y / -2) {
			return 0;
		}
		return Screen.height / scale.y / -2 - bottomEdge.y;
	}
	
	/// <summary>
	/// Walks down from the top, subtracting each non-zero height plus the gutter. A block not yet
	/// listed lands below all of them. A listed block gets the offset after its own height is
	/// subtracted. For example, with gutter 10 and heights 100 and 50, a new block gets -170 and
	/// the first block gets -110.
	/// </summary>
	public Vector3 positionForBlock (BBContentArea block)
	{
		Vector3 theVector = Vector3.zero;
		
		float defaultBlockGutter = BBConfigManager.instance.floatForKey ("default block gutter");
		
		for (int i=0; i<blocks.Count; i++) {
			float blockHeight = blocks[i].mmPrefabObject.blockHeight ();
			if (blockHeight != 0) {
				theVector.y -= blockHeight + defaultBlockGutter;
				if (blocks[i] == block) {
					return theVector;
				}
			}
		}
		return theVector;
	}
	
	/// <summary>
	/// Null is ignored. Removing the block from whichever list holds it keeps later positions and
	/// heights from counting it.
	/// </summary>
	public void moveBlockOut (BBContentArea theBlock)
	{
		if (theBlock == null) {
			return;
		}
		theBlock.blockShouldMoveOut (true);
		
		if (blocks.Contains (theBlock)) {
			blocks.Remove (theBlock);
		}
		
		if (backLayerBlocks.Contains (theBlock)) {
			backLayerBlocks.Remove (theBlock);
		}
	}
	
	/// <summary>
	/// Passes false and keeps both lists, so moveBlocksIn can bring the same blocks back.
	/// </summary>
	public void moveBlocksOut ()
	{
		for (int i=0; i<blocks.Count; i++) {
			blocks[i].blockShouldMoveOut (false);
		}
		for (int i=0; i<backLayerBlocks.Count; i++) {
			backLayerBlocks[i].blockShouldMoveOut (false);
		}
	}
	
	public void moveBlocksIn ()
	{
		for (int i=0; i<blocks.Count; i++) {
			blocks[i].blockShouldMoveIn ();
		}
		for (int i=0; i<backLayerBlocks.Count; i++) {
			backLayerBlocks[i].blockShouldMoveIn ();
		}
	}
	
	/// <summary>
	/// Unity runs Destroy at the end of the frame, but the lists are emptied at once.
	/// </summary>
	public void destroyBlocks ()
	{
		for (int i=0; i<blocks.Count; i++) {
			Destroy (blocks[i].gameObject);
		}
		for (int i=0; i<backLayerBlocks.Count; i++) {
			Destroy (backLayerBlocks [i].gameObject);
		}
		blocks.Clear ();
		backLayerBlocks.Clear ();
	}

	/// <summary>
	/// Passes true, as moveBlockOut does, then forgets every block without destroying any here.
	/// </summary>
	public void moveBlocksOutAndDestroy ()
	{
		for (int i=0; i<blocks.Count; i++) {
			blocks[i].blockShouldMoveOut (true);
		}
		for (int i=0; i<backLayerBlocks.Count; i++) {
			backLayerBlocks[i].blockShouldMoveOut (true);
		}
		blocks.Clear ();
		backLayerBlocks.Clear ();
	}
	
	/// <summary>
	/// Returns the preceding block in whichever list holds the given block, or null when it is
	/// first. A block in neither list gets the last main block. With fewer than two main blocks the
	/// result is null, without checking the back layer.
	/// </summary>
	public BBContentArea blockThatIsAbove (BBContentArea block)
	{
		if (blocks.Count < 2) {
			return null;
		}
		
		for (int i=0; i<blocks.Count; i++) {
			if (blocks[i] == block) {
				return (i == 0) ? null : blocks[i-1];
			}
		}
		
		for (int i=0; i<backLayerBlocks.Count; i++) {
			if (backLayerBlocks[i] == block) {
				return (i == 0) ? null : backLayerBlocks[i-1];
			}
		}
		
		return blocks[blocks.Count-1];
	}
}
