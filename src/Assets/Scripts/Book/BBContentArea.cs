/*
 * Wraps one content prefab on a page and routes chunks of book data to it by action name. The
 * prefab gets first chance at each chunk. Otherwise a static handler table creates a prefab by
 * name, sets its page position or tunes its drifter. Once a prefab is added, its mover is cached
 * and drives staggered move-in and move-out, with delays scaled by blockOrder. The table is filled
 * on the first performActionWithChunk call when empty and is shared by every instance. Move-out
 * ends by telling the prefab to finish and destroying this block.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BBContentArea : MonoBehaviour {
    /// <summary>
    /// Set by addPrefabWithName when the created object carries a BBBelreLinPrefab; hasContent
    /// reports whether it is set, and the show and move methods call into it.
    /// </summary>
    public BBBelreLinPrefab mmPrefabObject = null;
    /// <summary>
    /// Taken from the prefab in addPrefabWithName; when null, move-in and move-out skip the
    /// animation and only the prefab messages are sent.
    /// </summary>
    public BBContentBlockMover mover;

    /// <summary>
    /// Multiplies every move delay, so blocks animate in sequence; order 3 gives a 0.3 s move-in
    /// delay, or 0.15 s with "no delay on move in".
    /// </summary>
    public int blockOrder = 0;

    /// <summary>
    /// Static, so all blocks share one table mapping chunk action names to handlers; several names
    /// alias one delegate, such as "t" and "text".
    /// </summary>
    public static Dictionary<string, Action<BBHashTable,BBContentArea>> actionTable = new Dictionary<string, Action<BBHashTable,BBContentArea>>();

    public bool hasContent() {
        if (mmPrefabObject == null)
            return false;

        return true;
    }

    public void contentWasDestroyed() {
        GameObject.Destroy(gameObject);
    }

    public virtual void blockShouldShow() {
        // Move-in is scheduled before the prefab is told to show.
        blockShouldMoveIn();
        mmPrefabObject.prefabShouldShow();
    }

    public void moveOutComplete() {
        // Runs through the callback registered in blockShouldMoveOut; the prefab finishes before
        // the block object is destroyed.
        mmPrefabObject.prefabShouldFinish();
        GameObject.Destroy(gameObject);
    }

    public virtual void blockShouldMoveIn() {
        if(mover != null) {
            // The mover is reset to its pre-move-in state, then moveIn is invoked by name after
            // the delay.
            mover.goToPreMoveIn();
            if(BBConfigManager.instance.boolForKey("no delay on move in")) {
                // Order 4 gives 0.2 s here and 0.4 s in the branch below.
                mover.Invoke("moveIn",blockOrder*0.05f);
            } else {
                mover.Invoke("moveIn",blockOrder*0.1f);
            }
        }

        // Reparenting puts the prefab under this block's transform, so it follows the block's
        // movement.
        mmPrefabObject.transform.parent = transform;
        // DontRequireReceiver keeps Unity from logging an error when no script on the prefab
        // handles the message.
        mmPrefabObject.SendMessage("blockWillMoveIn",SendMessageOptions.DontRequireReceiver);
    }

    public virtual void blockShouldMoveOut(bool destroyOnCompletion) {
        if(mover != null) {
            mover.destroyOnMoveOut = destroyOnCompletion;
            // Registered before any move starts, so even the immediate move-out path reaches
            // moveOutComplete.
            mover.preMoveOut(delegate() { moveOutComplete(); });

            // An offscreen prefab moves out at once with no stagger.
            if(mmPrefabObject.isOffscreen()) {
                mover.moveOutImmediate();
            } else if(BBConfigManager.instance.boolForKey("no delay on move in")) {
                // Move-out delays are shorter than move-in: order 4 gives 0.04 s with the flag and
                // 0.2 s without.
                mover.moveOutWithDelay(blockOrder*0.01f);
            } else {
                mover.moveOutWithDelay(blockOrder*0.05f);
            }
        }
        // With no mover, no callback is registered, so moveOutComplete is not reached from here.
        mmPrefabObject.SendMessage("blockWillMoveOut",SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Returns true when the prefab or a table handler took the action. The prefab is asked first,
    /// so its handling wins over a table entry of the same name.
    /// </summary>
    public virtual bool performActionWithChunk(string action, BBHashTable chunk) {
        if(actionTable.Count == 0)
            fillActionTable();

        if(mmPrefabObject != null && mmPrefabObject.performActionOnPrefabWithChunk(action,chunk)) {
            return true;
        }

        if(actionTable.ContainsKey(action)) {
            actionTable[action](chunk,this);
            return true;
        }

        return false;
    }

    public void addPrefabWithName(string prefabName, BBHashTable chunk) {
        // A null result leaves the block untouched, including its name.
        GameObject prefab = BBMasterPrefabHandler.instance.makePrefabWithName(prefabName,gameObject);
        if(prefab == null)
            return;
        prefab.SetActive(true);

        BBBelreLinPrefab mm = prefab.GetComponent<BBBelreLinPrefab>();
        if(mm != null) {
            mmPrefabObject = mm;

            if(chunk != null) {
                // For preset chunks the value becomes configPrefix. The lowercased prefix then
                // selects a config entry naming a table action to run on this block. For example,
                // value "Intro" reads "intro block page position".
                if(chunk["type"] as string == "preset" || chunk["type"] as string == "pr") {
                    mmPrefabObject.configPrefix = chunk["value"] as string;

                    string pagePosition = BBConfigManager.instance.stringForKey(mmPrefabObject.configPrefix.ToLower()+" block page position");
                    // The position is applied only when it names a table entry. Position handlers
                    // call setPagePosition, and since mmPrefabObject is already set, no
                    // DefaultText prefab is created.
                    if(pagePosition != null && actionTable.ContainsKey(pagePosition)) {
                        actionTable[pagePosition](chunk,this);
                    }
                }
            }

            // Sent for non-preset chunks too, carrying whatever configPrefix the prefab already
            // holds.
            mm.SendMessage("setConfigPrefix",mmPrefabObject.configPrefix,SendMessageOptions.DontRequireReceiver);

            // Started only after its prefix and page position are set.
            mm.prefabShouldStart(chunk);

            // Replaces any earlier mover, even with null when the new prefab has none.
            mover = mm.GetComponent<BBContentBlockMover>();
        }
        // Gives names such as "DefaultText block".
        name = prefabName+" block";
    }

    public void setPagePosition(BBMMPrefabPosition pos) {
        // Setting a position on an empty block first creates a DefaultText prefab with no chunk.
        if(mmPrefabObject == null) {
            addPrefabWithName("DefaultText",null);
        }
        mmPrefabObject.pagePosition = pos;

        // Also recorded as the layout's last text position.
        BBMasterLayout.instance.lastTextPosition = pos;
    }

    /// <summary>
    /// Tries "&lt;presetKey&gt; &lt;presetItem&gt;", then "default &lt;presetItem&gt;"; ("intro",
    /// "font") reads "intro font", then "default font", and returns null if neither exists.
    /// </summary>
    public string stringForKey(string presetKey, string presetItem) {
        string presetValue = BBConfigManager.instance.stringForKey(presetKey+" "+presetItem);
        if(presetValue != null)
            return presetValue;

        return BBConfigManager.instance.stringForKey("default "+presetItem);
    }

    /// <summary>
    /// Text, option, link and image handlers create a prefab only when the block has none.
    /// Achievement, bonus, card and similar handlers always call addPrefabWithName, which reassigns
    /// mmPrefabObject when the new object has the component.
    /// </summary>
    public static void fillActionTable() {
        actionTable["text"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultText",chunk);
            }
        };
        actionTable["t"] = actionTable["text"];

        actionTable["melee"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultMelee",chunk);
            }
        };

        actionTable["dynamicOption"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultOption",chunk);
            }
        };

        actionTable["turnto"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultTurnto",chunk);
            }
        };
        actionTable["tt"] = actionTable["turnto"];

        actionTable["avatarImage"] = delegate(BBHashTable chunk, BBContentArea block) {
            // The image ID is picked up even when the block already has content and no prefab is
            // made.
            BBAchievementController.instance.pickupImageWithID(chunk["value"] as string);
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("AvatarImage",chunk);
            }
        };

        actionTable["image"] = delegate(BBHashTable chunk, BBContentArea block) {
            BBAchievementController.instance.pickupImageWithID(chunk["value"] as string);
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultImage",chunk);
            }
        };
        actionTable["location"] = actionTable["image"];

        actionTable["combatImage"] = delegate(BBHashTable chunk, BBContentArea block) {
            BBAchievementController.instance.pickupImageWithID(chunk["value"] as string);
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultCombatImage",chunk);
            }
        };

        actionTable["achievement"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("defaultAchievement",chunk);
        };

        actionTable["showBonus"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("defaultBonus",chunk);
        };

        actionTable["showCard"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("DefaultTradingCardBlock",chunk);
        };

        actionTable["showPenalty"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("defaultPenalty",chunk);
        };

        actionTable["narrativeCombat"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("narrativeCombat",chunk);
        };

        actionTable["clearspace"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("ClearSpace",chunk);
        };

        actionTable["showCheckpoints"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("showCheckpoints",chunk);
        };

        actionTable["showShortcuts"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("showShortcuts",chunk);
        };

        actionTable["autoname"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("autoname",chunk);
        };

        actionTable["showPrompt"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("DefaultPrompt",chunk);
        };

        actionTable["playerHealth"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("PlayerHealth",chunk);
        };

        actionTable["enemyHealth"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("EnemyHealth",chunk);
        };

        actionTable["showAvatar"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("DefaultAvatar",chunk);
        };

        actionTable["showPanel"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.addPrefabWithName("showPanel",chunk);
        };

        // Every link kind and combat share this one handler.
        actionTable["action"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("DefaultAction",chunk);
            }
        };
        actionTable["inputLink"] = actionTable["action"];
        actionTable["optionLink"] = actionTable["action"];
        actionTable["nameLink"] = actionTable["action"];
        actionTable["debugJumpLink"] = actionTable["action"];
        actionTable["colorLink"] = actionTable["action"];
        actionTable["combat"] = actionTable["action"];

        actionTable["prefab"] = delegate(BBHashTable chunk, BBContentArea block) {
            // The chunk value is used directly as the prefab name.
            block.addPrefabWithName(chunk["value"] as string,chunk);
        };

        actionTable["preset"] = delegate(BBHashTable chunk, BBContentArea block) {
            string presetName = chunk["value"] as string;
            // The config entry "<lowercased preset> block prefab name" picks the prefab and falls
            // back to the preset name. Value "Boss" with no entry loads "Boss"; an entry of "none"
            // adds nothing.
            string prefabName = BBConfigManager.instance.stringForKey(presetName.ToLower()+" block prefab name");
            if(prefabName == null)
                prefabName = presetName;

            if(prefabName != "none") {
                block.addPrefabWithName(prefabName,chunk);
            }
        };
        actionTable["pr"] = actionTable["preset"];

        actionTable["backLayer"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null) {
                block.addPrefabWithName("BackLayer",chunk);
            }
        };

        actionTable["driftPosition"] = delegate(BBHashTable chunk, BBContentArea block) {
            // Drift handlers only tune a BBBlockDrifter already on the prefab and do nothing when
            // either is missing.
            if(block.mmPrefabObject == null)
                return;
            BBBlockDrifter driftScript = block.mmPrefabObject.GetComponent<BBBlockDrifter>();
            if(driftScript == null)
                return;

            // The chunk value is parsed by vector3FromString.
            driftScript.driftPosition = BBConfigManager.vector3FromString(chunk["value"] as string);
        };

        actionTable["driftScale"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null)
                return;
            BBBlockDrifter driftScript = block.mmPrefabObject.GetComponent<BBBlockDrifter>();
            if(driftScript == null)
                return;

            // floatFromHashObject converts whatever object the chunk holds to a float.
            driftScript.driftScale = BBSystemHelper.floatFromHashObject(chunk["value"]);
        };

        actionTable["driftAngle"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null)
                return;
            BBBlockDrifter driftScript = block.mmPrefabObject.GetComponent<BBBlockDrifter>();
            if(driftScript == null)
                return;

            driftScript.driftAngle = BBSystemHelper.floatFromHashObject(chunk["value"]);
        };
        actionTable["driftTime"] = delegate(BBHashTable chunk, BBContentArea block) {
            if(block.mmPrefabObject == null)
                return;
            BBBlockDrifter driftScript = block.mmPrefabObject.GetComponent<BBBlockDrifter>();
            if(driftScript == null)
                return;

            driftScript.driftTime = BBSystemHelper.floatFromHashObject(chunk["value"]);
        };

        // Position handlers ignore the chunk and only call setPagePosition.
        actionTable["fullWidth"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.fullWidth);
        };

        actionTable["rightHalf"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.rightHalf);
        };

        actionTable["rightThird"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.rightThird);
        };

        actionTable["rightTwoThirds"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.rightTwoThirds);
        };

        actionTable["leftHalf"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.leftHalf);
        };

        actionTable["leftThird"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.leftThird);
        };

        actionTable["leftTwoThirds"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.leftTwoThirds);
        };

        actionTable["centerHalf"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.centerHalf);
        };

        actionTable["centerThird"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.centerThird);
        };

        actionTable["centerTwoThirds"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.centerTwoThirds);
        };

        actionTable["randomPosition"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.random);
        };

        actionTable["oversize"] = delegate(BBHashTable chunk, BBContentArea block) {
            block.setPagePosition(BBMMPrefabPosition.oversize);
        };
    }
}
