/*
 * Loads the level named by the static levelname field as soon as this scene starts.
 */
using UnityEngine;

[System.Serializable]
public class load : MonoBehaviour
{
	[System.NonSerialized]
	public static string levelname;
	
	public virtual   void Start () 
	{
		Application.LoadLevel(levelname);
	}
	
	public virtual   void Update () 
	{
		
	}
}
