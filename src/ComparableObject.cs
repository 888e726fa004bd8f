/*
 * Pairs a GameObject with a float key so that collections of these sort in ascending order of val.
 * Comparing against any other type throws.
 */
using UnityEngine;
using System;

public class ComparableObject : IComparable {
	
	public float val;
	public GameObject go;

	public ComparableObject(){

	}

	public ComparableObject(float _val , GameObject _go){
		val = _val;
		go = _go;
	}

	public int CompareTo(object obj) {
		if (obj is ComparableObject) {
			return this.val.CompareTo((obj as ComparableObject).val);
		} else {
			throw new ArgumentException("Object is not a ComparableObject");
		}
	}
}
