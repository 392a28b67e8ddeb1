/*
 * Tints a piece's skinned meshes with its element's colours. SetElement takes the element's high,
 * mid and low gradient colours, scales the saturation of each by the element's factor, and writes
 * them to _ColorHigh, _ColorMid and _ColorLow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PedinaElementSetter : MonoBehaviour
{

	public void SetElement(PedinaInfo pi){
		List<SkinnedMeshRenderer> meshes;
		meshes = new List<SkinnedMeshRenderer> ();
		// Only direct children are checked, not deeper descendants.
		foreach (Transform child in transform)
		{
			if (child.GetComponent<SkinnedMeshRenderer>() != null) {
				meshes.Add (child.GetComponent<SkinnedMeshRenderer>());
			}
		}

		if (meshes.Count == 0) {
			Debug.LogError ("Mesh non trovata");
			return;
		}
		
		ElementGradient eg = GameUtility.color.GetElementGradient (pi.element);
		foreach (SkinnedMeshRenderer mesh in meshes) {
			float h=0, s, v;
			
			Color.RGBToHSV (eg.high, out h, out s, out v);
			// For example, a saturation of 0.8 with a factor of 0.5 becomes 0.4, while hue and
			// value stay the same.
			s*= CardUtil.GetSaturation(pi.element);
			Color c1 = Color.HSVToRGB (h, s, v);
			
			Color.RGBToHSV (eg.mid, out h, out s, out v);
			s*= CardUtil.GetSaturation(pi.element);
			Color c2 = Color.HSVToRGB (h, s, v);
			
			
			Color.RGBToHSV (eg.low, out h, out s, out v);
			s*= CardUtil.GetSaturation(pi.element);
			Color c3 = Color.HSVToRGB (h, s, v);
			
			mesh.material.SetColor ("_ColorHigh",c1);
			mesh.material.SetColor ("_ColorMid",c2);
			mesh.material.SetColor ("_ColorLow",c3);
		}
	}
}
