using UnityEngine;

/// <summary>
/// Air ship boss: drifts at (speedX, speedy), which the BounceWall walls (tag "AirShip") turn back.
/// </summary>
public class AirShipBoss : MonsterFather {
	public float speedX;
	public float speedy;
}
