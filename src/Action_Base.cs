/*
 * The base of the actions that trigger volumes and Colosseum acts run.
 */
using UnityEngine;

public abstract class Action_Base : MonoBehaviour
{
	public abstract void Execute();
}
