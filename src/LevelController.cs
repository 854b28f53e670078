/*
 * A static wave number that stays across scene loads; the tests set it directly to choose which
 * wave's spots the turret uses.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
	public static int levelWaveNumber;
}
