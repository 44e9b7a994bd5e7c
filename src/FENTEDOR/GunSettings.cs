/*
 * Holds the tunable numbers for a gun asset and turns a base damage and a distance into the damage
 * dealt.
 */
using UnityEngine;

namespace FENTEDOR
{
	[CreateAssetMenu(fileName="GunSettings", menuName="FENTEDOR/GunSettings")]
	public class GunSettings : ItemSettings 
	{
        public AnimationCurve falloffRateCurve;
		public float burstDuration;
        
		[Tooltip("Number of Squad Turns that must pass before this Gun can be used again.")]
        public int numRechargeTurns = 1;

		public float dmgMultiplier = 1;
		public float maxRange = 10000;
		[Range(0, 1)] public float spread;
		[Range(0, 1)] public float spreadCrouched;
		public float energyCost;
		public float heatOnUse = 25;
		public float heatOnHit = 10;

		[Space(20)] public string animTrigger;

		[Space(10)] public AudioClip sndDepleted;

		[Space(20)] public string NOTES;

        /// <summary>
        /// Scales baseDmg by dmgMultiplier, then by the falloff curve sampled at distance divided
        /// by maxRange, so the curve's x axis runs from 0 to 1. Example: base 20, multiplier 1.5,
        /// range 100 and distance 50 give 30 times the curve at 0.5. Beyond 100 the result is 0,
        /// and an empty curve means no falloff.
        /// </summary>
        public float getDmgForDistance(float distance, float baseDmg)
        {
            if (distance > maxRange)
                return 0;

            float dmg       = baseDmg * dmgMultiplier;

			if (falloffRateCurve.length > 0)
			{
				dmg     *= falloffRateCurve.Evaluate(distance / maxRange);
			}

            return dmg;
        }
    }
}
