/*
 * Makes a start button's label pulse: Start loops its alpha between 0 and 1 forever, and
 * changeColor begins a chain of 0.7 s fades alternating out and in, each completion calling
 * changeColor again.
 */
using UnityEngine;

using Holoville.HOTween;

public class GUIButtonStart : MonoBehaviour
{
		public UISprite background;
		public UISprite border;
		public object label;

		private float animDur = 0.7f;
		private bool colorChanged = false;

		void Awake ()
		{
				this.background = this.transform.Find ("Background").GetComponent<UISprite> ();
				this.border = this.transform.Find ("Border").GetComponent<UISprite> ();
				this.label = this.transform.Find ("Label").GetComponent<UILabel> ();
		}

		// Use this for initialization
		void Start ()
		{
				// Set through a fresh lookup because the label field is typed object.
				this.transform.Find ("Label").GetComponent<UILabel> ().alpha = 0;
				HOTween.To (this.label, DataControl.slowBlinkDur, new TweenParms ().Prop ("alpha", 1).Loops (-1, LoopType.Yoyo).Ease (EaseType.EaseInOutQuad));
		}

		public void changeColor ()
		{
				if (!this.colorChanged) {
						HOTween.To (this.label, this.animDur, new TweenParms ().Prop ("alpha", 0).OnComplete (this.changeColor));
				} else {
						HOTween.To (this.label, this.animDur, new TweenParms ().Prop ("alpha", 1).OnComplete (this.changeColor));
				}
				// Flipped after scheduling, so the first call fades out and the next fades in.
				this.colorChanged = !this.colorChanged;
		}

		// Update is called once per frame
		void Update ()
		{
	
		}
}
