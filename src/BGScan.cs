/*
 * Loops a scan sprite across the "Strokes" sprite. playAnimScan places Scan below Strokes and
 * tweens it linearly upward over scanInterval seconds, then calls itself again when the tween
 * completes. fadeOut fades only the scan's alpha, and the movement loop keeps running.
 */
using UnityEngine;
using Holoville.HOTween;

public class BGScan : MonoBehaviour {

	public UISprite scan;
	public UISprite strokes;

	public static BGScan instance;

	private float scanInterval = 10;//time in sec
	
	void Awake () {
		instance = this;

		scan = transform.Find ("Scan").GetComponent<UISprite> ();
		strokes = transform.Find ("Strokes").GetComponent<UISprite> ();
	}
	
	void Start () {
		playAnimScan ();
	}

	public void fadeOut(float dur = 1){
		HOTween.To (scan, dur, "alpha", 0);
	}

	public void playAnimScan () {
		
		// The scan starts one scan height below the lower edge of strokes, so it enters from
		// outside that area.
		scan.transform.localPosition = new Vector3 (0,
		                                            -strokes.transform.localScale.y / 2 - scan.transform.localScale.y,
		                                            0);
		
		HOTween.To (scan.transform, scanInterval, new TweenParms ()
		            .Prop ("localPosition", new Vector3 (0, strokes.transform.localScale.y / 2 + scan.transform.localScale.y, 0))
		            .Ease (EaseType.Linear)
		            .OnComplete (playAnimScan));
	}


	void Update () {
	
	}
}
