/*
 * energy can never rise above maxEnergy through renew; it counts as depleted at zero or below.
 */
using UnityEngine;

public class Energy : MonoBehaviour {

	public float maxEnergy = 100;
	public float energy {get;set;}

   public bool isEnergyDepleted()
    {
		return this.energy <= 0;
    }
	public void renew(float amount){
		this.energy = Mathf.Min(this.energy + amount, maxEnergy);
	}
}
