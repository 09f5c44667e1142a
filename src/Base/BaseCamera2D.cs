/*
 * Drives an orthographic 2D camera from touch, mouse and player positions. Each Update reads input
 * in priority order (pinch, then a single press that becomes a tap, drag or swipe, then the wheel)
 * and turns it into zoom or move requests. It then frames the active players and advances any
 * timed move or zoom. Timed requests store start, target and elapsed time in fields and ease
 * between them with SmoothStep, while zero-time requests apply at once. BindCamera runs after
 * position or size changes to clamp the zoom and keep the view inside the bound rectangle, and the
 * virtual Pinch, Wheel, Drag, Swipe and Press hooks let subclasses change the responses.
 */
using UnityEngine;


namespace Base 
{
	public class BaseCamera2D : BaseMonoBehaviour 
	{
		public bool followX;
		public bool followY;
		public bool useScaledTime = true;

		/// <summary>
		/// FollowTargets frames only entries that are non-null, playing and not dead; the array
		/// must be assigned whenever followX or followY is set, since its Length is read.
		/// </summary>
		public BasePlayer2D[] players; 

		public bool canMove;
		public bool boundX;
		/// <summary>
		/// The default bounds form a 12.8 by 7.2 world rectangle starting at 0, and the default
		/// start position 6.4, 3.6 is its centre.
		/// </summary>
		public float rightBound = 12.8f;
		public float leftBound = 0f;
		public bool boundY;
		public float topBound = 7.2f;
		public float bottomBound = 0f;

		public bool canDrag;
		public bool canZoom;
		public bool boundZoom;

		public bool canWheel;
		public bool canPinch;
		public bool canSwipe;
		public bool canPress;

		public float startPosX = 6.4f;
		public float startPosY = 3.6f;
		/// <summary>
		/// Compared against screen-pixel distances, like swipeTolerance; both are measured from
		/// dragStartPos, which every drag step resets, so a swipe is only reported when the pointer
		/// covers swipeTolerance pixels since the last step, e.g. 50 pixels within one frame.
		/// </summary>
		public float dragTolerance = 10f;

		/// <summary>
		/// orthographicSize is half the visible height, so zoomStart 3.6 shows exactly the 7.2-high
		/// default bounds; with all three values equal and boundZoom set, every zoom is clamped
		/// back to 3.6.
		/// </summary>
		public float zoomMin = 3.6f;
		public float zoomStart = 3.6f;
		public float zoomMax = 3.6f;
		public float zoomStep = 0.5f;
		public float pinchStep = 0.5f;

		public float swipeTolerance = 50f;

		[HideInInspector] public Camera cam;
		protected Vector2 dragStartPos;
		/// <summary>
		/// Holds -1 when the press came from the mouse, matching the fingerId CheckPress computes
		/// for mouse input.
		/// </summary>
		protected int dragFingerId;
		protected bool pressed;
		protected bool hasMoved;
		protected float pinchDistance;
		/// <summary>
		/// Timed zoom and move state: ZoomCamera and MoveCamera fill the old value, target, elapsed
		/// and total time, and Update eases between them until elapsed reaches the total.
		/// </summary>
		protected bool zoomCamera;
		protected float targetCameraZoom;
		protected float oldCameraZoom;
		protected float zoomTime;
		protected float zoomTotalTime;
		protected bool moveCamera;
		protected Vector2 targetCameraPos;
		protected Vector2 oldCameraPos;
		protected float moveTime;
		protected float moveTotalTime;

		/// <summary>
		/// Needs a Camera on the same GameObject; later steps dereference cam and read positions
		/// from cam.transform while writing them to this GameObject.
		/// </summary>
		protected virtual void Awake()
		{
			cam = gameObject.GetComponent<Camera>();

			ResetCamera();
		}
		
		/// <summary>
		/// Forces orthographic projection, applies the start size and position, then clamps them;
		/// it does not clear moveCamera or zoomCamera, so a timed move or zoom already running
		/// continues on the next Update.
		/// </summary>
		public void ResetCamera()
		{
			cam.orthographic = true;
			cam.orthographicSize = zoomStart;
			
			this.gameObject.ChangePosXY(startPosX, startPosY);

			BindCamera();
		}

		/// <summary>
		/// A smaller orthographicSize shows less world, so this zooms in; e.g. size 3.6, zoomStep
		/// 0.5 and n 2 request 2.6.
		/// </summary>
		public virtual void ZoomIn(int n, float time)
		{
			ZoomCamera(cam.orthographicSize - (zoomStep * n), time);
		}
		public virtual void ZoomOut(int n, float time)
		{
			ZoomCamera(cam.orthographicSize + (zoomStep * n), time);
		}
		/// <summary>
		/// Does nothing unless canZoom is set, which also silences Pinch and Wheel since they route
		/// through here. A time of 0 applies the size at once; otherwise Update eases from the
		/// current size to newZoom over time seconds.
		/// </summary>
		public virtual void ZoomCamera(float newZoom, float time)
		{
			if(canZoom)
			{
				if(time == 0)
				{
					cam.orthographicSize = newZoom;
					BindCamera();
					zoomCamera = false;
				}
				else
				{
					oldCameraZoom = cam.orthographicSize;
					targetCameraZoom = newZoom;
					zoomTime = 0;
					zoomTotalTime = time;

					// Clamps with the current size, not the target; the target size is clamped
					// frame by frame when Update calls BindCamera during the animation.
					BindCamera();

					zoomCamera = true;
				}
			}
		}

		/// <summary>
		/// Does nothing unless canMove is set, so Drag only moves the camera when both canDrag and
		/// canMove are on. A time of 0 jumps straight to newPos; otherwise Update eases there over
		/// time seconds.
		/// </summary>
		public virtual void MoveCamera(Vector2 newPos, float time)
		{


			if(canMove)
			{
				if(time == 0)
				{
					this.gameObject.ChangePosXY(newPos);
					
					moveCamera = false;
					
					BindCamera();
					
				}
				else
				{
					oldCameraPos = new Vector2(cam.transform.position.x, cam.transform.position.y);
					
					targetCameraPos = newPos;
					
					moveTime = 0;
					moveTotalTime = time;
					
					BindCamera();
					
					moveCamera = true;
				}
			}
		}
		
		/// <summary>
		/// The first input check that returns true consumes the frame, so lower-priority checks are
		/// skipped.
		/// </summary>
		protected virtual void Update()
		{
			// A UI click reported by the input manager cancels any press and skips camera input
			// for this frame.
			if(!Game.InputManager.instance.uiClicked)
			{
				if(cam != null)
				{
					bool inputChecked = false;

					if(!inputChecked && canPinch)
					{
						inputChecked = CheckPinch();

						// Cancelling the press here stops a finger left down after a pinch from
						// being treated as a tap or drag.
						if(inputChecked)
							pressed = false;
					}

					if(!inputChecked)
					{
						if(canPress || canDrag || canSwipe)
						{
							inputChecked = CheckPress();
						}
					}

					if(!inputChecked && canWheel)
					{
						inputChecked = CheckWheel();
					}
				}
				else
				{
					pressed = false;
				}
			}
			else
			{
				pressed = false;
			}

			// Cleared every frame, so a UI click only blocks camera input in the frame it was
			// reported for before this Update.
			Game.InputManager.instance.uiClicked = false;

			FollowTargets();

			// A timed move writes the position after FollowTargets, so it overrides following in
			// the same frame.
			if(moveCamera)
			{
				moveTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;
				
				// Snapping to the target on overshoot keeps the last frame from passing it; the move
				// then ends.
				if(moveTime >= moveTotalTime)
				{
					this.gameObject.ChangePosXY(targetCameraPos);
					moveCamera = false;
				}
				else
				{
					
					// SmoothStep eases in and out: at a quarter of the time the camera has covered
					// 0.15625 of the way, at half it has covered 0.5.
					this.gameObject.ChangePosXY(Vector2.Lerp(oldCameraPos, targetCameraPos, Mathf.SmoothStep(0f, 1f, 
						moveTime/moveTotalTime)));
				}
				
				BindCamera();			
			}

			if(zoomCamera)
			{
				zoomTime += useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime;

				// Same snap rule as the move: once elapsed reaches the total, the exact target
				// size is set and the zoom ends.
				if(zoomTime >= zoomTotalTime)
				{
					cam.orthographicSize = targetCameraZoom;
					zoomCamera = false;
				}
				else
				{
					cam.orthographicSize = Mathf.Lerp(oldCameraZoom, targetCameraZoom, Mathf.SmoothStep(0f, 1f, 
						zoomTime/zoomTotalTime));
				}
				
				BindCamera();			
			}
		}
		
		/// <summary>
		/// Clamps zoom first because the allowed position depends on the view extents. Then, for
		/// each bound axis, a view wider than the range is centred on it; otherwise an edge past
		/// the range is pushed back inside. Nothing happens when no bound flag is set.
		/// </summary>
		protected virtual void BindCamera()
		{
			if(boundZoom || boundX || boundY)
			{
				Vector2 newCameraPos = new Vector2(cam.transform.position.x, cam.transform.position.y);
				
				if(boundZoom)
				{
					cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, zoomMin, zoomMax);
				}
				
				if(boundX)
				{
					// Example with defaults: size 3.6 and aspect 16/9 give a half-width of 6.4,
					// exactly half the 12.8 range; a camera at x 5 has its left edge at -1.4 and
					// is moved to x 6.4.
					float horzExtent = cam.orthographicSize * cam.aspect;
					float left = newCameraPos.x - horzExtent;
					float right = newCameraPos.x + horzExtent;
					float width = rightBound - leftBound;
					if (2*horzExtent > width)
						newCameraPos.x = leftBound + width/2;
					else if (left < leftBound)
						newCameraPos.x = leftBound + horzExtent;
					else if (right > rightBound)
						newCameraPos.x = rightBound - horzExtent;
				}
				
				if(boundY)
				{
					float vertExtent = cam.orthographicSize;
					float top = newCameraPos.y + vertExtent;
					float bottom = newCameraPos.y - vertExtent;
					float height = topBound - bottomBound;
					if (2*vertExtent > height)
						newCameraPos.y = bottomBound + height/2;
					else if (bottom < bottomBound)
						newCameraPos.y = bottomBound + vertExtent;
					else if (top > topBound)
						newCameraPos.y = topBound - vertExtent;
				}
				
				this.gameObject.ChangePosXY(newCameraPos);
			}
		}

		/// <summary>
		/// Builds the bounding box of the active players and pads it by threshold world units on
		/// every side. It then eases the camera toward the box centre and toward a size that fits
		/// the box; with no active players nothing changes.
		/// </summary>
		protected virtual void FollowTargets()
		{
			if(followX || followY)
			{
				Vector2 newCameraFollow = new Vector2(cam.transform.position.x, cam.transform.position.y);
				float currentZoom = cam.orthographicSize;

				float threshold = 3;

				bool first = true;

				Vector2 topRight = Vector2.zero;
				Vector2 bottomLeft = Vector2.zero;

				int numActive = 0;

				for(int i = 0; i < players.Length; i++)
				{
					if(players[i] != null && players[i].playing && !players[i].dead)
					{
						Vector2 p = players[i].GetCenter();

						if(first)
						{
							first = false;

							topRight = p;
							bottomLeft = p;
						}
						else
						{
							if(p.x < bottomLeft.x)
								bottomLeft.x = p.x;

							if(p.y < bottomLeft.y)
								bottomLeft.y = p.y;

							if(p.x > topRight.x)
								topRight.x = p.x;

							if(p.y > topRight.y)
								topRight.y = p.y;
						}

						numActive++;
					}
				}

				if(numActive > 0)
				{
					bottomLeft.x -= threshold;
					bottomLeft.y -= threshold;

					topRight.x += threshold;
					topRight.y += threshold;

					float zoomForX = currentZoom;
					float zoomForY = currentZoom;

					if(followX)
					{
						float width = topRight.x - bottomLeft.x;
						
						// A padded width is converted to a half-height by dividing by aspect and
						// by 2; e.g. players at x 0 and 10 pad to width 16, which at aspect 2
						// needs size 4.
						zoomForX = width / cam.aspect / 2f;

						newCameraFollow.x = (topRight.x + bottomLeft.x) / 2f;
					}

					if(followY)
					{
						float height = topRight.y - bottomLeft.y;

						zoomForY = height / 2f;

						newCameraFollow.y = (topRight.y + bottomLeft.y) / 2f;
					}

					// When only one axis is followed, the other term stays at the present size, so
					// Max can widen the view but never narrows it below its current size.
					currentZoom = Mathf.Max(zoomForX, zoomForY);

					// The factor is twice the frame time, so at 60 frames per second each frame
					// closes about 3.3 percent of the remaining gap.
					cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, currentZoom, (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 2);

					this.gameObject.ChangePosXY(Mathf.Lerp(this.gameObject.transform.position.x, newCameraFollow.x, (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 2),
					                            Mathf.Lerp(this.gameObject.transform.position.y, newCameraFollow.y, (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime) * 2));

					BindCamera();


				}
			}
		}

		/// <summary>
		/// Uses the first two touches. Returns true whenever two or more touches are down, even
		/// without movement, which keeps press and wheel handling off for that frame.
		/// </summary>
		protected virtual bool CheckPinch()
		{
			float deltaDistance = 0;

			if(Input.touchCount >= 2)
			{
				Touch t1 = Input.GetTouch(0);
				Touch t2 = Input.GetTouch(1);
				
				if(t1.phase == TouchPhase.Began || t2.phase == TouchPhase.Began)
				{
					// A newly placed finger resets the reference distance, so the next movement is
					// measured from the new pair.
					pinchDistance = Vector2.Distance(t1.position, t2.position);
				}
				else if(t1.phase == TouchPhase.Moved || t2.phase == TouchPhase.Moved)
				{
					float touchDistance = Vector2.Distance(t1.position, t2.position);
					
					float delta = Mathf.Abs(touchDistance - pinchDistance);
					
					if(touchDistance > pinchDistance)
					{
						// Spreading the fingers gives a negative value, and so a smaller size in
						// Pinch, zooming in; closing them zooms out.
						deltaDistance = -delta;
					}
					else if(touchDistance < pinchDistance)
					{
						deltaDistance = delta;
					}
					
					pinchDistance = touchDistance;
				}
				
				if(deltaDistance != 0)
				{
					Pinch(deltaDistance);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Handles one touch or the left mouse button, including the release frame through
		/// GetMouseButtonUp. A press becomes a swipe, a drag or, if released without moving, a tap
		/// passed to Press; returns true when one of these is handled this frame.
		/// </summary>
		protected virtual bool CheckPress()
		{
			if(Input.touchCount == 1 || Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
			{
				Vector2 dragCurrentPos = Input.touchCount == 1 ? 
					Input.GetTouch(0).position : (Vector2)Input.mousePosition;

				bool startPress = Input.touchCount == 1 ? 
					Input.GetTouch(0).phase == TouchPhase.Began : Input.GetMouseButtonDown(0);	

				bool endPress = Input.touchCount == 1 ? 
					Input.GetTouch(0).phase == TouchPhase.Ended : Input.GetMouseButtonUp(0);	

				int fingerId = Input.touchCount == 1 ? 
					Input.GetTouch(0).fingerId : -1;

				
				if(startPress)
				{
					dragFingerId = fingerId;

					dragStartPos = dragCurrentPos;

					hasMoved = false;
					
					pressed = true; 
				}
					
				// A change of pointer during a press, such as another finger id or a switch
				// between touch and mouse, cancels the press.
				if(pressed && dragFingerId != fingerId)
				{
					pressed = false;
					return false;
				}

				bool swiped = false;

				float dragDist = Vector2.Distance(dragCurrentPos, dragStartPos);

				if(dragDist >= swipeTolerance && pressed && canSwipe)
				{
					swiped = true;

					hasMoved = true;

					Vector2 deltaVector = dragCurrentPos - dragStartPos;
					
					Swipe(deltaVector);

					// Resetting the start after each swipe or drag makes every later distance
					// incremental from the last handled step.
					dragStartPos = dragCurrentPos;

					return true;
				}

				bool dragged = dragDist >= dragTolerance;
				
				if(!swiped && dragged && pressed)
				{
					// hasMoved is set even when canDrag is off, so a press that moved past
					// dragTolerance is never reported as a tap.
					hasMoved = true;

					// Both screen points go through the same camera, so Drag receives the world
					// distance the pointer travelled.
					Vector2 deltaVector = (Vector2)cam.ScreenToWorldPoint(dragCurrentPos) - (Vector2)cam.ScreenToWorldPoint(dragStartPos);
					
					if(canDrag)
					{
						Drag(deltaVector);
					}
					
					dragStartPos = dragCurrentPos;

					return true;
				}
				else if(endPress)
				{
					if(!hasMoved && pressed)
					{
						pressed = false;

						if(canPress)
						{
							dragCurrentPos = Input.touchCount == 1 ? 
								Input.GetTouch(0).position : (Vector2)Input.mousePosition;

							Ray ray = cam.ScreenPointToRay(dragCurrentPos);
							// Casts a 2D ray from the screen point's world origin along the camera
							// direction and passes the hit, possibly empty, to Press.
							RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction);
							
							Press(hit);

							return true;
						}
					}
				}
			}
			else
			{
				pressed = false;
			}

			return false;
		}

		protected virtual bool CheckWheel()
		{
			float wheel = Input.mouseScrollDelta.y;

			if(wheel != 0)
			{
				// Clamping to -1..1 makes each wheel event step at most one zoomStep, whatever
				// scroll amount the device reports.
				Wheel(Mathf.Clamp(wheel, -1f, 1f));

				return true;
			}

			return false;
		}

		protected virtual void Pinch(float value)
		{
			// Dividing by the screen height makes sensitivity independent of resolution; e.g.
			// fingers closing 200 pixels on a 1000-pixel-high screen with pinchStep 0.5 add 0.1 to
			// the size.
			ZoomCamera(cam.orthographicSize + value/cam.pixelHeight*pinchStep, 0);
		}

		protected virtual void Wheel(float value)
		{
			// A positive value shrinks the size by zoomStep, animated over 0.1 seconds.
			ZoomCamera(cam.orthographicSize - (value*zoomStep), .1f);
		}

		protected virtual void Drag(Vector2 value)
		{
			// Subtracting the world delta moves the camera opposite to the pointer, so the scene
			// appears to follow the finger.
			MoveCamera((Vector2)cam.transform.position - value, 0f);
		}

		/// <summary>
		/// Empty hook; the base camera only consumes the swipe input.
		/// </summary>
		protected virtual void Swipe(Vector2 value)
		{
		}

		/// <summary>
		/// Only objects carrying a BaseInputListener that currently reacts to input are pressed;
		/// BroadcastMessage then calls any Press method on that object and its children, with no
		/// error if none exists.
		/// </summary>
		protected virtual void Press(RaycastHit2D hit)
		{
			if(hit)
			{
				BaseInputListener listener = hit.transform.gameObject.GetComponent<BaseInputListener>();

				if(listener != null && listener.ShouldReactToInput())
				{
					hit.transform.gameObject.BroadcastMessage("Press", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

}
