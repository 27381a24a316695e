using UnityEngine;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;

namespace Server.Functions
{
    public class VersionValidator
    {        
        /// <summary>
        /// Stub class for VersionValidator
        /// </summary>
        public VersionValidator()
        {
        }
    }
}
