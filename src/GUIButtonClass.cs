using UnityEngine;

public class GUIButtonClass : MonoBehaviour
{
		private bool _isLocked = false;

		public bool isLocked {
				get {
						return this._isLocked;
				}
				set {
						this._isLocked = value;
						// The lock icon is optional; the button only shows or hides it when the
						// child exists.
						if (this.transform.Find ("IconLock") != null) {
								NGUITools.SetActive (this.transform.Find ("IconLock").gameObject, this._isLocked);
						}
				}
		}

		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
