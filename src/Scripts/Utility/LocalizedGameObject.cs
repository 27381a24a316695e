/*
 * Shows the object paired with the device's system language in place of the default object,
 * leaving the default active when no language matches.
 */
using UnityEngine;
using System;

public class LocalizedGameObject : MonoBehaviour
{
    public GameObject defaultObject;

    [SerializeField, HideInInspector]
    private string[] languages;
    [SerializeField, HideInInspector]
    private GameObject[] gameObjects;

    void Awake()
    {
	    for (int i = 0; i < languages.Length; i++)
        {
            // The two arrays pair by index, and each entry must name a SystemLanguage member.
            SystemLanguage language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languages[i]);
	        if (language == Application.systemLanguage)
	        {
	            defaultObject.SetActive(false);
                gameObjects[i].SetActive(true);
	            break;
	        }
	    }
    }
}
