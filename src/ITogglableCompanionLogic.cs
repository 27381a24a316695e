/// <summary>
/// Logic that can be paused and resumed through two separate calls.
/// </summary>
public interface ITogglableCompanionLogic
{
    void ResumeLogic();

    void PauseLogic();
}
