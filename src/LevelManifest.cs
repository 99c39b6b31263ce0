/*
 * A ScriptableObject asset lists levels in play order, and GetNestedList regroups them into
 * checkpoints, each holding the non-checkpoint levels that follow it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu(fileName = "New Level Manifest", menuName = "_Custom/Level Manifests", order = 1)]
public class LevelManifest : ScriptableObject
{
	[Header("BAKE SETTINGS FOR BUILD SETTINGS")]
	public int minIndex;
	public bool rebakeManifest;
	[Header("BAKE SETTINGS FOR CHECKPOINT DISTRIBUTION")]
	public bool rebakeCheckpointDistribution;
	public List<int> levelsPerCheckpointPerWorld;
	[Header("LEVEL MANIFEST")]
	public List<Level> allLevels;

	private void OnValidate()
	{

	}

	/// <summary>
	/// Builds new objects that carry only sceneName and buildIndex. Entries that are null or have
	/// an empty sceneName are skipped, and levels before the first checkpoint are dropped. For
	/// example, [C1, A, B, C2, D] gives C1 with A and B, then C2 with D.
	/// </summary>
	public List<CheckpointLevel> GetNestedList()
	{
		List<CheckpointLevel> result = new List<CheckpointLevel>();
		for (int i = 0; i < allLevels.Count; i++)
		{
			Level current = allLevels[i];
			if (allLevels[i] == null)
			{
				continue;
			}
			if (string.IsNullOrEmpty(allLevels[i].sceneName))
			{
				continue;
			}
			if (allLevels[i].isCheckpoint)
			{
				result.Add(new CheckpointLevel());
				result.Last().sceneName = current.sceneName;
				result.Last().buildIndex = current.buildIndex;
				result.Last().midLevels = new List<Level>();
			}
			else
			{
				if (result.Count == 0)
				{
					continue;
				}
				result.Last().midLevels.Add(new Level());
				result.Last().midLevels.Last().sceneName = current.sceneName;
				result.Last().midLevels.Last().buildIndex = current.buildIndex;
			}
		}
		return result;
	}
}
/// <summary>
/// One checkpoint and the levels that GetNestedList grouped under it.
/// </summary>
[System.Serializable]
public class CheckpointLevel
{
	public string sceneName;
	public int buildIndex;
	public List<Level> midLevels;
}
