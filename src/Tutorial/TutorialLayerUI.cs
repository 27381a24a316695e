using System;
using UnityEngine;

/// <summary>
/// Layer of the menu tutorials in front of everything. A step sets up its texts and what it points at, then the
/// layer takes the player's input: tapping the pointed element (or anywhere, for a top button click or a swipe)
/// ends the step. The layer then clears itself, hides and calls the step's callback.
/// </summary>
public class TutorialLayerUI : BasicInputReceiver
{
	public ScalableText textTop;
	public ScalableText textBottom;
	public ScalableText textCentered;
	public GameObject fingerTapVisual;
	public GameObject arrowVisual;
	public GameObject swipeVisual;
	public GameObject topButtonVisual;

	protected enum StepInput
	{
		AnyTap,
		TapOnTarget,
		TopButton,
		Swipe
	}

	protected Action callback;
	protected StepInput stepInput = StepInput.AnyTap;
	protected BasicInputReceiver tapTarget;

	public void SetCallback(Action stepDone)
	{
		callback = stepDone;
	}

	public void MakeTutorialUIActive()
	{
		gameObject.SetActive(true);
		InputEnabled = true;
	}

	public void SetupTextTop(string text)
	{
		ShowText(textTop, text);
	}

	public void SetupTextBottom(string text)
	{
		ShowText(textBottom, text);
	}

	public void SetupTextCentered(string text)
	{
		ShowText(textCentered, text);
	}

	/// <summary>
	/// Points at the element the player has to tap.
	/// </summary>
	public void SetupFingerTap(BasicInputReceiver target)
	{
		stepInput = StepInput.TapOnTarget;
		tapTarget = target;
		ShowAt(fingerTapVisual, target != null ? target.transform : null);
	}

	/// <summary>
	/// The step ends with a tap on the continue button of the layer.
	/// </summary>
	public void SetupForTopButtonClick()
	{
		stepInput = StepInput.TopButton;
		topButtonVisual.SetActive(true);
	}

	/// <summary>
	/// Shows the swipe of the card towards where the swipe helper leads; the step ends with the player's swipe.
	/// </summary>
	public void SetupForSwipe(Transform cardTransform, SwipeHelper swipeHelper)
	{
		stepInput = StepInput.Swipe;
		ShowAt(swipeVisual, cardTransform);
		if (cardTransform != null && swipeHelper != null)
		{
			// halfway along the swipe
			swipeVisual.transform.position = cardTransform.position + swipeHelper.swipeDir * (swipeHelper.swipeLength * 0.5f);
		}
	}

	public void SetupArrow(Transform target)
	{
		ShowAt(arrowVisual, target);
	}

	public override bool HitTest(Ray ray)
	{
		// the layer covers the whole screen
		Depth = float.MinValue;
		return InputEnabled;
	}

	public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
	{
		clickStartedOnElement = clickStarted;
	}

	public override void OnHoldClick(Vector2 position, Ray ray)
	{
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		if (!WasElementClicked(hit))
		{
			return;
		}

		if (stepInput == StepInput.TapOnTarget && !IsTargetTapped(ray))
		{
			return;
		}

		StepDone();
	}

	private bool IsTargetTapped(Ray ray)
	{
		if (tapTarget == null)
		{
			return true;
		}

		// a target without any area of its own is tapped by tapping the layer
		if (tapTarget.GetBounds().size == Vector3.zero)
		{
			return true;
		}

		return tapTarget.HitTest(ray);
	}

	protected void StepDone()
	{
		Action stepDone = callback;
		callback = null;

		ClearStep();
		gameObject.SetActive(false);

		if (stepDone != null)
		{
			stepDone();
		}
	}

	protected void ClearStep()
	{
		stepInput = StepInput.AnyTap;
		tapTarget = null;

		textTop.gameObject.SetActive(false);
		textBottom.gameObject.SetActive(false);
		textCentered.gameObject.SetActive(false);
		fingerTapVisual.SetActive(false);
		arrowVisual.SetActive(false);
		swipeVisual.SetActive(false);
		topButtonVisual.SetActive(false);
	}

	private static void ShowText(ScalableText textField, string text)
	{
		textField.gameObject.SetActive(true);
		textField.Text = text;
	}

	private static void ShowAt(GameObject visual, Transform target)
	{
		visual.SetActive(target != null);
		if (target != null)
		{
			visual.transform.position = target.position;
		}
	}
}
