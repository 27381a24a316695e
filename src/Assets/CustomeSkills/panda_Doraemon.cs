/*
 * Active raises the shared PandaAirDashTime setting by pandaAirDashPlus and has a child
 * PandaAirDash recheck it. Disactive, also run on disable, subtracts the same amount, so each
 * Active must be matched by one Disactive or the setting drifts.
 */
using UnityEngine;

public class panda_Doraemon : CustomeSkill {
    public float pandaAirDashPlus = 0.5f;

    public override void Active()
    {
        base.Active();
        
        Singleton<GameState>.Instance.ConfigurationData.PandaAirDashTime += pandaAirDashPlus;
        PandaAirDash pandadash = gameObject.GetComponentInChildren<PandaAirDash>();
        if (pandadash!= null)
        {
            pandadash.CheckAirDashTime();
        }
    }

    public override void Disactive()
    {
        base.Disactive();
        Singleton<GameState>.Instance.ConfigurationData.PandaAirDashTime -= pandaAirDashPlus;
    }
}
