/*
 * Carries a health change amount and the PlayerManager it is attributed to.
 */
using UnityEngine;

namespace BranoTia {
	public class HealthInfo {

		public PlayerManager owner;

		public int amount = 1;

		public HealthInfo(PlayerManager owner, int amount)
		{
			this.owner = owner;
			this.amount = amount;
		}
	}
}
