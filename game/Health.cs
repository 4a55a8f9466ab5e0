/*
 * A Value that counts as dead at zero or below and heals up to maxValue at most.
 */
using UnityEngine;

public class Health : Value {

	// Use this for initialization
	void Start () {
	}

	public bool isDead()
    {
		return value <= 0;
    }
	public void heal(float amount){
		if(value + amount > maxValue){
			value = maxValue;
		}else{
            value+= amount;
		}
	}
}
