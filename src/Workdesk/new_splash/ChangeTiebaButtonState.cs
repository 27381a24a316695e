using UnityEngine;
using UnityEngine.UI;

public class ChangeTiebaButtonState : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        //show button in CN 
        string zone = BoomPrefs.GetString("zone");
        if (!zone.Equals("CN"))
        {
            this.GetComponent<OpenUrl>().InputEnabled = false; 
        }
    }
	
}
