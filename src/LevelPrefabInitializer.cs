/*
 * Puts the current level's prefab into the scene, unless a level is already there. The new level
 * is placed beside this object, at the same sibling index and local position. This component then
 * removes itself.
 */
using System;
using UnityEngine;

public class LevelPrefabInitializer : MonoBehaviour
{
    [NonSerialized]
    public LevelPrefabController level;

    private void Awake()
    {
        // Returns before the Destroy call below, so in this case the component stays.
        if (FindObjectOfType<LevelPrefabController>() != null) return;

        LevelPrefabController levelPrefab = GamePlayScene.levelInfo.getLevelPrefab();
        if (levelPrefab != null)
        {
            LevelPrefabController level = Instantiate(levelPrefab, transform.parent, false);
            level.transform.SetSiblingIndex(transform.GetSiblingIndex());
            level.transform.localPosition = transform.localPosition;
            // Keeps a reference to the spawned level, since the local variable shadows this field.
            this.level = level;
        }

        Destroy(this);
    }
}
