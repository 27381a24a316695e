using UnityEngine;
using Boomlagoon.JSON;

/**
This script will be server script for ranking data handling.
*/
namespace Server.Functions
{
    public class RankProvider
    {
        public RankProvider()
        {
        }

        public JSONObject GenerateUserRankJsonObject()
        {
            JSONObject rankJSON = new JSONObject();

            return rankJSON;
        }



    }
}
