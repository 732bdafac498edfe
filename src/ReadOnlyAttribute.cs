/*
 * Marker attribute placed on serialized fields such as the page area metadata; it holds no data.
 */
using UnityEngine;

public class ReadOnlyAttribute : PropertyAttribute {

}
