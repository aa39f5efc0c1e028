/*
 * On a left click, stores the target level for load, then opens the loading scene.
 */
using UnityEngine;

[System.Serializable]
public class start : MonoBehaviour
{
	
	
	public virtual   void Start () 
	{
	}
	
	public virtual   void Update () 
	{
		if (Input.GetMouseButtonDown(0))
		{
			load.levelname = "prefab";
			Application.LoadLevel("load");
		}
	}
}
