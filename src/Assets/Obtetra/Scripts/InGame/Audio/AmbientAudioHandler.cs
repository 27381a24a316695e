/*
 * Plays looping ambient music on two exclusive audio sources, cross-fading or pitch-ramping from
 * one to the other. PlayAudio and GetCurrentAudio call Initialize lazily; it acquires the sources
 * and builds the type-to-clip lookup from the inspector definitions. playingAudioIndex alternates
 * between 0 and 1. Each play puts the new clip on the source at the old index and fades out the
 * other one. The object persists across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AmbientAudioHandler : SceneSingleton<AmbientAudioHandler> {
	
	public AmbientAudioDefinition[] ambientSoundDefinitions;
	
	protected int playingAudioIndex;
	public float fadeTime = 1f;
	public float pitchChangeTime = 1f;
	
    private readonly Dictionary<AmbientAudioType, AudioClip> audioClips = new Dictionary<AmbientAudioType, AudioClip>();
    /// <summary>
    /// Two slots used for the cross-fade, filled by Initialize.
    /// </summary>
    protected AudioSource[] sources = new AudioSource[2];
    
    [System.Serializable]
    public class AmbientAudioDefinition 
    {
    	public AmbientAudioType type;
    	public AudioClip clip;
    }
    
    public enum AmbientAudioType
    {
    	Mainmenu,
    	IngameRunning,
    	HeartPounding,
    	CardOpeningAmbient,
    	FeverMusic
    }
	
	private void Initialize()
	{
        for(int i = 0; i < sources.Length; ++i)
        {
        	// Only empty slots are fetched, so repeated calls keep the existing sources.
        	if(sources[i] == null)
        	{
	            sources[i] = AudioManager.GetExclusiveSource(this);
            }
        }
        if(ambientSoundDefinitions == null) return;
        // The lookup is built once. Within the definitions, a later entry with the same type
        // overwrites an earlier one.
        if(audioClips.Count > 0) return;
        
        foreach(AmbientAudioDefinition def in ambientSoundDefinitions)
        {
        	audioClips[def.type] = def.clip;	
        }
	}
	
	public void PlayAudio(AmbientAudioType type, bool pitchOnly = false)
	{
		Initialize();		
		
		if(!audioClips.ContainsKey(type))
		{
			Logger.Error("no clip found for AmbientAudioType: "+type);
			return;
		}
		
		PlayAudio(audioClips[type], pitchOnly);
	}
	
	public void PlayAudio(AudioClip clip, bool pitchOnly = false)
	{
		Initialize();
		
		if(clip == null)
		{
			Logger.Error("tried to play a null ambient sound");
			return;
		}
		
		clip = AudioManager.GetAlternateIfAny(clip);
		
		// Stops any running fades or pitch ramps so they can't keep changing the sources reused
		// below.
		this.StopAllCoroutines();
		
		// Our current clip.
		int audioIndex = playingAudioIndex;
        // Example: with index 0, the clip goes to source 0 and source 1 fades out. The stored
        // index becomes 1, so the next call plays on source 1.
        playingAudioIndex = (playingAudioIndex + 1) % 2;
        // Our next clip.
        int nextAudio = playingAudioIndex;
		
		// Change clip.
        sources[audioIndex].clip = clip;
        // Do transition.
        if(!pitchOnly)
        {
	        StartCoroutine(FadeIn( sources[audioIndex] ));
	        StartCoroutine(FadeOut( sources[nextAudio] ));
    	}
    	else 
    	{
    		// In pitch mode the clip starts at full volume and pitch 0, and its pitch ramps up
    		// over fadeTime.
    		StartCoroutine(PitchUp( sources[audioIndex]));	
        	StartCoroutine(FadeOut( sources[nextAudio] ));
    	}
	}
	
	public void StopAudio()
	{
		AudioSource nextAudio = GetCurrentAudio();
		// GetCurrentAudio flips the index back to the source the last PlayAudio started, so that
		// source fades out.
		StartCoroutine(FadeOut(nextAudio));
	}
	
	public void PitchAudioDown(AmbientAudioType type)
	{
		// After a PlayAudio, this flip selects the source that is playing the clip.
		playingAudioIndex = (playingAudioIndex + 1)%2;
		int nextAudio = playingAudioIndex;
		StartCoroutine(PitchDown(sources[nextAudio]));
	}

	public void FadeAudioDown(AmbientAudioType type)
	{
		playingAudioIndex = (playingAudioIndex + 1)%2;
		int nextAudio = playingAudioIndex;
		StartCoroutine(FadeOut(sources[nextAudio]));
	}
	
	private AudioSource GetCurrentAudio()
	{
		Initialize();		
		
		playingAudioIndex = (playingAudioIndex + 1) % 2;
		AudioSource nextAudio = sources[playingAudioIndex];
		return nextAudio;
	}
	
	protected override void Awake ()
	{
		DontDestroyOnLoad(gameObject);
		base.Awake ();
	}

	// Fade a AudioSource source in over duration time
		protected IEnumerator FadeIn( AudioSource source, float targetVolume = 1f ) 
    {
        source.Play();
        source.loop = true;
        source.volume = 0;
        source.pitch = 1f;
        float t = 0;
        while( t < 1f )
        {
        	yield return new WaitForEndOfFrame();
	        // Each frame adds deltaTime/fadeTime, capped at 1. With fadeTime 1 at 60 fps, volume
	        // rises about 1/60 per frame.
	        t += Mathf.Min( Time.deltaTime / fadeTime, 1f );
	        source.volume =  t * targetVolume;
    	}
    }
    
    // fade a AudioSource source out over duration time
    protected IEnumerator FadeOut( AudioSource source ) 
    {
    	// Returns at once for a source that isn't playing.
    	if( !source.isPlaying ) yield break;
    	float originalVolume = source.volume;
        float t = 0;
        while( t < 1f )
        {
        	yield return new WaitForEndOfFrame();
	        t += Mathf.Min( Time.deltaTime / fadeTime, 1f );
	        source.volume = (1.0f-t) * originalVolume;
    	}
    	source.Stop();
    }
    
    protected IEnumerator PitchDown( AudioSource source )
    {
    	if(!source.isPlaying) yield break;

    	float originalPitch = source.pitch;
        float t = 0;
        while( t < 1f )
        {
        	yield return new WaitForEndOfFrame();
	        t += Mathf.Min( Time.deltaTime / pitchChangeTime, 1f );
	        // Pitch falls linearly to 0 over pitchChangeTime, and then the source stops.
	        source.pitch = (1.0f-t) * originalPitch;
    	}
    	source.Stop();
    }
    
	protected IEnumerator PitchUp( AudioSource source, float targetPitch = 1f ) 
    {
        source.Play();
        source.loop = true;
        source.volume = 1;
        source.pitch = 0f;
        float t = 0;
        while( t < 1f )
        {
        	yield return new WaitForEndOfFrame();
	        t += Mathf.Min( Time.deltaTime / fadeTime, 1f );
	        source.pitch =  t * targetPitch;
    	}
    }
}
