using UnityEngine;

public class GUIHeroButton : MonoBehaviour {
	
	private bool _isSelected = false;
	
	public bool isSelected {
		get {
			return _isSelected;
		}
		set {
			_isSelected = value;
			// A selected button takes no clicks or drops, so it cannot be re-selected; the
			// collider comes back when deselected.
			gameObject.collider.enabled = !_isSelected;
			
			UILabel label = transform.Find("Label").GetComponent<UILabel>();
			if(_isSelected)
			{
				label.color = Color.green;
			}
			else
			{
				label.color = Color.white;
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
