/*
 * Places BBContentArea blocks at this transform's origin and remembers them in order. This lets
 * the layout redo every block on a resolution change and move all of them in or out together.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBSimpleLayout : ResolutionAdjustment {

	List<BBContentArea> blocks = new List<BBContentArea>();
	
	public override void BBAdjustToNewResolution() {
		for (int i = 0; i < blocks.Count; ++i) {
			this.layoutBlock(blocks[i]);
		}
	}
	
	public void moveToZero() {
		SendMessage("BBAdjustToNewResolution", SendMessageOptions.DontRequireReceiver);
	}
	
	public void placeBlock(BBContentArea block) {
		this.layoutBlock(block);
		this.blocks.Add(block);
	}
	
	/// <summary>
	/// Reparents the block, zeroes its position, activates it, resets its orientation values and
	/// tells it to show.
	/// </summary>
	public void layoutBlock(BBContentArea block) {
		block.transform.parent = this.transform;
		block.transform.localPosition = Vector3.zero;
		block.gameObject.SetActive(true);
		block.mmPrefabObject.resetOrientationValues();
		block.blockShouldShow();
	}
	
	/// <summary>
	/// Sums heights plus gutters up to and including the given block. With heights 200 and 300 and
	/// a gutter of 10, the second block gets y = -520; a block that is not in the list gets the
	/// total for all blocks.
	/// </summary>
	public Vector3 positionForBackLayerBlock(BBContentArea block) {
		Vector3 result = Vector3.zero;
		float defaultBackgroundGutter = BBConfigManager.instance.floatForKey("default back layer block gutter");
		
		for (int i = 0; i < blocks.Count; ++i) {
			result.y -= blocks[i].mmPrefabObject.blockHeight() + defaultBackgroundGutter;
			if (blocks[i] == block) {
				return result;
			}
		}
		return result;
	}
	
	public void moveBlocksOut() {
		for (int i = 0; i < blocks.Count; ++i) {
			blocks[i].blockShouldMoveOut(false);
		}
	}

	public void moveBlocksIn() {
		for (int i = 0; i < blocks.Count; ++i) {
			blocks[i].blockShouldMoveIn();
		}
	}
	public void moveBlocksOutAndDestroy() {
		for (int i = 0; i < blocks.Count; ++i) {
			blocks[i].blockShouldMoveOut(true);
		}
		// The list is emptied right after the blocks are told to move out and be destroyed.
		blocks.Clear();
	}
}
