using UnityEngine;

/// <summary>
/// On the "GameData" object: the gold and exp caps of the level, read by GMScript.Awake.
/// </summary>
public class LevelData : MonoBehaviour
{
	public float maxGold;
	public float maxExp;
}
