/*
 * Holds one lazily created, shared player object that owns a DorreRioServerGameState; its
 * constructor creates that state.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DorreRioServerPlayer
{
    private static DorreRioServerPlayer ms_this;

    public DorreRioServerGameState dorreRioServerGameState;

    /// <summary>
    /// Stub for the DorreRioServerPlayer.
    /// </summary>
    public DorreRioServerPlayer()
    {
        this.dorreRioServerGameState = new DorreRioServerGameState();
    }

    public static DorreRioServerPlayer Instance
    {
        get
        {
            // The first read of Instance builds the player, and every later read returns that same
            // object.
            if (ms_this == null)
            {
                ms_this = new DorreRioServerPlayer();
            }

            return ms_this;
        }
    }
}
