/*
 * On start, writes queue to the renderer's first shared material and queues[i] to each shared
 * material slot i, stopping at whichever array is shorter. Nothing is set when the renderer or its
 * material is missing or when queues is null. Because shared materials are edited, every renderer
 * using them is affected.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour
{
	public int queue = 1;
	public int[] queues;

	protected void Start()
	{
		if (!GetComponent<Renderer>() || !GetComponent<Renderer>().sharedMaterial || queues == null)
			return;

		GetComponent<Renderer>().sharedMaterial.renderQueue = queue;
		for (int i = 0; i < queues.Length && i < GetComponent<Renderer>().sharedMaterials.Length; i++)
		{
			GetComponent<Renderer>().sharedMaterials[i].renderQueue = queues[i];
		}
	}
}
