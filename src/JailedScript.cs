using UnityEngine;

/// <summary>
/// Whether the player has been caught in this level; GMScript clears it when a level starts.
/// </summary>
public class JailedScript : MonoBehaviour
{
	public static bool jailed;
}
