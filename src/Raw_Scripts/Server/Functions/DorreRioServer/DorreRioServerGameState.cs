/*
 * Declares an empty game-state type with only a no-argument constructor.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DorreRioServerGameState
{
    public DorreRioServerGameState()
    {

    }
}
