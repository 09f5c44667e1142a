/*
 * Ranged unit variant using the soldier_ config entries and UnitLogic.instance.GetSoldierBullet.
 * Init fills its stats after the base reset and starts the attack timer full. Shoot spawns a
 * bullet at this unit's bulletTarget point carrying the target, this unit as shooter and
 * soldier_damagePerCycle.
 */
namespace Game
{
    public class Soldier : Unit
    {
        public override void Init(bool immediate)
        {
            base.Init(immediate);
            speed = LevelLogic.instance.config.soldier_speed;
            cycle = LevelLogic.instance.config.soldier_cycle;
            time = cycle;
            range = LevelLogic.instance.config.soldier_range;

            type = UnitType.SOLDIER;
            health = LevelLogic.instance.config.soldier_life;
            maxHealth = health;
            isUnit = true;
            UpdateHealthBar();
        }

        protected override void Shoot()
        {
            // The shot sound plays only when the muzzle point is inside the camera view.
            if (Utility.InCamera(bulletTarget.transform.position))
            {
                UILogic.instance.PlaySound("shoot");
            }
            Bullet bullet = UnitLogic.instance.GetSoldierBullet();
            // The bullet's own z is kept so that only its x and y move to the shooter.
            bullet.transform.position = new UnityEngine.Vector3(bulletTarget.transform.position.x, bulletTarget.transform.position.y, bullet.transform.position.z);
            bullet.target = target;
            bullet.parent = this;
            bullet.damage = LevelLogic.instance.config.soldier_damagePerCycle;
        }
    }
}
