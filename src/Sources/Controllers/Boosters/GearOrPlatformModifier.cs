using System.Collections.Generic;

/*
 * Gears can modify behaviors of boosters, by modifying their primary and secondary attributes 
 * via SetAttributes.
 * 
 * Platforms could change behaviors in spawn time only? Therefore they are just Gears, which can 
 * be equipped by the player.
 */
public interface IBoosterModifier
{
	void BoosterActivated(Booster booster);
}

public interface IBoosterAndContentModifier
{
	void BoosterActivated(Booster booster);
	void ContentActivated(Dictionary<string, List<string>> newContents);
}
