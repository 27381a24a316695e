/*
 * Every primaryAttribute seconds after starting, lowers the amount still needed for fever by
 * feverSubtractionAmount and plays a particle effect.
 */
using System.Collections;
using UnityEngine;

public class StaticFeverBee : FlyingCompanion
{
    public ParticleSystem giveFeverParticle;

    public int feverSubtractionAmount = 10;

    public override void StartRunning()
    {
        base.StartRunning();

        StartCoroutine(DetermineFeverLoop());
    }

    private IEnumerator DetermineFeverLoop()
    {
        while (true)
        {
            // The timer resets each cycle, and GiveFever finishes in one frame, so the cycles are
            // spaced about primaryAttribute seconds apart.
            float currentTimer = 0f;
            while (currentTimer < primaryAttribute)
            {
                currentTimer += Time.deltaTime;
                yield return null;
            }

            yield return StartCoroutine(GiveFever());
        }
    }

    public IEnumerator GiveFever()
    {
		SceneSingleton<FeverController>.Instance.SubtractFromCurrentlyNeededForFever(feverSubtractionAmount);
        giveFeverParticle.Play();
        yield break;
    }
}
