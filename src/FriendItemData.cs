/*
 * Holds one friend entry for display and ranking; CompareTo orders by score ascending, so sorting
 * puts the lowest score first.
 */
using System;

public class FriendItemData : IComparable {
	public int score;
	public string name;
	public string id;
	public string picture;
	public bool isSelected;
	public int index = -1;
	
	public FriendItemData() { }
	public FriendItemData(string _id, string _name, string _picture, int _score, bool _isSelected = false) {
		this.id = _id;
		this.name = _name;
		this.picture = _picture;
		this.score = _score;
		this.isSelected = _isSelected;
	}
	
	public int CompareTo(object obj) {
        if (obj is FriendItemData) {
            return this.score.CompareTo((obj as FriendItemData).score);
        }
        // Any other argument, null included, throws instead of comparing.
        throw new System.ArgumentException("Object is not a FriendItemData");
    }
}
