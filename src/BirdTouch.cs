using UnityEngine;
[System.Serializable]
public class BirdTouch : MonoBehaviour
{
    //鳥を捕まえる

    public BirdTouch()
    {
    }

	// Use this for initialization
	public void Start ()
	{
	}

	// Update is called once per frame
	public void Update ()
	{
		}
        /// <summary>
        /// Toggles the pause: time stops at full speed, and any other time scale is reset to 1.
        /// </summary>
        public  void Capture(InventoryBird type){

        if (Time.timeScale == 1) Time.timeScale = 0;
        else Time.timeScale = 1;
    }
}
