/*
 * When the sibling BattleEntity dies, this spawns a pooled floating text showing the entity's
 * score multiplied by the current magnification, placed at the entity.
 */
using UnityEngine;

public class SpawnFloatingScoreOnEntityDied : MonoBehaviour {
	#region serializable fields
	public FloatingText floatingText;

	public Color color = Color.yellow;
	#endregion

	/// <summary>
	/// A BattleEntity is expected on the same GameObject.
	/// </summary>
	void Awake () {
		var battleeEntity = GetComponent<BattleEntity>();
		battleeEntity.OnDeathListeners += EntityDied;
	}
	void EntityDied(BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity from) {
		if(reason == BattleEntity.DamageSourceType.OutOfScreen) {
			return;
		}

		var activeEntity = entity as ActiveBattleEntity;
		if(activeEntity == null) {
			return;
		}

		var text = ObjectPool.Get<FloatingText>(floatingText);
		text.transform.position = entity.transform.position;
		// For example, scoreFromDestroying 50 with Magnification 2 shows 100.
		var scoreText = (activeEntity.scoreFromDestroying * SceneSingletonRequireExisting<IngameController>.Instance.Magnification).ToString();
		text.SpawnText(scoreText, color);
	}
}
