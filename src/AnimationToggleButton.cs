using UnityEngine;

public class AnimationToggleButton : GrayOnDisableButton
{
	public AnimationClip onEnableAnimation;
	public AnimationClip onDisableAnimation;
	public Animation animationTarget;

	protected bool toggled;

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		base.OnEndClick(hit, position, ray);

		if (WasElementClicked(hit))
		{
			SetToggled(!toggled);
		}
	}

	private void WaitForAnimationToPlay()
	{

	}

	//Dirty method to allow callback when the animation is played. This is to make i.e. Perseverance button appear when the Run button has been played (and the
	//dialog will show).
	private System.Action onAnimationPlayedCallback;
	public virtual void SetToggled(bool val, System.Action animationPlayedCallback = null)
	{
		onAnimationPlayedCallback = animationPlayedCallback;

		toggled = val;
		animationTarget.Play(toggled ? onEnableAnimation.name : onDisableAnimation.name);

		if(onAnimationPlayedCallback != null)
		{
			onAnimationPlayedCallback();
		}
	}
}
