/*
 * Melee unit variant. Init loads speed, attack cycle, range and life from the darkHeavy_ config
 * entries and sets isHeavy, which makes Unit pin its target while attacking. Shoot deals damage
 * directly instead of spawning a bullet.
 */
namespace Game
{
    public class DarkHeavy : Unit
    {
        public override void Init(bool immediate)
        {
            base.Init(immediate);
            speed = LevelLogic.instance.config.darkHeavy_speed;
            cycle = LevelLogic.instance.config.darkHeavy_cycle;
            // A full timer lets the first attack happen as soon as a target is in range.
            time = cycle;
            range = LevelLogic.instance.config.darkHeavy_range;

            type = UnitType.DARK_HEAVY;
            health = LevelLogic.instance.config.darkHeavy_life;
            maxHealth = health;
            isUnit = true;
            isHeavy = true;
            UpdateHealthBar();
        }

        protected override void Shoot()
        {
            // The sound is tied to this unit's own position being on screen.
            if (Utility.InCamera(transform.position))
            {
                UILogic.instance.PlaySound("eat");
            }
            target.TakeDamage(LevelLogic.instance.config.darkHeavy_damagePerCycle, this);
        }
    }
}
