/*
 * Runs a player's life cycle: the player stays idle until a wake input, then alternates between
 * alive and dead with a respawn delay. A lives counter limits respawns, and each revive refills
 * health and energy and grants invulnerability. Update drives the timers and input, while
 * FixedUpdate refreshes six directional contact flags with thin box probes before the velocity
 * step. ManageInput and UpdateVelocity are empty hooks for subclasses. Awake must run first: it
 * caches components, guarantees an input listener, hides the renderer and disables physics until
 * the first Revive.
 */
using UnityEngine;


namespace Base {
	public class BasePlayer : BaseMonoBehaviour 
	{
		public int playerNum = 0;

		/// <summary>
		/// Set by StartPlaying and never cleared in this class; while false, Update only listens
		/// for the wake input.
		/// </summary>
		[HideInInspector]
		public bool playing = false;

		/// <summary>
		/// Decremented on each death; Revive does nothing once it reaches 0.
		/// </summary>
		[HideInInspector]
		public int lives = 1000;

		/// <summary>
		/// Starts true so the first Revive, from StartPlaying, brings the player in.
		/// </summary>
		[HideInInspector]
		public bool dead = true;

		[HideInInspector]
		public bool invulnerable = false;

		[HideInInspector]
		public int score = 0;

		/// <summary>
		/// Awake fills it from a Vector2, and the implicit conversion sets z to 0, so Revive always
		/// places the player at z 0.
		/// </summary>
		[HideInInspector]
		public Vector3 startPos = Vector3.zero;

		[HideInInspector]
		public float health = 100f;

		[HideInInspector]
		public float maxHealth = 100f;

		[HideInInspector]
		public float energy = 100f;

		[HideInInspector]
		public float maxEnergy = 100f;

		/// <summary>
		/// Seconds of scaled time spent dead before Update revives the player; currentDeadCooldown
		/// counts down from it.
		/// </summary>
		protected float deadCooldown = 1f;
		protected float currentDeadCooldown = 0f;
		/// <summary>
		/// With the default of 0, Revive sets the countdown to 0, so invulnerability lasts until
		/// the next Update clears it, about one frame.
		/// </summary>
		protected float invulnerableCooldown = 0f;
		protected float currentInvulnerableCooldown = 0f;

		protected CapsuleCollider capsuleCollider;
		protected MeshRenderer meshRenderer;
		protected BoxCollider boxCollider;
		protected Rigidbody rigidBody;

		/// <summary>
		/// Probe thickness and gap for UpdateCollisions: each probe is 0.002 thick and centred
		/// 0.001 beyond a face of the collider bounds.
		/// </summary>
		protected float collideBoxHalfSize = .001f;
		protected float collideBoxOffset = .001f;

		/// <summary>
		/// Refreshed by UpdateCollisions every physics step while alive, before UpdateVelocity can
		/// read them.
		/// </summary>
		protected bool collidingUp = false;
		protected bool collidingDown = false;
		protected bool collidingRight = false;
		protected bool collidingLeft = false;
		protected bool collidingFront = false;
		protected bool collidingBack = false;

		protected BaseInputListener inputListener;

		/// <summary>
		/// A listener is added when missing because Update calls it without a null check.
		/// </summary>
		protected virtual void Awake()
		{
			inputListener = GetComponent<BaseInputListener>();

			if(inputListener == null)
			{
				inputListener = gameObject.AddComponent<BaseInputListener>();
			}

			meshRenderer = GetComponent<MeshRenderer>();
			startPos = new Vector2(transform.position.x, transform.position.y);
			if(meshRenderer != null)
				meshRenderer.enabled = false;


			rigidBody = gameObject.GetComponent<Rigidbody>();

			capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
			boxCollider = gameObject.GetComponent<BoxCollider>();

			EnableController(false);
		}

		protected virtual void Update()
		{
			// A dead player counts down and then revives; a live one first updates
			// invulnerability, then handles input only when its listener allows it.
			if(playing)
			{
				if(dead)
				{
					// With no lives left Revive does nothing, so this branch calls it every frame
					// while the player stays dead.
					if(currentDeadCooldown <= 0)
					{
						Revive();
					}
					else
					{
						currentDeadCooldown -= Time.deltaTime;
					}
				}
				else
				{
					if(invulnerable && currentInvulnerableCooldown <= 0)
					{
						invulnerable = false;
						// Alpha drops to half while invulnerable and returns to full once the
						// countdown has run out.
						ChangeColorAlpha(1);
					}
					else if(invulnerable)
					{
						currentInvulnerableCooldown -= Time.deltaTime;
						ChangeColorAlpha(.5f);
					}

					if(inputListener.ShouldReactToInput())
					{
						ManageInput();
					}
				}
			}
			else if(inputListener.ShouldReactToInput())
			{
				ListenToWakeInput();
			}
		}		

		/// <summary>
		/// Collisions are updated first so UpdateVelocity sees this step's contact flags.
		/// </summary>
		protected virtual void FixedUpdate()
		{
			if(playing && !dead)
			{
				UpdateCollisions();

				UpdateVelocity();
			}
		}

		/// <summary>
		/// Guarded by playing, so repeated wake input after the first does nothing.
		/// </summary>
		public virtual void StartPlaying()
		{
			if(!playing)
			{
				playing = true;
				Revive();
			}
		}

		/// <summary>
		/// Needs lives above 0; then it re-enables physics, refills health and energy, starts
		/// invulnerability, shows the renderer and moves back to startPos.
		/// </summary>
		public virtual void Revive()
		{
			if(lives > 0)
			{
				EnableController(true);

				dead = false;
				invulnerable = true;

				energy = maxEnergy;
				health = maxHealth;
				
				currentInvulnerableCooldown = invulnerableCooldown;
				
				if(meshRenderer != null)
					meshRenderer.enabled = true;

				ChangePos(startPos.x, startPos.y, startPos.z);
			}
		}

		/// <summary>
		/// Health is clamped at 0 before Die; since Die ignores an invulnerable or already dead
		/// player, health can sit at 0 while the player stays alive.
		/// </summary>
		public virtual void TakeDamage(float damage)
		{
			health -= damage;

			if(health <= 0)
			{
				health = 0;
				Die();
			}
		}

		/// <summary>
		/// Only a playing, live, non-invulnerable player dies; dying disables physics, zeroes
		/// health and energy, uses a life, hides the renderer and starts the respawn countdown.
		/// </summary>
		public virtual void Die()
		{
			if(playing && !dead && !invulnerable)
			{
				EnableController(false);

				dead = true;				
				health = 0;
				energy = 0;

				lives--;

				invulnerable = false;

				if(meshRenderer != null)
					meshRenderer.enabled = false;

				currentDeadCooldown = deadCooldown;
			}
		}

		/// <summary>
		/// Off disables both colliders and makes the rigidbody kinematic so physics no longer moves
		/// it; each component is optional.
		/// </summary>
		protected virtual void EnableController(bool enable)
		{
			if(enable)
			{
				if(capsuleCollider != null)
					capsuleCollider.enabled = true;

				if(boxCollider != null)
					boxCollider.enabled = true;

				if(rigidBody != null)
					rigidBody.isKinematic = false;
			}
			else
			{
				if(capsuleCollider != null)
					capsuleCollider.enabled = false;
				
				if(boxCollider != null)
					boxCollider.enabled = false;

				if(rigidBody != null)
					rigidBody.isKinematic = true;
			}
		}
			
		/// <summary>
		/// A box collider takes precedence over a capsule, and with neither all six flags are
		/// false. Each probe is a thin box just outside one face of the world bounds. It covers 80
		/// percent of that face, so it stays within the face and does not reach past the
		/// neighbouring faces.
		/// </summary>
		protected void UpdateCollisions()
		{
			if(boxCollider != null)
			{
				float x = boxCollider.bounds.center.x;
				float y = boxCollider.bounds.center.y;
				float z = boxCollider.bounds.center.z;
				
				float max_y = boxCollider.bounds.max.y;
				float min_y = boxCollider.bounds.min.y;
				
				float min_x = boxCollider.bounds.min.x;
				float max_x = boxCollider.bounds.max.x;
				
				float min_z = boxCollider.bounds.min.z;
				float max_z = boxCollider.bounds.max.z;
				
				// For a 1-unit cube the top probe has half extents 0.4, 0.001, 0.4 and spans y
				// from max_y to max_y + 0.002.
				float boxColliderHalfSizeX = boxCollider.bounds.size.x * 4/10; // * 4/5 for half size
				float boxColliderHalfSizeY = boxCollider.bounds.size.y * 4/10;
				float boxColliderHalfSizeZ = boxCollider.bounds.size.z * 4/10;
				
				// Layer mask 1 limits every probe to colliders on layer 0.
				collidingUp = Physics.CheckBox(new Vector3(x, max_y + collideBoxOffset, z), new Vector3(boxColliderHalfSizeX, collideBoxHalfSize, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingDown = Physics.CheckBox(new Vector3(x, min_y - collideBoxOffset, z), new Vector3(boxColliderHalfSizeX, collideBoxHalfSize, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingLeft = Physics.CheckBox(new Vector3(min_x - collideBoxOffset, y, z), new Vector3(collideBoxHalfSize, boxColliderHalfSizeY, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingRight = Physics.CheckBox(new Vector3(max_x + collideBoxOffset, y, z), new Vector3(collideBoxHalfSize, boxColliderHalfSizeY, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingFront = Physics.CheckBox(new Vector3(x, y, min_z - collideBoxOffset), new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize), Quaternion.identity, 1);
				collidingBack = Physics.CheckBox(new Vector3(x, y, max_z + collideBoxOffset), new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize), Quaternion.identity, 1);

				
			}
			else if(capsuleCollider != null)
			{
				float x = capsuleCollider.bounds.center.x;
				float y = capsuleCollider.bounds.center.y;
				float z = capsuleCollider.bounds.center.z;
				
				float max_y = capsuleCollider.bounds.max.y;
				float min_y = capsuleCollider.bounds.min.y;
				
				float min_x = capsuleCollider.bounds.min.x;
				float max_x = capsuleCollider.bounds.max.x;
				
				float min_z = capsuleCollider.bounds.min.z;
				float max_z = capsuleCollider.bounds.max.z;
				
				float boxColliderHalfSizeX = capsuleCollider.bounds.size.x * 4/10; // * 4/5 for half size
				float boxColliderHalfSizeY = capsuleCollider.bounds.size.y * 4/10;
				float boxColliderHalfSizeZ = capsuleCollider.bounds.size.z * 4/10;
				
				// Same probes as the box case, built from the capsule's axis-aligned bounds rather
				// than its rounded shape.
				collidingUp = Physics.CheckBox(new Vector3(x, max_y + collideBoxOffset, z), new Vector3(boxColliderHalfSizeX, collideBoxHalfSize, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingDown = Physics.CheckBox(new Vector3(x, min_y - collideBoxOffset, z), new Vector3(boxColliderHalfSizeX, collideBoxHalfSize, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingLeft = Physics.CheckBox(new Vector3(min_x - collideBoxOffset, y, z), new Vector3(collideBoxHalfSize, boxColliderHalfSizeY, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingRight = Physics.CheckBox(new Vector3(max_x + collideBoxOffset, y, z), new Vector3(collideBoxHalfSize, boxColliderHalfSizeY, boxColliderHalfSizeZ), Quaternion.identity, 1);
				collidingFront = Physics.CheckBox(new Vector3(x, y, min_z - collideBoxOffset), new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize), Quaternion.identity, 1);
				collidingBack = Physics.CheckBox(new Vector3(x, y, max_z + collideBoxOffset), new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize), Quaternion.identity, 1);

				
			}
			else
			{
				collidingLeft = false;
				collidingRight = false;
				collidingUp = false;
				collidingDown = false;
				collidingFront = false;
				collidingBack = false;
			}
		}

		/// <summary>
		/// Empty hook, called from Update only when the listener allows input.
		/// </summary>
		protected virtual void ManageInput()
		{

		}

		/// <summary>
		/// Empty hook, called from FixedUpdate after the contact flags are refreshed.
		/// </summary>
		protected virtual void UpdateVelocity()
		{

		}

		protected virtual void ListenToWakeInput()
		{
			// Holding Space starts play; StartPlaying ignores repeats.
			if(Input.GetKey(KeyCode.Space))
			{
				StartPlaying();
			}
		}

		/// <summary>
		/// Reads the colliders directly rather than the fields cached in Awake, and draws both
		/// collider types when both are present, whereas UpdateCollisions uses only the box.
		/// DrawWireCube takes full sizes, so 4/5 of the size and twice collideBoxHalfSize give the
		/// same volumes as the probe half extents.
		/// </summary>
		protected virtual void OnDrawGizmosSelected() 
		{
			Gizmos.color = Color.red;
			
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			if(boxCollider != null)
			{
				float x = boxCollider.bounds.center.x;
				float y = boxCollider.bounds.center.y;
				float z = boxCollider.bounds.center.z;
				
				float max_y = boxCollider.bounds.max.y;
				float min_y = boxCollider.bounds.min.y;
				
				float max_x = boxCollider.bounds.max.x;
				float min_x = boxCollider.bounds.min.x;
				
				float min_z = boxCollider.bounds.min.z;
				float max_z = boxCollider.bounds.max.z;
				
				float boxColliderHalfSizeX = boxCollider.bounds.size.x * 4/5;
				float boxColliderHalfSizeY = boxCollider.bounds.size.y * 4/5;
				float boxColliderHalfSizeZ = boxCollider.bounds.size.z * 4/5;
				
				// The outline is centred on the transform position, while the probes are placed
				// around the bounds centre.
				Gizmos.DrawWireCube(transform.position, 
				                    boxCollider.bounds.size);
				
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube(new Vector3(x, max_y + collideBoxOffset, z), 
				                    new Vector3(boxColliderHalfSizeX, collideBoxHalfSize*2, boxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(x, min_y - collideBoxOffset, z), 
				                    new Vector3(boxColliderHalfSizeX, collideBoxHalfSize*2, boxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(max_x + collideBoxOffset, y, z), 
				                    new Vector3(collideBoxHalfSize*2, boxColliderHalfSizeY, boxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(min_x - collideBoxOffset, y, z), 
				                    new Vector3(collideBoxHalfSize*2, boxColliderHalfSizeY , boxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(x, y, min_z - collideBoxOffset), 
				                    new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize*2));
				Gizmos.DrawWireCube(new Vector3(x, y, max_z + collideBoxOffset), 
				                    new Vector3(boxColliderHalfSizeX, boxColliderHalfSizeY, collideBoxHalfSize*2));
			}

			CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();

			if(capsuleCollider != null)
			{
				float x = capsuleCollider.bounds.center.x;
				float y = capsuleCollider.bounds.center.y;
				float z = capsuleCollider.bounds.center.z;
				
				float max_y = capsuleCollider.bounds.max.y;
				float min_y = capsuleCollider.bounds.min.y;
				
				float max_x = capsuleCollider.bounds.max.x;
				float min_x = capsuleCollider.bounds.min.x;
				
				float min_z = capsuleCollider.bounds.min.z;
				float max_z = capsuleCollider.bounds.max.z;
				
				float playerBoxColliderHalfSizeX = capsuleCollider.bounds.size.x * 4/5;
				float playerBoxColliderHalfSizeY = capsuleCollider.bounds.size.y * 4/5;
				float playerBoxColliderHalfSizeZ = capsuleCollider.bounds.size.z * 4/5;
				
				Gizmos.DrawWireCube(transform.position, 
				                    capsuleCollider.bounds.size);
				
				Gizmos.color = Color.green;
				Gizmos.DrawWireCube(new Vector3(x, max_y + collideBoxOffset, z), 
				                    new Vector3(playerBoxColliderHalfSizeX, collideBoxHalfSize*2, playerBoxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(x, min_y - collideBoxOffset, z), 
				                    new Vector3(playerBoxColliderHalfSizeX, collideBoxHalfSize*2, playerBoxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(max_x + collideBoxOffset, y, z), 
				                    new Vector3(collideBoxHalfSize*2, playerBoxColliderHalfSizeY, playerBoxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(min_x - collideBoxOffset, y, z), 
				                    new Vector3(collideBoxHalfSize*2, playerBoxColliderHalfSizeY , playerBoxColliderHalfSizeZ));
				Gizmos.DrawWireCube(new Vector3(x, y, min_z - collideBoxOffset), 
				                    new Vector3(playerBoxColliderHalfSizeX, playerBoxColliderHalfSizeY, collideBoxHalfSize*2));
				Gizmos.DrawWireCube(new Vector3(x, y, max_z + collideBoxOffset), 
				                    new Vector3(playerBoxColliderHalfSizeX, playerBoxColliderHalfSizeY, collideBoxHalfSize*2));
			}
		}	
	}
}
