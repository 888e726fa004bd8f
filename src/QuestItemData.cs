using UnityEngine;

/// <summary>
/// Ordered by val; CompareTo accepts only QuestItemData instances and throws ArgumentException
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
		if (obj is QuestItemData){
			return val.CompareTo((obj as QuestItemData).val);		
		}
		else{
			throw new System.ArgumentException("Object is not a QuestItemData");
		}	
	}
}
