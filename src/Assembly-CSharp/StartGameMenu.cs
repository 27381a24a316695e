/// <summary>
/// A full-screen start button. When enabled, it switches ambient audio to the in-game track; when a
/// click ends, it hides itself and starts the game. HitTest always returns true, so any ray counts
/// as a hit.
/// </summary>
public class StartGameMenu : GrayOnDisableButton
{
    protected override void OnEnable()
    {
        base.OnEnable();

        SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.IngameRunning);
    }

    public override void OnEndClick(bool hit, UnityEngine.Vector2 position, UnityEngine.Ray ray)
    {
        base.OnEndClick(hit, position, ray);

        gameObject.SetActive(false);
        SceneSingletonRequireExisting<IngameController>.Instance.StartGame();
    }

    public override bool HitTest(UnityEngine.Ray ray)
    {
        return true;
    }
}
