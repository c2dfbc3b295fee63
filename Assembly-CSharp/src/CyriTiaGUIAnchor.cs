/*
 * A component whose Start and Update bodies are empty, so attaching it adds no per-frame logic.
 */
using RalroRo.Managers;
using UnityEngine;
using RalroRo.Extensions;

public class CyriTiaGUIAnchor : MonoBehaviour
{
	void Start ()
	{
		
	}

	void Update ()
	{
		
	}
}
