/*
 * Base for game objects with a side. By default, different sides can damage and chase each other,
 * and capturing is refused.
 */
using UnityEngine;

public abstract class Entity : MonoBehaviour {

    public enum Side
    {
        Neutral, Ally , Ministry
    }
    public Side side;
    public int EnergyProduction;
    public int EnergyCost;
    public virtual bool CanTakeDamageFrom(Entity other){
		return side != other.side;
	}
    public virtual bool CanChase(Entity other)
    {
        return (side != other.side);
    }
    public virtual bool CanCapture(Flag flag)
    {
        return false;
    }
}
