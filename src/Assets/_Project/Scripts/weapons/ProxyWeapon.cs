using UnityEngine;

/// <summary>
/// A weapon that is attached to an entity. Can either dye or destroy the entity if it touches the player.
/// </summary>
public class ProxyWeapon : MonoBehaviour
{
    public int damage = 1;
    [AllowedAsNullInInspector]
    public ActiveBattleEntity attachedEntity;

    protected virtual void OnTriggerEnter(Collider coll)
    {
        if (attachedEntity == null)
            return;
        if (attachedEntity.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
            return;
	
        BattleEntity ent = coll.GetComponent<BattleEntity>();
        if (ent == null)
            return;

        if (ent.OnSameSide(attachedEntity.sidedWith) || ent.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
            return;

        attachedEntity.EnemyCollidedWithWeapon(this, ent);
    }
}
