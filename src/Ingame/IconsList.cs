/*
 * Maps each icon prototype's object name to the prototype in Awake, so callers can fetch or clone
 * it by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconsList : SceneSingletonRequireExisting<IconsList>
{
	public Icon[] icons;

	protected Dictionary<string, Icon> iconsDict = new Dictionary<string, Icon>();

	protected override void Awake()
	{
		base.Awake();
		if (icons != null)
		{
			foreach (Icon icon in icons)
			{
				// A duplicate icon name throws here.
				iconsDict.Add(icon.name, icon);
			}
		}
	}

	public Icon InstantiateIcon(string id)
	{
		// Unknown ids return null instead of throwing; known ids return a fresh clone of the
		// prototype.
		return iconsDict.ContainsKey(id) ? Instantiate(iconsDict[id]) as Icon : null;
	}

	public Icon GetIconPrototype(string id)
	{
		return iconsDict.ContainsKey(id) ? iconsDict[id] : null;
	}
}
