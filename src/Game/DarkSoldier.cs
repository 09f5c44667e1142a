/*
 * Ranged unit variant using the darkSoldier_ config entries, with the attack timer started full.
 * Shoot takes a bullet from UnitLogic.instance.GetDarkSoldierBullet, places it at this unit's
 * bulletTarget point, and hands it the current target, this unit as shooter and the per-cycle
 * damage. The bullet then flies and hits on its own.
 */
namespace Game
{
    public class DarkSoldier : Unit
    {
        public override void Init(bool immediate)
        {
            base.Init(immediate);
            speed = LevelLogic.instance.config.darkSoldier_speed;
            cycle = LevelLogic.instance.config.darkSoldier_cycle;
            time = cycle;
            range = LevelLogic.instance.config.darkSoldier_range;

            type = UnitType.DARK_SOLDIER;
            health = LevelLogic.instance.config.darkSoldier_life;
            maxHealth = health;
            isUnit = true;
            UpdateHealthBar();
        }

        protected override void Shoot()
        {
            if (Utility.InCamera(bulletTarget.transform.position))
            {
                UILogic.instance.PlaySound("shoot");
            }
            Bullet bullet = UnitLogic.instance.GetDarkSoldierBullet();
            // Only x and y come from the shooter; the bullet keeps its own z.
            bullet.transform.position = new UnityEngine.Vector3(bulletTarget.transform.position.x, bulletTarget.transform.position.y, bullet.transform.position.z);
            bullet.target = target;
            bullet.parent = this;
            bullet.damage = LevelLogic.instance.config.darkSoldier_damagePerCycle;
        }
    }
}
