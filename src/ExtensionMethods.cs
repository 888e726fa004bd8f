/*
 * Adds a typed copy of an ArrayList and an in-place random shuffle for any IList.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class ExtensionMethods
{
    public static List<T> ToList<T>(this ArrayList arrayList)
    {
		List<T> toReturn = new List<T>(arrayList.Count);
		// Each element is cast to T, so one of another type throws InvalidCastException.
		foreach (T item in arrayList) {
			toReturn.Add(item);
		}
        return toReturn;
    }
	
	// Knuth shuffle algorithm
	public static void Shuffle<T>(this IList<T> list)
	{
	    System.Random rng = new System.Random();
	    int n = list.Count;
	    while (n > 1) {
	        n--;
	        // k can equal n, which lets an element stay in place and keeps every order equally
	        // likely.
	        int k = rng.Next(n + 1);
	        T value = list[k];
	        list[k] = list[n];
	        list[n] = value;
	    }
	}
}
