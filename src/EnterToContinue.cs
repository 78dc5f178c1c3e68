using UnityEngine;

public class EnterToContinue : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
        // Checked every frame, so holding Continue loads the first level.
        if(Input.GetButton("Continue"))
        {
            Application.LoadLevel("TheApple");
        }
	}
}
