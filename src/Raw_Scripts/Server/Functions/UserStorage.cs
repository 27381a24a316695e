/*
 * Declares an empty storage type with only a no-argument constructor.
 */
using UnityEngine;
using Boomlagoon.JSON;

namespace Server.Functions
{
    public class UserStorage
    {
        public UserStorage()
        {
        }
    }
}
