/*
 * Registers its serialized LocalizedTextMesh with the localization manager during Start.
 */
using UnityEngine;

public class Localized3DText : MonoBehaviour
{
	public LocalizedTextMesh text;

	private void Start()
	{
		text.Initialize();
	}
}
