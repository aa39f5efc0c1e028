/*
 * Records how many direct children this object's transform has at startup.
 */
using UnityEngine;

[System.Serializable]
public class childcount : MonoBehaviour
{
	public	 int child_int;
	
	public virtual   void Start () 
	{
		child_int = transform.childCount;
	}
	
	public virtual   void Update () 
	{
		
	}
}
