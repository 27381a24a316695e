/*
 * Base for components that apply a random change through Randomize.
 */
using UnityEngine;

public abstract class Randomizer : MonoBehaviour
{
    public abstract void Randomize();
}
