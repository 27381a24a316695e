/*
 * Active loads the tiny_throwspear resource, spawns a copy as a child 0.9 units ahead on local Z,
 * and activates it. If the load returns null, nothing is spawned.
 */
using UnityEngine;

public class tiny_throwspear : CustomeSkill {
    Vector3 positionOffset = new Vector3(0, 0, 0.9f);

    public override void Active()
    {
        base.Active();
        tiny_spear ts = Resources.Load<tiny_spear>("CustomeSkills/tiny_throwspear");
        if(ts!= null)
        {
            tiny_spear ninps = Instantiate(ts) as tiny_spear;
            ninps.transform.parent = transform;
            ninps.transform.localPosition = positionOffset;
            ninps.Activate();
        }
    }
}
