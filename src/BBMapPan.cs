/*
 * Pans a map object by mouse drag, single touch or gamepad stick, and eases it back so its corner
 * markers stay against the camera's viewport edges. Update routes pointer input to
 * handleSingleMouse or handleSingleTouch. Those methods use the dirty flag to tell the first frame
 * of a press from later frames, and move the map by the pointer delta. When the mouse is released
 * after a drag, or a "BBMapPanSnapNotification" arrives, snapback is called. It lerps the position
 * through BBAnimationHelper and sets snapping while it runs, which makes Update ignore input.
 * While a gamepad is active, LateUpdate moves and clamps the map instead, and Update does nothing.
 */
using UnityEngine;

public class BBMapPan : MonoBehaviour
{
	/// <summary>
	/// The product of this object's x scale and scaleObject2's x scale divides every pointer delta,
	/// so the drag matches the on-screen map size.
	/// </summary>
	public GameObject scaleObject;
    public GameObject scaleObject2;
    /// <summary>
    /// upperLeft and lowerRight mark the map's corners; snapback and snapbackInstant project them
    /// into panCam's viewport to find gaps at the screen edges.
    /// </summary>
    public GameObject upperLeft;
    public GameObject lowerRight;
    public GameObject textureObj;
    public Camera panCam;
	
	/// <summary>
	/// Clamp bounds for gamepad panning in local units; pointer dragging uses texture-based limits
	/// instead.
	/// </summary>
	public float maxGamepadX = 292.5f;
	public float minGamepadX = -292.5f;
	public float maxGamepadY = 171.5f;
	public float minGamepadY = -171.5f;

    private GameObject movementTarget;
    /// <summary>
    /// False on the first frame of a press, so that frame only records downLocation; true
    /// afterwards, so later frames apply deltas. On mouse release it tells Update that a drag
    /// happened and a snapback is due.
    /// </summary>
    private bool dirty;
    private bool snapping;
    private Vector3 downLocation;
    private Vector2 downLocationDifference;
    /// <summary>
    /// Mouse position at OnMouseDown; OnMouseUp compares against it to tell a click from a drag.
    /// </summary>
    private Vector3 clickedDown = Vector3.zero;

    /// <summary>
    /// Touch position at TouchPhase.Began; Update compares it with downLocation when the touch ends
    /// to detect a tap.
    /// </summary>
    private Vector3 touchedDown = Vector3.zero;


    void Start()
    {
        movementTarget = gameObject;
        BBNotificationServer.instance.addObserver (gameObject, "BBMapPanSnapNotification");

        //Determine the scale object from the scale object's transform. 
        Transform themeTransform = transform.parent;
        // scaleObject2 is overwritten with the grandparent, so any Inspector value is replaced
        // here.
        scaleObject2 = themeTransform.parent.gameObject;

        // Walks up the parent chain until a transform with a camera is found; it stops silently at
        // the root, leaving panCam null, which snapback would then dereference.
        while (panCam == null) {
            if (themeTransform.gameObject.camera != null) {
                panCam = themeTransform.gameObject.camera;
            } else {
                themeTransform = themeTransform.parent;
            }

            if (themeTransform == null) { return; }
        }

    }


    //Logic to determine if this mouse press was a click or a drag behavior
    void OnMouseDown()
    {
        clickedDown = Input.mousePosition;
    }

    void OnMouseUp()
    {
        // Exact equality, so any pixel of movement between press and release counts as a drag and
        // posts nothing.
        if (clickedDown == Input.mousePosition)
        {
            BBNotificationServer.instance.postNotification("BBMapClickedNotification");
            clickedDown = Vector3.zero;
        }
    }

    public void BBMapPanSnapNotification()
    {
        // Ignores snap requests while an eased snap is already running, so two lerps never fight
        // over the position.
        if (snapping) { return; }
        snapback();
    }

    public void panTo(GameObject marker)
    {
        movementTarget = gameObject;
        Vector3 markerPosition = marker.transform.localPosition;
        Vector3 target = movementTarget.transform.localPosition;
        // Only x is moved, to the negated marker x, so the marker sits at the parent's origin
        // horizontally (marker at x=100 gives map x=-100); y is kept.
        target.x = -markerPosition.x;
        movementTarget.transform.localPosition = target;
    }

    public void resetPan()
    {
        movementTarget.transform.localPosition = Vector3.zero;
    }

    public void resetPanSnap() {
        snapping = true;
        // The second delegate clears snapping, which lets Update handle pointer input again.
        BBAnimationHelper.lerpMe(this, 0.1f, delegate(float lerpValue)
                                 {
				// Each step lerps from the current position, not the start, so the map closes a
				// fraction of the remaining gap per step.
				movementTarget.transform.localPosition = Vector3.Lerp (movementTarget.transform.localPosition, Vector3.zero, lerpValue);
		},delegate{  snapping = false; });
    }
	
	void LateUpdate(){
		// Runs in LateUpdate and only for gamepad input; Update returns early in the same case, so
		// the two input paths never both move the map.
		if(!GamepadController.instance.gamepadIsActive){ return; }
		
		Vector3 xyVector = movementTarget.transform.localPosition;		
		// Stick values are negated and doubled per frame; xValue 1 moves the map 2 units left each
		// frame, so the view scrolls toward the stick.
		xyVector.x += (GamepadController.instance.xValue * -2.0f);
		xyVector.y += (GamepadController.instance.yValue * -2.0f);		
		
		if(xyVector.x > maxGamepadX) {
			xyVector.x = maxGamepadX;
		}
		if(xyVector.x < minGamepadX) {
			xyVector.x = minGamepadX;
		}
		if(xyVector.y > maxGamepadY) {
			xyVector.y = maxGamepadY;
		}
		if(xyVector.y < minGamepadY) {
			xyVector.y = minGamepadY;
		}
		
		movementTarget.transform.localPosition = xyVector;
	}
	
    void Update() {
	
		if(GamepadController.instance.gamepadIsActive) { 
			return; 
		} 
		
        if (snapping) { return; }

        // A tap is a single touch that ends where it began: handleSingleTouch keeps downLocation
        // at the last position, so it still equals touchedDown only if the finger's last position
        // matches its start.
        if (Input.touches.Length == 1 && Input.touches[0].phase == TouchPhase.Ended && touchedDown == downLocation)
        {
            BBNotificationServer.instance.postNotification("BBMapClickedNotification");
            touchedDown = Vector2.zero;
            return;
        }

        if (Input.touchCount == 0)
        {
            // Holding the right mouse button cancels the drag state without panning or snapping.
            if (Input.GetMouseButtonDown(1) || Input.GetMouseButton(1)) { dirty = false; return; }
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                handleSingleMouse();
                dirty = true;
            }
            else
            {
                // The button is up: snap back once after a drag, then clear dirty so the snap is
                // not repeated on later frames.
                if (dirty) { snapback(); }
                dirty = false;
                return;
            }
        }

        if (Input.touchCount > 1)
        {
            // Multi-touch resets dirty, so the next single touch starts a fresh press instead of
            // jumping by the distance between fingers.
            dirty = false;
        }

        if (Input.touchCount == 1)
        {
            handleSingleTouch();
            dirty = true;
        }
    }

    private void handleSingleMouse()
    {
        if (!dirty)
        {
            downLocation = Input.mousePosition;
        }
        else
        {
            Vector3 differenceVector = Input.mousePosition - downLocation;
            // Screen delta becomes local delta; dragging 20 pixels with a scale product of 2 moves
            // the map 10 units.
            differenceVector = differenceVector / (scaleObject.transform.localScale.x * scaleObject2.transform.localScale.x);

            Vector3 movementVector = movementTarget.transform.localPosition;
            movementVector.x += differenceVector.x;
            movementVector.y += differenceVector.y;

            // Mouse drags are limited to a third of the texture's scale on each side of zero.
            if (movementVector.x > textureObj.transform.localScale.x / 3f)
            {
                movementVector.x = textureObj.transform.localScale.x / 3f;
            } else if (movementVector.x < -textureObj.transform.localScale.x / 3f) {
				movementVector.x = -textureObj.transform.localScale.x / 3f;
			}
			
			if (movementVector.y > textureObj.transform.localScale.y / 3f) {
				movementVector.y = textureObj.transform.localScale.y / 3f;
			} else if (movementVector.y < -textureObj.transform.localScale.y / 3f) {
				movementVector.y = -textureObj.transform.localScale.y / 3f;
			}
			
            movementTarget.transform.localPosition = movementVector;
            // Re-anchoring each frame makes the next delta relative to this frame, not to the
            // original press.
            downLocation = Input.mousePosition;
        }

    }

    private void handleSingleTouch()
    {

        Vector2 touchLocation = Input.GetTouch(0).position;

        if (!dirty)
        {
            downLocation = new Vector3(touchLocation.x, touchLocation.y, 0.0f);
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchedDown = downLocation;

            }
        }
        else
        {
            Vector3 differenceVector = new Vector3(touchLocation.x, touchLocation.y, 0.0f) - downLocation;
            differenceVector = differenceVector / (scaleObject.transform.localScale.x * scaleObject2.transform.localScale.x);

            Vector3 movementVector = movementTarget.transform.localPosition;
            movementVector.x += differenceVector.x;
            movementVector.y += differenceVector.y;

            // Touch drags allow half the texture's scale on each side, wider than the mouse limit.
            if (movementVector.x > textureObj.transform.localScale.x / 2)
            {
                movementVector.x = textureObj.transform.localScale.x / 2;
            }
            else if (movementVector.x < -textureObj.transform.localScale.x / 2)
            {
                movementVector.x = -textureObj.transform.localScale.x / 2;
            }
            if (movementVector.y > textureObj.transform.localScale.y / 2)
            {
                movementVector.y = textureObj.transform.localScale.y / 2;
            }
            else if (movementVector.y < -textureObj.transform.localScale.y / 2)
            {
                movementVector.y = -textureObj.transform.localScale.y / 2;
            }

            movementTarget.transform.localPosition = movementVector;
            downLocation = Input.GetTouch(0).position;
        }
    }

    void panToPosition(GameObject panToObj)
    {
        Vector3 positionObject = panToObj.transform.position;
        Vector3 screenPosition = new Vector3(positionObject.x, positionObject.y, 0);

        // Shifts the map's world position by the target's world x and y, then snaps instantly so
        // no corner gap remains.
        Vector3 distanceMovedVector = movementTarget.transform.position;
        distanceMovedVector.x -= screenPosition.x;
        distanceMovedVector.y -= screenPosition.y;
        movementTarget.transform.position = distanceMovedVector;

        snapbackInstant();
    }


    public void snapbackInstant()
    {
        // Viewport coordinates run 0–1 across the screen; a corner inside (0,1) means that map
        // edge is on screen, leaving empty space beyond it.
        Vector3 upperLeftVector = panCam.WorldToViewportPoint(upperLeft.transform.position);
        Vector3 lowerRightVector = panCam.WorldToViewportPoint(lowerRight.transform.position);
        Vector3 cornerVector = panCam.WorldToViewportPoint(upperLeft.transform.position);

        Vector3 endMovement = Vector3.zero;
        Vector3 upperLeftTarget = panCam.ViewportToWorldPoint(new Vector3(0f, 1f, 0.0f));
        bool xWasFixed = false;

        // The corners are less than one viewport apart horizontally, so the map is narrower than
        // the screen and is centred on x instead.
        if ((lowerRightVector.x - upperLeftVector.x) < 1f)
        {
            xWasFixed = true;
            endMovement.x = (-movementTarget.transform.position.x);
        } else
        {

            if (cornerVector.x > 0.0f && cornerVector.x < 1.0f)
            {
                // Moves the map so its upper-left marker lands on the viewport's left or top edge;
                // a marker at viewport x 0.2 yields a negative shift and moves the map left.
                endMovement.x = upperLeftTarget.x - upperLeft.transform.position.x;
            }
            if (cornerVector.y > 0.0f && cornerVector.y < 1.0f)
            {
                endMovement.y = upperLeftTarget.y - upperLeft.transform.position.y;
            }
        }

        cornerVector = panCam.WorldToViewportPoint(lowerRight.transform.position);
        Vector3 lowerRightTarget = panCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.0f));

        if ((upperLeftVector.y - lowerRightVector.y) < 1f)
        {
            endMovement.y = (-movementTarget.transform.position.y);
            // In the short-map case x is only corrected from the lower-right corner if it was not
            // already centred above.
            if (cornerVector.x > 0.0f && cornerVector.x < 1.0f && !xWasFixed)
            {
                endMovement.x = lowerRightTarget.x - lowerRight.transform.position.x;
            }
        } else
        {

            if (cornerVector.x > 0.0f && cornerVector.x < 1.0f)
            {
                endMovement.x = lowerRightTarget.x - lowerRight.transform.position.x;
            }
            if (cornerVector.y > 0.0f && cornerVector.y < 1.0f)
            {
                endMovement.y = lowerRightTarget.y - lowerRight.transform.position.y;
            }
        }

        // Applies the correction at once, unlike snapback, which eases to it.
        Vector3 fixedLocation = movementTarget.transform.position + endMovement;
        Debug.Log("EndMovement:" + fixedLocation);
        movementTarget.transform.position = fixedLocation;

    }

    public void snapback()
    {
        //Fix movements for upper left corner and lower right corner
        Vector3 upperLeftVector = panCam.WorldToViewportPoint(upperLeft.transform.position);
        Vector3 lowerRightVector = panCam.WorldToViewportPoint(lowerRight.transform.position);
        Vector3 cornerVector = panCam.WorldToViewportPoint(upperLeft.transform.position);

        Vector3 endMovement = Vector3.zero;
        Vector3 upperLeftTarget = panCam.ViewportToWorldPoint(new Vector3(0f, 1f, 0.0f));
        bool xWasFixed = false;

        // A map narrower than the screen skips corner alignment and eases back to local zero
        // through resetPanSnap.
        if ((lowerRightVector.x - upperLeftVector.x) < 1f)
        {
            xWasFixed = true;
            endMovement.x = (-movementTarget.transform.position.x);

            resetPanSnap();
            return;
        }

        if (cornerVector.x > 0.0f && cornerVector.x < 1.0f)
        {
            endMovement.x = upperLeftTarget.x - upperLeft.transform.position.x;
        }
        if (cornerVector.y > 0.0f && cornerVector.y < 1.0f)
        {
            endMovement.y = upperLeftTarget.y - upperLeft.transform.position.y;
        }

        cornerVector = panCam.WorldToViewportPoint(lowerRight.transform.position);
        Vector3 lowerRightTarget = panCam.ViewportToWorldPoint(new Vector3(1f, 0f, 0.0f));

        // The same fallback applies when the map is shorter than the screen.
        if ((upperLeftVector.y - lowerRightVector.y) < 1f)
        {
            endMovement.y = (-movementTarget.transform.position.y);

            resetPanSnap();
            return;
        }
        // Lower-right corrections run after upper-left ones and overwrite them on the same axis.
        if (cornerVector.x > 0.0f && cornerVector.x < 1.0f)
        {
            endMovement.x = lowerRightTarget.x - lowerRight.transform.position.x;
        }
        if (cornerVector.y > 0.0f && cornerVector.y < 1.0f)
        {
            endMovement.y = lowerRightTarget.y - lowerRight.transform.position.y;
        }


        // The target is captured once, so the lerp eases toward a fixed point even though the map
        // moves each step.
        Vector3 fixedLocation = movementTarget.transform.position + endMovement;
        Debug.Log("EndMovement:" + fixedLocation);

        snapping = true;
        BBAnimationHelper.lerpMe(this, 0.1f, delegate(float lerpValue)
                                 {
				movementTarget.transform.position = Vector3.Lerp (movementTarget.transform.position, fixedLocation, lerpValue);
		},delegate{  snapping = false; });

    }
}
