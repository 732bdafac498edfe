/*
 * Returns the T already on the object and adds a new one only when none is found, so repeated
 * calls do not stack duplicates.
 */
using UnityEngine;

public static class GameObjectExtension {

	public static T GetOrAddComponent<T>(this GameObject target) where T:Component
    {
        T t = target.GetComponent<T>();
        if (t != null)
            return t;
        else
            return target.AddComponent<T>();
    }

}
