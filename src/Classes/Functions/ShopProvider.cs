/*
 * Declares an empty shop provider with only a parameterless constructor.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace Server.Functions
{
    public class ShopProvider
    {
        public ShopProvider()
        {

        }
    }
}
