/*
 * Lets a Nullable be tested directly as a bool, true when not null.
 */
using UnityEngine;


// Nullable type
public class Nullable {
	
	public static implicit operator bool(Nullable o) {
		return o != null;
	}
}
