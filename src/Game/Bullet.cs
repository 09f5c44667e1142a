/*
 * Moves a projectile toward a target and applies damage when it arrives. Each frame, a bullet
 * whose target and shooter are both alive, while the game is running, either hits or steps closer.
 * If any of those conditions fails, it marks itself dead and is handed to
 * UnitLogic.instance.PoolBullet. Shooters fetch a bullet, then fill in target, parent and damage.
 * Init resets those fields so a reused bullet starts with no target, zero damage and a fresh
 * direction.
 */
using UnityEngine;

namespace Game
{
    public class Bullet : Base.BaseMonoBehaviour
    {
        [HideInInspector]
        public BulletType type;
        [HideInInspector]
        public GameElement target;
        [HideInInspector]
        public int damage;
        [HideInInspector]
        public GameElement parent;
        [HideInInspector]
        public SpriteRenderer spriteRenderer;
        [HideInInspector]
        public bool updateDirection = true;
        [HideInInspector]
        public bool alive = true;
        /// <summary>
        /// Per-axis heading toward the target, recomputed only when updateDirection is set or the
        /// target reports moved. Move uses only its absolute components, as per-axis speed factors.
        /// </summary>
        Vector2 direction = new Vector2(0, 0);

        void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            // Calling Init here gives a newly created bullet the same state as one reset for
            // reuse.
            Init();
        }

        public void Init()
        {
            target = null;
            damage = 0;
            parent = null;
            updateDirection = true;
            alive = true;
            direction = new Vector2(0, 0);
        }

        void Update()
        {
            // All conditions must hold. If the target or the shooter has died, or the game is not
            // started, the bullet falls to the else branch and is pooled without dealing damage.
            if (alive && target != null && target.alive && parent != null && parent.alive && LevelLogic.instance.gameStarted)
            {
                if (spriteRenderer != null)
                {
                    spriteRenderer.sortingOrder = Utility.GetSortingOrder(transform.position.y);
                }

                // The bullet hits once it is within a tenth of a tile's height of the target's
                // bulletTarget point. For example, a tileSizeY of 1 gives a 0.1 unit hit radius.
                if (Utility.Distance(new Vector2(target.bulletTarget.transform.position.x, target.bulletTarget.transform.position.y), new Vector2(transform.position.x, transform.position.y)) <=
                    0.1f * UILogic.instance.config.tileSizeY)
                {
                    Hit();
                }
                else
                {
                    Move();
                }
            }
            else
            {
                // Clearing target and alive before pooling means a stale reference cannot pass the
                // check above if the bullet updates again before being reused.
                target = null;
                alive = false;
                UnitLogic.instance.PoolBullet(this);
            }
        }

        void Move()
        {
            if (target.moved || updateDirection)
            {
                updateDirection = false;

                direction = Utility.GetDirection(transform.position, target.bulletTarget.transform.position);
            }

            Vector2 actualPos = new Vector2();

            // MoveTowards caps each axis step at the target coordinate, so the bullet never
            // overshoots. For example, direction (0.6, 0.8), bullet_speed 5, tile sizes 1 and
            // deltaTime 0.02 give steps of 0.06 on x and 0.08 on y.
            actualPos.x = Mathf.MoveTowards(transform.position.x, target.bulletTarget.transform.position.x, Mathf.Abs(direction.x) * LevelLogic.instance.config.bullet_speed *
                UILogic.instance.config.tileSizeX * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0));
            actualPos.y = Mathf.MoveTowards(transform.position.y, target.bulletTarget.transform.position.y, Mathf.Abs(direction.y) * LevelLogic.instance.config.bullet_speed *
                UILogic.instance.config.tileSizeY * (LevelLogic.instance.gameStarted ? Time.deltaTime : 0));

            transform.position = new Vector3(actualPos.x, actualPos.y, transform.position.z);
        }

        void Hit()
        {
            // The shooter is passed as the damage source.
            target.TakeDamage(damage, parent);
            target = null;
            alive = false;
            UnitLogic.instance.PoolBullet(this);
        }
    }
}
