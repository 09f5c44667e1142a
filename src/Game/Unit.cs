/*
 * Shared behaviour for combat units. Each frame, a live unit that is not blocked queues a target
 * search on a timer. It walks along road tiles toward its target until in range, then every cycle
 * seconds starts an attack that calls the subclass's Shoot after a short delay. Search requests go
 * into UnitLogic.instance.findTargetQueue, and SetTarget clears lookingForTarget so the next
 * request can be queued. Heavy units pin their target by setting its blockedBy, which stops a Unit
 * target's Update from acting; the pin is released when the heavy dies. Health reaching zero plays
 * a death animation and returns the unit through UnitLogic.instance.PoolUnit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public abstract class Unit : GameElement
    {
        [HideInInspector]
        public UnitType type;
        [HideInInspector]
        public GameElement target;
        protected int life = 0;
        protected float speed = 0;
        protected float range = 0;
        protected Animator animator;
        /// <summary>
        /// Seconds between attacks, compared against the float timer time.
        /// </summary>
        protected int cycle = 0;
        [HideInInspector]
        public float time = 0;
        protected Tile lastTargetTile;
        protected Vector2 direction = new Vector2(0, 0);
        /// <summary>
        /// Forces Move to recompute the path on its next call, even if the target's tile has not
        /// changed.
        /// </summary>
        protected bool updateDirection = true;
        /// <summary>
        /// Seconds since the last search request. A request is queued once this reaches
        /// unitSearchForTargetTime.
        /// </summary>
        protected float searchTime = 0;
        /// <summary>
        /// Movement time since the standing tile was last refreshed by raycast.
        /// </summary>
        protected float moveTileTime = 0;

        //Components
        protected SpriteRenderer spriteRenderer;

        /// <summary>
        /// True while a search request is queued, so a second request is not queued before
        /// SetTarget answers.
        /// </summary>
        protected bool lookingForTarget = false;

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            animator = GetComponent<Animator>();
        }

        public virtual void Init(bool immediate)
        {
            // The base reset runs first, and subclasses then overwrite speed, cycle, time, range
            // and health.
            alive = false;
            moved = true;
            target = null;
            time = 0;
            blockedBy = null;
            // Starting at the threshold makes the first live frame queue a target search at once.
            searchTime = LevelLogic.instance.config.unitSearchForTargetTime;
            moveTileTime = 0;
            lookingForTarget = false;
            updateDirection = true;

            UpdateOrderOnLayer();

            // Stops any WaitToLive, WaitToShoot or WaitToDie left from a previous life of a reused
            // unit.
            StopAllCoroutines();
            // An immediate unit is alive at once in AnimState 1. Otherwise it plays AnimState 0
            // and becomes alive after the 0.75 second WaitToLive delay, which keeps Update
            // inactive until then.
            if(immediate)
            {
                // Animator calls are guarded so units without an initialised controller are
                // skipped.
                if(animator.isInitialized && animator.runtimeAnimatorController != null)
                {
                    animator.SetInteger("AnimState", 1);
                }
                alive = true;
            }
            else
            {
                if (animator.isInitialized && animator.runtimeAnimatorController != null)
                {
                    animator.SetInteger("AnimState", 0);
                }
                StartCoroutine("WaitToLive");
            }
        }

        IEnumerator WaitToLive()
        {
            yield return new WaitForSeconds(0.75f);
            alive = true;
        }

        void Update()
        {
            // Cleared every frame, and set again only in the frame Move refreshes the standing
            // tile. Bullet.Move reads it on its target to re-aim.
            moved = false;

            // A unit pinned by a heavy (blockedBy set) does nothing here: no timers, no search, no
            // movement.
            if (!blockedBy && alive && LevelLogic.instance.gameStarted)
            {
                time += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

                if (!lookingForTarget)
                {
                    bool valid = true;

                    // A heavy already pinning its target does not search again, so it stays on the
                    // pinned target.
                    if (isHeavy && target != null && target.blockedBy == this)
                    {
                        valid = false;
                    }

                    searchTime += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);
                    if (valid && searchTime >= LevelLogic.instance.config.unitSearchForTargetTime)
                    {
                        lookingForTarget = true;
                        searchTime = 0;
                        // The request carries this unit, whether it is tagged Friendly and whether
                        // it is not heavy.
                        UnitLogic.instance.findTargetQueue.Enqueue(new UnitLogic.FindTargetElement(this, tag == "Friendly", !isHeavy, false, 0));
                    }
                }

                // A heavy drops a target that another unit already pins.
                if (isHeavy && target != null && target.blockedBy != this && target.blockedBy != null)
                {
                    target = null;
                }

                if (target != null && target.alive)
                {
                    // Distance is measured between the two bulletTarget points, and range is in
                    // tiles scaled by tileSizeX. For example, range 2 with tileSizeX 0.5 means
                    // within 1 unit.
                    float distance = Utility.Distance(new Vector2(bulletTarget.transform.position.x, bulletTarget.transform.position.y), new Vector2(target.bulletTarget.transform.position.x,
                        target.bulletTarget.transform.position.y));

                    if (distance <= range * UILogic.instance.config.tileSizeX)
                    {
                        if (time >= cycle)
                        {
                            // The sprite faces right when the target is to the right.
                            spriteRenderer.flipX = target.bulletTarget.transform.position.x > bulletTarget.transform.position.x;

                            if (isHeavy)
                            {
                                // Pinning sets the target's blockedBy and snaps this heavy onto
                                // the target's bulletTarget point. UpdateOrderOnLayer then draws
                                // it three orders above the target's tile.
                                target.blockedBy = this;
                                SetCenter2D(new Vector3(target.bulletTarget.transform.position.x, target.bulletTarget.transform.position.y));
                                UpdateOrderOnLayer();
                            }

                            if (animator.isInitialized && animator.runtimeAnimatorController != null)
                            {
                                animator.SetInteger("AnimState", 3);
                            }

                            // Stopping before starting leaves only one pending shot if an older
                            // one is still waiting.
                            StopCoroutine("WaitToShoot");
                            StartCoroutine("WaitToShoot");

                            // Subtracting keeps any excess time. For example, cycle 2 and time 2.1
                            // leave 0.1.
                            time -= cycle;
                        }
                    }
                    else
                    {
                        Move();

                        // The timer is capped while walking, so arriving in range yields one
                        // attack rather than a burst.
                        if (time > cycle)
                        {
                            time = cycle;
                        }
                    }
                }
                else
                {
                    // With no live target, the timer is capped and searchTime is set to the
                    // threshold so the next frame queues a search. The unit also returns to idle.
                    if (time > cycle)
                    {
                        time = cycle;
                    }
                    searchTime = LevelLogic.instance.config.unitSearchForTargetTime;

                    if (animator.isInitialized && animator.runtimeAnimatorController != null)
                    {
                        animator.SetInteger("AnimState", 1);
                    }

                    target = null;
                }
            }
        }

        IEnumerator WaitToShoot()
        {
            // The 0.38 second delay means the shot happens partway through the attack animation,
            // and only if the target is still alive then.
            yield return new WaitForSeconds(0.38f);

            if (target != null && target.alive)
            {
                Shoot();
            }

            // Non-heavy units return to idle one second after the shot; heavies stay in the attack
            // state.
            if(!isHeavy)
            {
                yield return new WaitForSeconds(1);

                if (animator.isInitialized && animator.runtimeAnimatorController != null)
                {
                    animator.SetInteger("AnimState", 1);
                }
            }
        }

        void UpdateOrderOnLayer()
        {
            if (spriteRenderer != null)
            {
                // A heavy pinning its target is layered relative to the target's tile; other units
                // sort by their y position.
                if (isHeavy && target != null && target.blockedBy == this)
                {
                    spriteRenderer.sortingOrder = target.standingTile.order + 3;
                }
                else
                {
                    spriteRenderer.sortingOrder = Utility.GetSortingOrder(transform.position.y);
                }
            }
        }
        
        void Move()
        {
            // The path is recomputed only when flagged or when the target has changed tile.
            if (updateDirection || target.standingTile != lastTargetTile)
            {
                updateDirection = false;

                //Find next tile in path to target
                TileLogic.instance.FindPathInRoad(standingTile, target.standingTile, new List<Tile>());

                // After FindPathInRoad, the next step is read from standingTile.nextTileTo, keyed
                // by the destination. A null or TileLogic.instance.impossible entry means there is
                // no road route.
                Tile nextTile = standingTile.nextTileTo[target.standingTile];
                if (nextTile != null && nextTile != TileLogic.instance.impossible)
                {
                    //Get direction towards next tile
                    direction = Utility.GetDirection(transform.position, nextTile.transform.position);
                }
                else    //Target is on other path
                {
                    TileLogic.instance.FindPathInRoad(standingTile, TileLogic.instance.centerTile, new List<Tile>());
                    nextTile = standingTile.nextTileTo[TileLogic.instance.centerTile];
                    if (nextTile != null && nextTile != TileLogic.instance.impossible)
                    {
                        //Get direction towards next tile
                        direction = Utility.GetDirection(transform.position, nextTile.transform.position);
                    }
                    else    //Can not even find route to the center of the map
                    {
                        // Last fallback: the unit heads straight at its tile's closestCoreRoad.
                        direction = Utility.GetDirection(transform.position, standingTile.closestCoreRoad.transform.position);
                    }
                }
                // The sprite faces right when moving right.
                spriteRenderer.flipX = direction.x > 0;
            }

            Vector2 actualPos = new Vector2();

            // Movement is unclamped along direction at speed tiles per second, scaled per axis.
            // For example, direction (1, 0), speed 2, tileSizeX 0.5 and deltaTime 0.1 give a 0.1
            // unit step.
            actualPos.x = transform.position.x + direction.x * speed * UILogic.instance.config.tileSizeX * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);
            actualPos.y = transform.position.y + direction.y * speed * UILogic.instance.config.tileSizeY * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);

            transform.position = new Vector3(actualPos.x, actualPos.y, transform.position.z);

            //Update tile the unit is standing on
            moveTileTime += (LevelLogic.instance.gameStarted ? Time.deltaTime : 0);
            // The standing tile is refreshed by raycast only after more than half a second of
            // movement, not every frame. Each refresh sets moved for bullets chasing this unit.
            if (moveTileTime > 0.5f)
            {
                moved = true;
                UpdateStandingTile();
                moveTileTime = 0;
            }

            if (animator.isInitialized && animator.runtimeAnimatorController != null)
            {
                animator.SetInteger("AnimState", 2);
            }

            UpdateOrderOnLayer();
        }

        protected virtual void Shoot()
        {

        }

        public override void SetTarget(GameElement t)
        {
            // A new target is accepted only while alive and when t is different, or the current
            // one is missing or dead. A heavy that pins its current target keeps it.
            if (alive && t != null)
            {
                if (t != target || target == null || !target.alive)
                {
                    if (!isHeavy || target == null || target.blockedBy != this)
                    {
                        target = t;
                        updateDirection = true;
                    }
                }
            }
            // Cleared even when t is rejected, so searching resumes on the normal timer.
            lookingForTarget = false;
        }

        public override void TakeDamage(float damage, GameElement source)
        {
            // Hits during the death animation are ignored, because alive is already false by then.
            if (alive && health > 0)
            {
                health -= damage;

                if (health <= 0)
                {
                    // Health is clamped at zero. A pinned target is released and this unit's own
                    // pin is cleared, so nothing stays stuck on a dead unit.
                    health = 0;
                    alive = false;
                    if (isHeavy && target != null && target.blockedBy == this)
                    {
                        target.blockedBy = null;
                    }
                    blockedBy = null;

                    // Stops any pending WaitToShoot, so a dying unit does not fire.
                    StopAllCoroutines();
                    if (animator.isInitialized && animator.runtimeAnimatorController != null)
                    {
                        animator.SetInteger("AnimState", 4);
                    }
                    StartCoroutine("WaitToDie");
                }

                // The health bar is updated on every accepted hit, not only on death.
                UpdateHealthBar();
                UpdateProgressBar();
            }
        }

        IEnumerator WaitToDie()
        {
            yield return new WaitForSeconds(0.75f);
            UnitLogic.instance.PoolUnit(this);
        }

        void UpdateStandingTile()
        {
            // A ray with a zero direction reports the collider under the unit's current position.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.zero);
            if (hit)
            {
                Tile tempTile = hit.transform.gameObject.GetComponent<Tile>();
                if (tempTile != null)
                {
                    if (tempTile != standingTile)
                    {
                        // Entering a new tile forces Move to recompute its path.
                        updateDirection = true;
                    }

                    standingTile = tempTile;
                }
                else if (standingTile == null)
                {
                    // If the unit is off every tile and has never had a standing tile, it takes
                    // 100 damage.
                    TakeDamage(100, null);
                }
            }
        }
    }
}
