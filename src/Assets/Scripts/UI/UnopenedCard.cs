/*
 * Animates an unopened card breaking open through layered UnopenedCardState objects, then reveals
 * it with a spin. Setup sets how many layers must finish and takes the front and back card
 * objects. Show scales the card in, activates the first layer and advances the layers on its own.
 * Taps can also advance the active layer; finishing a layer starts the next with slow motion, or
 * reveals the card after the last. Update integrates tap-driven rotation each frame and steps
 * whichever hover animation is stored in playingAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UnopenedCard : BasicInputReceiver {


	// Animation parameters
	public float showAnimationFullScaleTime = 0.5f;
	/// <summary>
	/// The card grows from zero to its scale plus showAnimationExtraScale in
	/// showAnimationFullScaleTime seconds, then settles back to its original scale in
	/// showAnimationScaleToNormalTime seconds.
	/// </summary>
	public float showAnimationScaleToNormalTime = 0.2f;
	public float showAnimationExtraScale = 0.2f;

	public float cameraShakeForce = 2.0f;
	/// <summary>
	/// Its x and y are passed as the two angle arguments to the camera shake on each tap.
	/// </summary>
	public Vector2 cameraAngularShakeForce = Vector2.zero;

	/// <summary>
	/// Per tap, cardShakeForce is added as rotation speed in degrees per second.
	/// cardShakeForceResistance removes that much speed per second on each axis, and
	/// orientationResistance is the rate at which the angles ease back to zero.
	/// </summary>
	public float cardShakeForce = 1.0f;
	public float cardShakeForceResistance = 1.0f;
	public float orientationResistance = 1.0f;
	/// <summary>
	/// currentRotation is clamped on each axis to plus or minus these degrees.
	/// </summary>
	public Vector3 maxRotation = new Vector3(20, 20, 45);
	/// <summary>
	/// During the reveal, each side's width runs through about cardSpinCount cosine cycles over
	/// cardSpinTime seconds, easing out.
	/// </summary>
	public float cardSpinCount = 10;
	public float cardSpinTime = 3.0f;
	public float slowMotionDuration = 3.0f;

	public Vector3 hoveringMaxAngleForce = new Vector3(10, 10, 20);
	public float hoveringAngleSpeed = 1;

	public Vector2 hoveringOffset = new Vector2(0.1f, 0.2f);
	public Vector2 hoveringOffsetSpeed = new Vector2(0.5f, 1.5f);
	public float hoveringOffsetMoveToPositionSpeed = 0.1f;

	// State
	public UnopenedCardState[] states;

	public System.Action<UnopenedCard> CardOpenedCallback { get; set; }
	public System.Action<UnopenedCard> CardClickedCallback { get; set; }

	/// <summary>
	/// lastState is the index of the final layer that must finish, and currentState is the layer
	/// now in play; once currentState passes lastState the card is revealed and taps are ignored.
	/// For example, Epic gives lastState 2, so states 0, 1 and 2 must all finish.
	/// </summary>
	protected int lastState;
	protected int currentState;

	/// <summary>
	/// Angular speed per axis in degrees per second, integrated each frame into the Euler angles
	/// held in currentRotation.
	/// </summary>
	protected Vector3 currentRotationForces = Vector3.zero;
	protected Vector3 currentRotation = Vector3.zero;

	protected CameraShakeController camShake;

	/// <summary>
	/// Stepped by hand from Update rather than run with StartCoroutine, so replacing or nulling it
	/// stops the previous hover at once.
	/// </summary>
	protected IEnumerator playingAnimation;

	public AudioClip[] tapAudio;
	public AudioClip onCardRevealAudio;
	public GameObject CardFront { get; private set; }
	public GameObject CardBack { get; private set; }



	public float cameraShakeTime;

	/// <summary>
	/// Lowest Time.timeScale reached during slow motion.
	/// </summary>
	public float minTimeScale;
	

	public void Setup(CardDefinition def, CameraShakeController camController, GameObject front, GameObject back) {
		// Rare gives one extra layer (lastState 1) and Epic two; every other listed type, and any
		// unlisted one, stays at 0, so only state 0 must finish.
		int cnt = 0;
		switch (def.Type) {
		case CardDefinition.CardType.Common:
			cnt = 0;
			break;
		case CardDefinition.CardType.Useless:
			cnt = 0;
			break;
		case CardDefinition.CardType.Rare:
			cnt = 1;
			break;
		case CardDefinition.CardType.Epic:
			cnt = 2;
			break;
		case CardDefinition.CardType.Legendary:
			cnt = 0;
			break;
		case CardDefinition.CardType.Ultimate:
			cnt = 0;
			break;
		case CardDefinition.CardType.FireHero:
			cnt = 0;
			break;
		default:
			break;
		}

		Setup(cnt, camController, front, back);
	}

	public void Setup(int stateTransitionCount, CameraShakeController camController, GameObject front, GameObject back) {
		lastState = stateTransitionCount;
		// Only the state at currentState is shown; the rest stay hidden until ActivateState turns
		// them on.
		for (int i = 0; i < states.Length; i++) {
			states[i].gameObject.SetActive(currentState == i);
		}

		camShake = camController;

		CardFront = front;
		CardBack = back;


		if (CardFront != null) {
			// Front and back move under the card and stay hidden until the reveal.
			CardFront.transform.parent = transform;
			CardFront.gameObject.SetActive(false);
		}

		if (CardBack != null) {
			CardBack.transform.parent = transform;
			CardBack.gameObject.SetActive(false);
		}
	}

	public void Show() {
		StartCoroutine(ShowSequence());
	}

	protected IEnumerator ShowSequence() {
		// Deactivate controls
		InputEnabled = false;
		// Do hatching animation
		Vector3 originalScale = transform.localScale;
		// The second pass starts from whatever scale the first pass ended at and returns to the
		// scale saved before it.
		yield return StartCoroutine(UtilityFunctions.ScaleTo(transform, Vector3.zero, transform.localScale + new Vector3(showAnimationExtraScale, showAnimationExtraScale, showAnimationExtraScale), 1.0f / showAnimationFullScaleTime));
		yield return StartCoroutine(UtilityFunctions.ScaleTo(transform, transform.localScale, originalScale, 1.0f / showAnimationScaleToNormalTime));
		// Activate next state
		states[currentState].ActivateState();

		// Update starts stepping the idle hover from the next frame.
		playingAnimation = BasicHoveringAnimation();

		// Not awaited: layers advance on their own while the hover runs.
		StartCoroutine(ShowCardSequence());
	}

	protected IEnumerator SlowMotionSequence(float duration, float minTimeScale) {
		// Deactivate controls
		InputEnabled = false;
		float t = 0.0f;
		// Each half lasts duration/2 real seconds; e.g. duration 3 gives add 0.667, so t reaches 1
		// in 1.5 s. Real time is used because scaled time slows down as timeScale drops.
		float add = 1/(duration*0.5f);
		float last = Time.realtimeSinceStartup;
		bool inSlowMo = true;
		while(inSlowMo) {
			if(t >= 1.0f) {
				t = 1.0f;
				inSlowMo = false;
			}
			float curr = UtilityFunctions.TweenExponentialOut(t);
			// Eases timeScale from 1 down to minTimeScale, exponential-out.
			Time.timeScale = curr * minTimeScale + (1.0f-curr)*1.0f;
			t += (Time.realtimeSinceStartup-last)*add;
			last = Time.realtimeSinceStartup;
			yield return null;
		}
		inSlowMo = true;
		t = 0.0f;
		while(inSlowMo) {
			if(t >= 1.0f) {
				t = 1.0f;
				inSlowMo = false;
			}
			float curr = UtilityFunctions.TweenExponentialIn(t);
			// Eases timeScale back up from minTimeScale to 1, exponential-in.
			Time.timeScale = curr*1.0f + (1.0f-curr)* minTimeScale;
			t += (Time.realtimeSinceStartup-last) * add;
			last = Time.realtimeSinceStartup;
			yield return null;
		}
		Time.timeScale = 1.0f;

		// Acticate controls
		InputEnabled = true;
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray) {
		base.OnEndClick(hit, position, ray);

		if (WasElementClicked(hit)) {
			// Taps after the final layer do nothing.
			if (currentState > lastState) {
				return;
			}
			if (CardClickedCallback != null) {
				CardClickedCallback(this);
			}

			if(camShake != null)
				camShake.Shake(Vector3.zero, cameraAngularShakeForce.x, cameraShakeTime, Vector3.zero, cameraAngularShakeForce.y);
			ShakeCard(ray);

			UtilityFunctions.OptionalPlayAudio(tapAudio, false, 1.0f);

			// A tap advances the active layer. If that finishes it, the next layer starts with
			// slow motion, or the card is revealed once past lastState.
			var state = states[currentState];
			// Advance state
			if (state.IsStateActive) {
				state.AdvanceState();
			}

			// Done with current layer
			if(!state.IsStateActive) {
				currentState++;
				if(currentState <= lastState) {
					StartCoroutine(SlowMotionSequence(slowMotionDuration, minTimeScale));
					states[currentState].ActivateState();
				} else {
					ShowCard();
				}
			}
		}
	}

	protected void ShakeCard(Ray ray) {
		// Projects the tap onto the plane through the card whose normal points along -Z, then
		// turns the offset from the centre into a spin. Vertical offset drives rotation about X
		// and horizontal offset about Y, divided by explicitBounds extents; a tap at the top edge
		// gives dir.x = -1.
		Plane p = new Plane(Vector3.back, transform.position);
		float hit;
		p.Raycast(ray, out hit);
		var shakePoint = ray.origin + ray.direction * hit;
		var shakePointOffset = shakePoint - transform.position;

		Vector2 dir;
		dir.x = -shakePointOffset.y / explicitBounds.extents.y;
		dir.y = shakePointOffset.x / explicitBounds.extents.x;

		// A dead-centre tap gives no direction, so a random one is used to keep Normalize from
		// returning zero.
		if (Mathf.Approximately(dir.x, 0.0f) && Mathf.Approximately(dir.y, 0.0f)) {
			dir.x = UnityEngine.Random.Range(-1.0f, 1.0f);
			dir.y = UnityEngine.Random.Range(-1.0f, 1.0f);
		}
		dir.Normalize();

		// Forces add up, so rapid taps spin the card harder.
		currentRotationForces += new Vector3(dir.x * cardShakeForce, dir.y * cardShakeForce, 0);
	}

	protected override void Update() {
		base.Update();

		// Restore orientation
		RotateBackToIdentity();

		if (currentRotationForces != Vector3.zero) {
			// Each axis loses resistance*deltaTime of speed without crossing zero; e.g. a speed of
			// 1 with resistance 1 stops after one second.
			currentRotationForces.x = ResistForce(currentRotationForces.x, cardShakeForceResistance);
			currentRotationForces.y = ResistForce(currentRotationForces.y, cardShakeForceResistance);
			currentRotationForces.z = ResistForce(currentRotationForces.z, cardShakeForceResistance);
			currentRotation += currentRotationForces * Time.deltaTime;
		}

		ClampToMaxRotations();

		// localRotation is rebuilt from currentRotation every frame, so the hover step below only
		// adds a one-frame offset on top and does not build up.
		transform.localRotation =  Quaternion.AngleAxis(currentRotation.x, Vector3.right) 
								 * Quaternion.AngleAxis(currentRotation.y, Vector3.up) 
								 * Quaternion.AngleAxis(currentRotation.z, Vector3.forward);

		// Stepped after the rotation is set so its offset lands on top of it.
		if (playingAnimation != null && !playingAnimation.MoveNext()) {
			playingAnimation = null;
		}
	}

	protected IEnumerator ShowCardSequence() {
		// Advances layers without taps. An active layer is stepped repeatedly within one frame
		// until it is done; with steps 2 that is three calls. One frame then passes before the
		// next layer is handled.
		while(currentState <= lastState) {
			if(states[currentState].IsStateActive) {
				states[currentState].AdvanceState();
			}
			// Done with current layer
			if(!states[currentState].IsStateActive) {
				currentState++;
				if(currentState <= lastState) {
					states[currentState].ActivateState();
				} 

				yield return null;
			}
		}
		ShowCard();
	}

	protected void ShowCard() { 
		// Keeps the current spin direction but resets its speed to cardShakeForce as a reveal
		// kick; a zero vector stays zero.
		currentRotationForces = currentRotationForces.normalized * cardShakeForce;

		if (CardFront != null) {
			CardFront.gameObject.SetActive(true);

			CardFront.transform.position   = transform.position;
			CardFront.transform.rotation   = transform.rotation;
			CardFront.transform.localScale = transform.localScale;
		}

		if (CardOpenedCallback != null) {
			CardOpenedCallback(this);
		}

		// The hover stops until the front's spin finishes.
		playingAnimation = null;

		UtilityFunctions.OptionalPlayAudio(onCardRevealAudio, false, 1.0f);

		// The spin needs both sides.
		if (CardFront == null || CardBack == null) {
			// Fail out
			return;
		}

		StartCoroutine(CardFrontSpin());
		StartCoroutine(CardBackSpin());
	}

	protected IEnumerator CardFrontSpin() {
		yield return StartCoroutine(CardSpin(CardFront.transform));
		playingAnimation = ShownCardHoveringAnimation();
	}

	protected IEnumerator CardBackSpin() {
		CardBack.transform.position   = transform.position;
		CardBack.transform.rotation   = transform.rotation;
		CardBack.transform.localScale = transform.localScale;
		CardBack.gameObject.SetActive(true);

		yield return StartCoroutine(CardSpin(CardBack.transform, 0.5f));

		// The back is destroyed after its spin, while the front stays and starts hovering.
		Destroy(CardBack);
	}

	protected IEnumerator CardSpin(Transform tm, float phaseOffset = 0.0f) {
		bool spinning = true;
		float t = 0;
		// t runs from 0 to 1 over cardSpinTime seconds, and the last frame clamps it to exactly 1.
		float add = 1.0f / cardSpinTime;

		while (spinning) {
			if (t >= 1.0f) {
				t = 1.0f;
				spinning = false;
			}

			float phase = UtilityFunctions.TweenExponentialOut(t) * cardSpinCount;
			// Only the fractional cycle matters, and width is cos clamped to 0..1. The back's 0.5
			// offset negates the cosine, so at most one side has nonzero width at any moment; e.g.
			// phase 0.1 shows the front at about 0.81 and hides the back.
			phase = phase - Mathf.Floor(phase) + phaseOffset;

			Vector3 sc = tm.localScale;
			sc.x = Mathf.Clamp01(Mathf.Cos(phase * Mathf.PI * 2.0f));
			tm.localScale = sc;

			t += add * Time.deltaTime;

			yield return null;
		}
	}

	/// <summary>
	/// Steps both sub-animations once per frame and never ends on its own; it stops only when
	/// playingAnimation is replaced or cleared.
	/// </summary>
	protected IEnumerator ShownCardHoveringAnimation() {
		IEnumerator rotAnim = HoverRotationZAnimation();
		IEnumerator offsetAnim = HoverOffset();
		while(true) {
			rotAnim.MoveNext();
			offsetAnim.MoveNext();
			yield return null;
		}
	}


	protected IEnumerator BasicHoveringAnimation() {
		IEnumerator rotAnim = HoverRotationAnimation();
		IEnumerator offsetAnim = HoverOffset();
		while(true) {
			rotAnim.MoveNext();
			offsetAnim.MoveNext();
			yield return null;
		}
	}

	protected IEnumerator HoverOffset() {

		float offsetState = 0.0f;
		float currentOffsetRad = 0.0f;
		// Radius and speed are picked at random on the first step. The radius then grows at
		// hoveringOffsetMoveToPositionSpeed per second, so the card eases out onto its circle
		// around the position held at that first step.
		float hOffset = UnityEngine.Random.Range(hoveringOffset.x, hoveringOffset.y);
		Vector3 originalPosition = transform.localPosition;
		float speed = UnityEngine.Random.Range(hoveringOffsetSpeed.x, hoveringOffsetSpeed.y);

		while(true) {
			offsetState = offsetState + Time.deltaTime * speed; 

			if (currentOffsetRad < hOffset) {
				currentOffsetRad = Mathf.Min(currentOffsetRad + Time.deltaTime * hoveringOffsetMoveToPositionSpeed, hOffset);
			}

			float x = Mathf.Cos(offsetState);
			float y = Mathf.Sin(offsetState);

			transform.localPosition = originalPosition + new Vector3(x * currentOffsetRad, y * currentOffsetRad, 0);

			yield return null;
		}
	}

	protected IEnumerator HoverRotationZAnimation() {
		float angleState = 0.0f;

		while(true) {
			float rot = Mathf.Sin(angleState);
			Quaternion orientation = Quaternion.AngleAxis(rot, Vector3.forward);

			transform.localRotation = transform.localRotation * orientation;

			angleState += Time.deltaTime * hoveringAngleSpeed;

			yield return null;
		}
	}

	protected IEnumerator HoverRotationAnimation() {
		// A random unit vector gives each axis its own frequency, and angles swing within plus or
		// minus hoveringMaxAngleForce.
		Vector3 angleSpeeds = UnityEngine.Random.onUnitSphere;
		float angleState = 0.0f;

		while(true) {
			Vector3 currentAngleForces = angleSpeeds * angleState;

			// sin the function
			currentAngleForces.x = Mathf.Sin(currentAngleForces.x);
			currentAngleForces.y = Mathf.Sin(currentAngleForces.y);
			currentAngleForces.z = Mathf.Sin(currentAngleForces.z);

			// Multiply by maxes
			currentAngleForces = Vector3.Scale(currentAngleForces, hoveringMaxAngleForce);

			Quaternion orientation = Quaternion.AngleAxis(currentAngleForces.x, Vector3.right) 
									   * Quaternion.AngleAxis(currentAngleForces.y, Vector3.up) 
									   * Quaternion.AngleAxis(currentAngleForces.z, Vector3.forward);

			transform.localRotation = transform.localRotation * orientation;

			angleState += Time.deltaTime * hoveringAngleSpeed;

			yield return null;
		}
	}

	protected float ResistForce(float force, float resistance) {
		// Reduces the magnitude without flipping its sign, e.g. force -3, resistance 2 and
		// deltaTime 0.5 give -2.
		return Mathf.Sign(force) * Mathf.Max(0.0f, Mathf.Abs(force) - resistance * Time.deltaTime);
	}

	protected void ClampToMaxRotations() {
		currentRotation.x = Mathf.Clamp(currentRotation.x, -maxRotation.x, maxRotation.x);
		currentRotation.y = Mathf.Clamp(currentRotation.y, -maxRotation.y, maxRotation.y);
		currentRotation.z = Mathf.Clamp(currentRotation.z, -maxRotation.z, maxRotation.z);
	}

	protected void RotateBackToIdentity() {
		if (currentRotation == Vector3.forward) {
			return;
		}

		// Each frame moves a fraction orientationResistance*deltaTime of the remaining angle
		// toward zero; e.g. 1 at 60 fps is about 1.7% per frame.
		currentRotation = Vector3.Lerp(currentRotation, Vector3.zero, orientationResistance * Time.deltaTime);
	}
}
