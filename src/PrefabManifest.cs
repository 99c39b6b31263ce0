/*
 * An asset that holds a list of named prefabs and can be created from the _Custom asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New Prefab Manifest", menuName = "_Custom/Prefab Manifests", order = 1)]
public class PrefabManifest : ScriptableObject
{
	public List<NamedPrefab> prefabs;
	public string objectName = "PrefabManifest";
}
