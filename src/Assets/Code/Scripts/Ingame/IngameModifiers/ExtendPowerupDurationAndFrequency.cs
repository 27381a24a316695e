//! A game modifier that extends powerup duration and frequency.
public class ExtendPowerupDurationAndFrequency : IGameModifier, IOnIngameStartModifier
{
    private float frequencyRatio;
    private float durationExtend;

    //! Init
    public ExtendPowerupDurationAndFrequency(float frequencyRatio, float durationExtend)
    {
        this.frequencyRatio = frequencyRatio;
        this.durationExtend = durationExtend;
    }

    public void Setup(IngameController controller)
    {
        // Adds to the controller's extra duration, so several of these modifiers stack.
        controller.PowerupDurationExtra += this.durationExtend;
        // Multiplies the spawn interval. A ratio of 0.5 halves the time between powerups.
        SceneSingleton<PowerupController>.Instance.timeInterval = SceneSingleton<PowerupController>.Instance.timeInterval * frequencyRatio;
    }

    public void Activate()
    {
    }

    public void Deactivate()
    {
    }
}
