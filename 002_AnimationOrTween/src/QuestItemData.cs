using UnityEngine;

/// <summary>
/// Ordered by val; CompareTo accepts only ComparableObject instances and throws ArgumentException
/// for anything else.
/// </summary>
public class QuestItemData:System.IComparable{

	public float val;
	public GameObject go;

	public QuestItemData(){}
	public QuestItemData(float _val,GameObject _go){
		val = _val;
		go = _go;
	}
	public int CompareTo(object obj){
		if (obj is ComparableObject){
			return val.CompareTo((obj as ComparableObject).val);		
		}
		else{
			throw new System.ArgumentException("Object is not a ComparableObject");
		}	
	}
}
