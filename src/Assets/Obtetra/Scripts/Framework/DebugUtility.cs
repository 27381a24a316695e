using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;

/// <summary>
/// Debug utility methods for various tasks
/// </summary>
public class DebugUtility : MonoBehaviour {

	/// <summary>
	/// Writes the running results to csv.
	/// </summary>
	/// <param name="runResults">Key-value pairs of results that will be written into file</param>
	/// <param name="events">A Dictionary of game events that occurred in a session, preferably from the EventController</param>
    public static void WriteRunningResultsToCsv(
		Dictionary<string, float> runResults,
		Dictionary<GameEvent, int> events
	)
    {
    	// Compose keys-values here
        StringBuilder sb = new StringBuilder();
        // sb is the header row and sb2 the value row; keys and values are appended in pairs so the
        // columns align.
        StringBuilder sb2 = new StringBuilder(); 

        foreach(var pair in runResults)
        {
            sb.Append(pair.Key);
            sb.Append(",");
            // Invariant culture keeps a dot as decimal separator; a locale comma would split the
            // value across columns.
            sb2.Append(pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb2.Append(",");
        }

        // Sort game events by EnumName
        foreach(var eventName in Enum.GetNames(typeof(GameEvent)).OrderBy(s => s).ToList())
        {  	
        	bool eventOccured = false;
			foreach(GameEvent e in events.Keys)
			{				
				if(eventName == e.EnumName())
				{
					sb.Append("Event_"+e.EnumName() );
		            sb.Append(",");
					sb2.Append( events[e] );
		            sb2.Append(",");
					eventOccured = true;
					break;
				}			
			}		
			// Events that never occurred still get a column with 0, so every file has the same
			// sorted header.
			if(!eventOccured)
			{
				sb.Append("Event_"+eventName );
				sb.Append(",");
				sb2.Append("0" );
				sb2.Append(",");
			}	
        }

        // Finalize as csv
        sb.Append("\n");
        sb.Append(sb2);

        // Export it to a file
        try
        {
            // The name resolves only to the second, so two calls within one second write the same
            // file.
            string path = "RunningResult_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
            StreamWriter writer = new StreamWriter(ApplicationExtension.DataDirectory + "/"+path);
            writer.WriteLine(sb);
            writer.Close();

            UtilityFunctions.ShareFile(path);
        }
        catch(Exception e)
        {
            Logger.Error(e.Message);
        }
    }
}
