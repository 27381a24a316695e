/*
 * When enabled, adds skill components chosen by the current customizations, unless a selected card
 * has ID "44", in which case nothing is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomSkills : MonoBehaviour
{

    private void OnEnable()
    {
        Dictionary<string, string> _curCustomizations = Singleton<GameController>.Instance.SelectedCustomizations;
        foreach (var item in Singleton<GameController>.Instance.SelectedCards)
        {
            if(item.ID == "44")
            {
                return;
            }
        }
        foreach (var skills in Singleton<GameState>.Instance.ConfigurationData.CustomeAndSkills)
        {
            foreach (var v in skills.Value)
            {
                // Each set in an entry's value that is fully contained in the selected
                // customization values adds a component of the type named by the entry's key, and
                // that component is activated only if it is a CustomeSkill.
                if (v.IsSubsetOf(_curCustomizations.Values))
                {
                    CustomeSkill _skills = gameObject.AddComponent(System.Type.GetType(skills.Key)) as CustomeSkill;
                    if (_skills != null)
                    {
                        _skills.Active();
                    }
                }
            }
        }
    }


}
