/*
 * Player hit regions; the final num member equals the count, six.
 */
using UnityEngine;


public class PlayerCollisions  {
	public enum Region {
		Head,
		Torso,
		ArmLeft,
		ArmRight,
		LegLeft,
		LegRight,
		num
	}


}
