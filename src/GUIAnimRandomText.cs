using UnityEngine;

using Holoville.HOTween;

/// <summary>
/// Makes a label's text scramble while it fades in. A positive animDur means the animation is
/// running, -1 means it is idle, and the value in between marks the frame where the text is
/// restored.
/// </summary>
public class GUIAnimRandomText : MonoBehaviour
{
		public string oriText = string.Empty;
		public float animDur = 0;
		public float maxAnimDur = 0.5f;
		public bool isFadeOnly = false;

		private UILabel label;

		void Awake ()
		{
				this.label = gameObject.GetComponent<UILabel> ();
				this.oriText = this.label.text;
		}
	
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (this.animDur > 0) {
						this.animDur -= Time.deltaTime;
						if (this.label.text.Length > 0 && !this.isFadeOnly) {
								this.label.text = Utils.getRandomString (this.label.text.Length, true, false);
						}
				} else if (this.animDur > -1) {
						if (!this.isFadeOnly) {
								this.label.text = this.oriText;
						}
						this.animDur = -1;
				}
		}
	
		public void playAnim (float dur = -1)
		{
				if (dur > 0) {
						this.maxAnimDur = dur;
				}
				// While a scramble runs the label holds random text, so the original is kept.
				if (this.animDur <= 0) {
						this.oriText = this.label.text;
				}
				this.animDur = this.maxAnimDur;
		
				// Kills any running fade on the label first, so an earlier tween cannot fight the
				// new one.
				HOTween.Kill (this.label);
				this.label.alpha = 0;
				HOTween.To (this.label, this.maxAnimDur, "alpha", 1);
		}
}
