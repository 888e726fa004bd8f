using UnityEngine;

/// <summary>
/// An image button: a target sprite and an optional child "Label". Its clicks reach the
/// callers through UIEventListener. Pressing scales the button up, except on the axes that
/// isNoScaleH or isNoScaleV hold still; a toggled button keeps that pressed look, and with
/// isAnimToggle it grows and shrinks into it. isVisualEnabled only greys the sprite out, so
/// clicks still come through. isDragLocked is read by drop targets, which refuse the button.
/// </summary>
public class MG_UIImageButton : MonoBehaviour {
	public UISprite target;
	public UILabel label;
	public string normalSprite;
	public int buttonID;
	public bool isAnimToggle = false;
	public bool isNoScaleH = false;
	public bool isNoScaleV = false;
	public bool isDragLocked = false;

	private const float pressScale = 1.1f;
	private const float animDur = 0.2f;

	private bool isPressed = false;
	private bool isScaledUp = false;
	private Vector3 oriScale;
	private Vector3 fromScale;
	private Vector3 toScale;
	private float animTime = -1f;

	private bool _isToggled = false;
	public bool isToggled {
		get {
			return _isToggled;
		}
		set {
			_isToggled = value;
			updateScale(isAnimToggle);
		}
	}

	private bool _isVisualEnabled = true;
	public bool isVisualEnabled {
		get {
			return _isVisualEnabled;
		}
		set {
			_isVisualEnabled = value;
			target.color = (_isVisualEnabled)? Color.white : Color.gray;
		}
	}

	void Awake()
	{
		if(target == null)
			target = GetComponentInChildren<UISprite>();
		Transform labelTransform = transform.Find("Label");
		if(label == null && labelTransform != null)
			label = labelTransform.GetComponent<UILabel>();
	}

	void OnEnable()
	{
		// The resting sprite is shown again whenever the button comes back.
		if(target != null && !string.IsNullOrEmpty(normalSprite))
			target.spriteName = normalSprite;
	}

	void OnPress(bool pressed)
	{
		isPressed = pressed;
		updateScale(false);
	}

	// The scale at rest is taken when the button leaves it, so callers may place and size the
	// button freely while it rests.
	void updateScale(bool animate)
	{
		bool isUp = isPressed || _isToggled;
		if(isUp == isScaledUp)
			return;
		if(isUp)
			oriScale = transform.localScale;
		isScaledUp = isUp;

		Vector3 scale = oriScale;
		if(isUp){
			if(!isNoScaleH) scale.x *= pressScale;
			if(!isNoScaleV) scale.y *= pressScale;
		}
		if(animate){
			fromScale = transform.localScale;
			toScale = scale;
			animTime = 0;
		}else{
			animTime = -1f;
			transform.localScale = scale;
		}
	}

	void Update()
	{
		if(animTime < 0)
			return;
		animTime += Time.deltaTime;
		if(animTime >= animDur){
			animTime = -1f;
			transform.localScale = toScale;
		}else{
			transform.localScale = fromScale + (toScale - fromScale) * (animTime / animDur);
		}
	}
}
