using UnityEngine;

public class FlameGunControl : MonoBehaviour {

	private WeaponControl _wc;
	
	public WeaponControl wc {
		get {
			return _wc;
		}
		// Hands the weapon to every child flame hitbox; children added later do not receive it.
		set {
			_wc = value;
			
			FlameDamageControl[] fbc = this.gameObject.GetComponentsInChildren<FlameDamageControl>();
			foreach (FlameDamageControl fdc in fbc) {
				fdc.wc = _wc;
			}
		}
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
