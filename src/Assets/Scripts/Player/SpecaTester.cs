/*
 * Holds one flag that lets a test scene allow or forbid spell cards.
 */
using UnityEngine;

/// <summary>
/// GameManagerの無いテストシーンで、スペルカードを使えるかどうかを決める
/// </summary>
public class SpecaTester : MonoBehaviour
{
	public bool available = true;
}
