/*
 * Plain serializable data classes: a price, a level with scene name, build index and checkpoint
 * flag, and a titled prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class Price {
  public int value;
  public bool in_game;
}

[Serializable]
public class Level {
  public string sceneName; 
  public bool isCheckpoint;
  public int buildIndex;

}

[Serializable]
public class NamedPrefab {
  public GameObject gameObject;
  public string title;
  /// <summary>
  /// Price is a Serializable class, so Unity stores it nested inside each NamedPrefab.
  /// </summary>
  public Price price;
}
