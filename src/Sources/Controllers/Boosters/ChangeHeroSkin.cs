/*
 * Booster that swaps the hero's skin materials and particle models, both in game and on UI
 * previews. Activate applies them to the player and, if needChangeSkin is set, also replaces the
 * player's alive and dead materials. ShowInUI applies the same changes to a UI transform.
 * HideFromUI undoes them using the UI materials saved on the first show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 更换主角皮肤插件
/// </summary>
public class ChangeHeroSkin : Booster
{
    /// <summary>
    /// 替换皮肤部件
    /// </summary>
    public List<string> selectedSkins;
    /// <summary>
    /// 身体部分按预设替换
    /// </summary>
    public List<string> selectedParticles;
    public Material aliveBody;
    public Material deadBody;
    protected Material originAliveBody;
    protected Material originDeadBody;
    public bool needChangeSkin = true;

    //激活时调用
    public override void Activate()
    {
        base.Activate();
        //注入模型
        ShowSkin(player.transform, true);
        //替换皮肤
        if (needChangeSkin)
        {
            player.aliveMaterial = aliveBody;
            player.deadMaterial = deadBody;
        }
    }

    //在UI中显示时调用
    public override void ShowInUI(Transform position)
    {
        ShowSkin(position, false);
    }

    //从UI中取消显示时调用
    public override void HideFromUI(Transform position)
    {
        if (needChangeSkin)
        {
            // Each component is looked up on the given transform itself; any that are missing are
            // skipped.
            SkinHandler skinHandler = position.GetComponent<SkinHandler>();
            if (skinHandler != null)
            {
                skinHandler.RemoveCustomizationItem(selectedSkins);
            }
            CharacterUIScript cus = position.GetComponent<CharacterUIScript>();
            if (cus != null)
            {
                // Restores the materials captured in ShowSkin. These stay null if no
                // CharacterUIScript was found when the skin was shown.
                cus.aliveMaterial = originAliveBody;
                cus.deadMaterial = originDeadBody;
            }
        }
        //取消特殊动作模型
        CustomizationItemHandler cih = position.GetComponent<CustomizationItemHandler>();
        if (cih != null)
        {
            cih.RemoveParticlesFromPrototype();
        }
    }

    /// <summary>
    /// Adds nothing to the base, which clears isActive and destroys the game object.
    /// </summary>
    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void ShowSkin(Transform position, bool ingame = false)
    {
        //替换皮肤
        if (needChangeSkin)
        {
            SkinHandler skinHandler = position.GetComponent<SkinHandler>();
            if (skinHandler != null)
            {
                skinHandler.SetupSkinItemsFromList(selectedSkins);
            }
            CharacterUIScript cus = position.GetComponent<CharacterUIScript>();
            if (cus != null)
            {
                // Originals are saved only while unset, so repeated shows keep the first materials
                // seen rather than the booster's own.
                if (originAliveBody == null)
                {
                    originAliveBody = cus.aliveMaterial;
                }
                if (originDeadBody == null)
                {
                    originDeadBody = cus.deadMaterial;
                }
                //替换皮肤
                cus.aliveMaterial = aliveBody;
                cus.deadMaterial = deadBody;
            }
        }
        //设置特殊动作模型
        CustomizationItemHandler cih = position.GetComponent<CustomizationItemHandler>();
        if (cih != null)
        {
            // The ingame flag is passed through, so the particle handler can tell gameplay from UI
            // preview.
            cih.SetParticlesFromPrototype(selectedParticles, ingame);
        }
    }
}
