/*
 * Hands the client its configuration data by returning the JSON built by DorreRioConfigManager's
 * GenerateJson, through a lazily created shared instance. The provider holds no state of its own
 * beyond that instance.
 */
using UnityEngine;
using Boomlagoon.JSON;

/**
This script will provide insteresting data to client.
*/



namespace Server.Functions
{
    public class SettingsProvider
    {
        private static SettingsProvider ms_this;
        public SettingsProvider()
        {
        }

        public static SettingsProvider Instance
        {
            get
            {
                if (ms_this == null)
                {
                    ms_this = new SettingsProvider();
                }
                return ms_this;
            }
        }

        public JSONObject GenerateJsonObject()
        {
            JSONObject response = DorreRioConfigManager.Instance.GenerateJson();

            return response;
        }
    }
}
