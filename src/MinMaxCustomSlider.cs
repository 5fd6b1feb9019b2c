/*
 * Inspector attribute that carries only a PropertyWidth value, 600 by default.
 */
using UnityEngine;
using System;


[Serializable]
public class MinMaxCustomSlider : PropertyAttribute
{
	public float PropertyWidth = 600f;
}
